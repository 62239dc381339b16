using System.Collections.Generic;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Domain.Ledger.Entity
{
	/// <summary>
	/// 检测点模板
	/// </summary>
	public class PointTemplate
	{
		/// <summary>
		/// DCPath
		/// </summary>
		public string DCPath { get; set; }

		/// <summary>
		/// IRPath
		/// </summary>
		public string IRPath { get; set; }

		/// <summary>
		/// ORBPath
		/// </summary>
		public string ORBPath { get; set; }

		/// <summary>
		/// 模板最后更新时间戳
		/// </summary>
		public long UpdateTicks { get; set; }

		/// <summary>
		/// 状态
		/// </summary>
		public TemplateState State { get; set; }

		/// <summary>
		/// 关联目标
		/// </summary>
		public List<InspectionTarget> InspectionTargetList { get; set; }

		public bool IsValid
		{
			get
			{
				if (string.IsNullOrEmpty(IRPath) || string.IsNullOrEmpty(DCPath) || string.IsNullOrEmpty(ORBPath))
				{
					return false;
				}
				return System.IO.File.Exists(IRPath) && System.IO.File.Exists(DCPath) && System.IO.File.Exists(ORBPath);
			}
		}
	}
}
