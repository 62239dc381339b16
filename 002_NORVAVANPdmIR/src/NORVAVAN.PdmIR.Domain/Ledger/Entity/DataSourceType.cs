namespace NORVAVAN.PdmIR.Domain.Ledger.Entity
{
    /// <summary>
    /// 数据来源类型
    /// </summary>
	public enum DataSourceType
	{
        /// <summary>
        /// 来自本地创建的
        /// </summary>
		LOCAL,

        /// <summary>
        /// 来自 FZip 文件
        /// </summary>
		FZIP,

        /// <summary>
        /// 来自 Excel 文件
        /// </summary>
		EXCEL,

        /// <summary>
        /// 来自云端会话
        /// </summary>
        CLOUD
	}
}
