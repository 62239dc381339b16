namespace PelriBex.XCloud.Infrastructure.Drives.DTO
{
    /// <summary>
    /// MTP设备。
    /// Stand-in: the Windows Portable Devices API behind MTP can't be had here; MTPDriveDetector finds no device,
    /// so no instance of this class is made, and its transfers report failure.
    /// </summary>
    public class MediaDeviceDTO
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// 根目录
        /// </summary>
        public string RootPath { get; set; }

        /// <summary>
        /// 从设备下载文件
        /// </summary>
        public bool DownloadFile(string deviceFilePath, string localFilePath)
        {
            return false;
        }

        /// <summary>
        /// 上传文件到设备
        /// </summary>
        public bool UploadFile(string deviceFilePath, string localFilePath)
        {
            return false;
        }
    }
}
