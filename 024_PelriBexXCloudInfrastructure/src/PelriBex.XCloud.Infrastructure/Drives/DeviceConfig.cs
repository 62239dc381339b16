namespace PelriBex.XCloud.Infrastructure.Drives
{
    /// <summary>
    /// 设备配置（设备根目录下的.config/.config_lite文件，WiFi设备在UDP应答中给出）
    /// </summary>
    public class DeviceConfig
    {
        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 配置版本（1、2、3）
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 应用类型（NaviTiR、NaviPdM）
        /// </summary>
        public string AppType { get; set; }

        /// <summary>
        /// 设备端应用版本
        /// </summary>
        public string AppVersion { get; set; }

        /// <summary>
        /// 品牌
        /// </summary>
        public string Brand { get; set; }

        /// <summary>
        /// 设备型号
        /// </summary>
        public string DeviceModel { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        /// 要求的PC端最低版本
        /// </summary>
        public string PCMinVersion { get; set; }

        /// <summary>
        /// 设备数据最后更新的Ticks
        /// </summary>
        public long DataUpdateTicks { get; set; }

        /// <summary>
        /// 是否支持上传zip
        /// </summary>
        public bool EnableUpLoadZip { get; set; }

        /// <summary>
        /// 台账目录（相对设备根目录，数据库在其上级目录）
        /// </summary>
        public string LedgerPath { get; set; }

        /// <summary>
        /// 任务目录
        /// </summary>
        public string TaskPath { get; set; }

        /// <summary>
        /// 日常巡检目录
        /// </summary>
        public string DailyPath { get; set; }

        /// <summary>
        /// 台账导入目录
        /// </summary>
        public string ImportPath { get; set; }

        /// <summary>
        /// 台账导入协议目录
        /// </summary>
        public string ImportProtocolPath { get; set; }
    }
}
