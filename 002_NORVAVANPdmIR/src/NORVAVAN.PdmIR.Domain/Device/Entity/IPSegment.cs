using NORVAVAN.PdmIR.Domain.Device.ValObject;

namespace NORVAVAN.PdmIR.Domain.Device.Entity {
    /// <summary>
    /// IP地址段实体类, 一个网段连接指定某类型的设备
    /// </summary>
    public class IPSegment {
        /// <summary>
        /// 唯一标识
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 起始IP地址段
        /// </summary>
        public string IPBegin { get; set; }
        /// <summary>
        /// 结束IP地址段
        /// </summary>
        public string IPEnd { get; set; }

        /// <summary>
        /// 指定要连接的设备类型
        /// </summary>
        public IPSegmentType IPSegmentType { get; set; }
    }
}
