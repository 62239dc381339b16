namespace PelriBex.XCloud.Infrastructure.Utils
{
    /// <summary>
    /// FTP工具
    /// </summary>
    public static class FTPUtil
    {
        /// <summary>
        /// 设备路径格式化为FTP路径（\ 换为 /）
        /// </summary>
        public static string FormatPath(string path)
        {
            return path?.Replace('\\', '/');
        }
    }
}
