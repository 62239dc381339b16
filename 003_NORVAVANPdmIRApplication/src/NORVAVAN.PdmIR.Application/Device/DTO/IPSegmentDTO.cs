using System;

namespace NORVAVAN.PdmIR.Application.Device.DTO
{
    /// <summary>
    /// IP段描述值对象
    /// </summary>
    public class IPSegmentDTO
    {
        /// <summary>
        /// 获取或设置IP段Id
        /// </summary>
        public String ID { get; set; }
        /// <summary>
        /// 获取或设置IP段开始地址
        /// </summary>
        public String StartIPAddress { get; set; }
        /// <summary>
        /// 获取或设置IP段结束地址
        /// </summary>
        public String EndIPAddress { get; set; }
    }
}
