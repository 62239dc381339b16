using System.ComponentModel;
namespace NORVAVAN.PdmIR.Domain.Device.ValObject
{
    /// <summary>
    /// App中定义的产品型号的枚举
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// App中定义的Falcon产品
        /// 
        /// 设备中定义App中的枚举 MODELTYPE_FALCON 0
        /// </summary>
        [Description("Falcon项目产品")]
        Falcon = 0,

        /// <summary>
        /// App中定义的Moth产品
        /// </summary>
        [Description("Moth项目产品")]
        Moth = 1,

        /// <summary>
        /// 设备中定义App中的枚举 MODELTYPE_ZEBRA_1010 2
        /// </summary>
        [Description("Zebra项目产品")]
        Zebra = 2
    }
}
