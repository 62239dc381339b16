using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Domain.Ledger.Entity
{
	/// <summary>
	/// 检测目标
	/// </summary>
	public class InspectionTarget
	{
		/// <summary>
		/// 检测目标
		/// </summary>
		public string Id { get; set; }
		/// <summary>
		/// 发射率
		/// </summary>
		public float Emissivity { get; set; }

		/// <summary>
		/// 是否删除
		/// </summary>
		public bool IsDeleted { get; set; }
		/// <summary>
		/// 独立诊断
		/// </summary>
		public bool IndependentEnable { get; set; }
		/// <summary>
		/// 名称
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 规则
		/// </summary>
		public List<DiagnosisRule> DefectRuleList { get; set; }

		/// <summary>
		/// x
		/// </summary>
		public float X { get; set; }
		/// <summary>
		/// y
		/// </summary>
		public float Y { get; set; }
		/// <summary>
		/// 高度
		/// </summary>
		public float Height { get; set; }
		/// <summary>
		/// 宽度
		/// </summary>
		public float Width { get; set; }
	}

	/// <summary>
	/// 诊断规则 
	/// </summary>
	public class DiagnosisRule
	{
		/// <summary>
		/// 描述
		/// </summary>
		public string Description { get; set; }
		/// <summary>
		/// 是否可用
		/// </summary>
		public bool Enable { get; set; }
		/// <summary>
		/// 等级
		/// </summary>
		public int Level { get; set; }
		/// <summary>
		/// 规则
		/// </summary>
		public string Rule { get; set; }
	}
}
