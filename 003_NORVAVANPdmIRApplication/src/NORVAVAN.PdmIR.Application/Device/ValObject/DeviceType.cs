/*
 * Device product families, each labelled by a Chinese Description naming its project.
 */
using System.ComponentModel;

namespace NORVAVAN.PdmIR.Application.Device.ValObject
{
    /// <summary>
    /// 终端类型
    /// </summary>
    public enum DeviceType
    {
        [Description("Falcon项目产品")]
        Falcon,
        [Description("Moth项目产品")]
        Moth,
        [Description("Zebra项目产品")]

        Zebra,
    }
}
