/*
 * Device loading states with Chinese Description labels; Connecting is fixed at 0 and the rest
 * follow in declaration order.
 */
using System.ComponentModel;

namespace NORVAVAN.PdmIR.Application.Device.ValObject
{
    public enum DeviceStatus
    {
        [Description("正在加载")]
        Connecting = 0,
        [Description("加载完成")]
        Connected,
        [Description("版本不匹配")]
        VersionNoMatching,
        [Description("加载异常")]
        ConnectError,
        [Description("PC版本不匹配")]
        PCVersionNoMatching,
        [Description("设备禁用")]
        Disable,
    }
}
