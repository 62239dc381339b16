namespace PelriBex.Navitir.Types.Enums
{
    /// <summary>
    /// 上传预检查的操作码（云端 operation）
    /// </summary>
    public enum UploadActionEnum
    {
        /// <summary>
        /// 不需做任何处理
        /// </summary>
        Skip = 0
    }
}
