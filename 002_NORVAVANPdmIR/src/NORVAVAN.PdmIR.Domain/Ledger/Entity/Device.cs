using System;

namespace NORVAVAN.PdmIR.Domain.Ledger.Entity
{
	/// <summary>
	/// 设备
	/// </summary>
	public class Device
	{
		/// <summary>
		/// ID
		/// </summary>
		public string ID { get; set; }
		/// <summary>
		/// 设备名称
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// 位置ID
		/// </summary>
		public string LocationID { get; set; }
		/// <summary>
		/// 设备编号
		/// </summary>
		public string DeviceNo { get; set; }
		/// <summary>
		/// 序号
		/// </summary>
		public int Index { get; set; }
	}
}
