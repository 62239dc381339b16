namespace PelriBex.XCloud.Infrastructure.Drives.DTO
{
    /// <summary>
    /// 可移动磁盘（SD卡、U盘）
    /// </summary>
    public class RemovableDriveDTO
    {
        /// <summary>
        /// 盘符名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 根目录
        /// </summary>
        public string RootDirectory { get; set; }
    }
}
