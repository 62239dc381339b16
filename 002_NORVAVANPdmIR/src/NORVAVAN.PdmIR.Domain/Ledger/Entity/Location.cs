using System;

namespace NORVAVAN.PdmIR.Domain.Ledger.Entity
{
	/// <summary>
	/// 位置
	/// </summary>
	public class Location
	{
		/// <summary>
		/// ID
		/// </summary>
		public string ID { get; set; }
		/// <summary>
		/// 名称
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// 台账ID
		/// </summary>
		public string LedgerID { get; set; }
		/// <summary>
		/// 位置ID
		/// </summary>
		public string LocationID { get; set; }
		/// <summary>
		/// 序号
		/// </summary>
		public int Index { get; set; }
	}
}
