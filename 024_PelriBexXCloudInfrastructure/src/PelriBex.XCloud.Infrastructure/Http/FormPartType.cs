namespace PelriBex.XCloud.Infrastructure.Http
{
    /// <summary>
    /// 表单项类型
    /// </summary>
    public enum FormPartType
    {
        /// <summary>
        /// 文本
        /// </summary>
        Text,
        /// <summary>
        /// 文件
        /// </summary>
        File
    }
}
