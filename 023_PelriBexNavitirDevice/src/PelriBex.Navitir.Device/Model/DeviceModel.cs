using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Drives;
using NORVAVAN.PdmIR.Domain.Cache;

namespace PelriBex.Navitir.Device.Model
{
    /// <summary>
    ///     设备模型
    /// </summary>
    class DeviceModel
    {
        /// <summary>
        ///     设备ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        ///     设备类型
        /// </summary>
        public ConnectType ConnectType { get; set; }

        /// <summary>
        ///     设备状态信息
        /// </summary>
        public DeviceStatus DeviceStatus { get; set; }

        /// <summary>
        ///     连接状态
        /// </summary>
        public ConnectStatus ConnectStatus { get; set; }

        /// <summary>
        ///     设备可操作跟目录
        /// </summary>
        public string RootPath { get; set; }

        /// <summary>
        ///     设备配置信息
        /// </summary>
        public DeviceConfig Config { get; set; }

        /// <summary>
        ///     保存数据的数据路径
        /// </summary>
        public string DBStoragePath { get; set; }

        /// <summary>
        ///     源数据库路径
        /// </summary>
        public string DBSourcePath { get; set; }
    }
}
