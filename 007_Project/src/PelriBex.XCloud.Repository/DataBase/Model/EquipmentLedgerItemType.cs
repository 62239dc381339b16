using System.ComponentModel.DataAnnotations;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
	/// <summary>
	/// Values are implicit (0 to 4 in declaration order), so reordering or inserting members
	/// changes their numbers.
	/// </summary>
	public enum EquipmentLedgerItemType
	{
		/// <summary>
		/// 间隔电压等级
		/// </summary>
		BayVoltageLevel,

		/// <summary>
		/// 间隔
		/// </summary>
		Bay,

		/// <summary>
		/// 设备电压等级
		/// </summary>
		EquipmentVoltageLevel,

		/// <summary>
		/// 设备
		/// </summary>
		Equipment,

		/// <summary>
		/// 测点
		/// </summary>
		TestPoint
	}
}
