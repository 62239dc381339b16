namespace PelriBex.XCloud.Repository.DataBase.Model
{
	/// <summary>
	/// Sync status with explicit int values. Synced is 1 here but 0 in DataSubStatusType, so don't
	/// compare or convert between the two.
	/// </summary>
	public enum DataStatusType : int
	{
		/// <summary>
		/// 新增的数据(离线端专用标志)
		/// </summary>
		NewAdded = 0,

		/// <summary>
		/// 已同步(离线端正常拉取的数据一律为此状态)
		/// </summary>
		Synced = 1,

		/// <summary>
		/// 已线上修改(离线端专用，子状态为已修改，线上修改，未同步)
		/// </summary>
		Updated = 2,

		/// <summary>
		/// 已删除
		/// </summary>
		Deleted = 3,
	}
}
