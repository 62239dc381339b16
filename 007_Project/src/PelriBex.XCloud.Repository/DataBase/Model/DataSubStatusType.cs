namespace PelriBex.XCloud.Repository.DataBase.Model
{
	/// <summary>
	/// 同步子状态
	/// </summary>
	public enum DataSubStatusType : int
	{
		/// <summary>
		/// 已同步
		/// </summary>
		Synced = 0,

		/// <summary>
		/// 已修改
		/// </summary>
		Updated = 1,
	}
}
