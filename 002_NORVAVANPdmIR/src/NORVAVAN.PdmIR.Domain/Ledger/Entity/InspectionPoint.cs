using System;
using System.Collections.Generic;
using System.Linq;

namespace NORVAVAN.PdmIR.Domain.Ledger.Entity
{
	/// <summary>
	/// 检测点
	/// </summary>
	public class InspectionPoint
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public InspectionPoint()
		{
			IsEnabled = true;
		}
		/// <summary>
		/// ID
		/// </summary>
		public string ID { get; set; }

		/// <summary>
		/// CloudID
		/// </summary>
		public string CloudID { get; set; }

		/// <summary>
		/// 部件
		/// </summary>
		public string Part { get; set; }
		/// <summary>
		/// 相位
		/// </summary>
		public string Phase { get; set; }
		/// <summary>
		/// 设备ID
		/// </summary>
		public string DeviceID { get; set; }
		/// <summary>
		/// 位置ID
		/// </summary>
		public string LocationID { get; set; }
		/// <summary>
		/// Dat文件路径
		/// </summary>
		public string DatFilePath { get; set; }
		/// <summary>
		/// 最后更新时间戳
		/// </summary>
		public long UpdateTicks { get; set; }
		/// <summary>
		/// 序号
		/// </summary>
		public int Index { get; set; }

		/// <summary>
		/// 关联ID集合
		/// </summary>
		public List<string> RelationIDList { get; set; }

		/// <summary>
		/// 创建时间
		/// </summary>
		public string CreateDate { get; set; }

		/// <summary>
		/// 修改时间
		/// </summary>
		public string UpdateDate { get; set; }

		/// <summary>
		/// 是否启用
		/// </summary>
		public bool IsEnabled { get; set; }

		/// <summary>
		/// 检测标识模板
		/// </summary>
		public PointTemplate Template { get; set; }

		/// <summary>
		/// 是否含有模板文件
		/// </summary>
		public bool HaveTemplate { get; set; }

		/// <summary>
		/// 获取展示用的检测点名称
		/// </summary>
		/// <returns></returns>
		public string GetPointName()
		{
			return (string.IsNullOrEmpty(Phase) ? "" : Phase + "-") + Part;
		}

		/// <summary>
		/// 添加关联ID
		/// </summary>
		/// <param name="relationId"></param>
		public void AddRelationID(List<string> relationId)
		{
			if (relationId != null)
			{
				if (RelationIDList == null)
				{
					RelationIDList = new List<string>();
				}
				RelationIDList.AddRange(relationId);
				RelationIDList = RelationIDList.Distinct().ToList();
				RelationIDList.Remove(ID);
			}
		}


		/// <summary>
		/// 模板是否有效
		/// </summary>
		public bool IsTemplateValid
		{
			get
			{
				if (string.IsNullOrEmpty(DatFilePath))
				{
					return false;
				}
				return true;
			}

		}
	}
}
