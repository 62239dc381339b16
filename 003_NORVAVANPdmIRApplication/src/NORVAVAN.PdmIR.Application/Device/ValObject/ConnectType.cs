/*
 * Lists device connection methods, each tagged with a Chinese Description distinguishing USB,
 * SD-card and wireless channels.
 */
using System.ComponentModel;

namespace NORVAVAN.PdmIR.Application.Device.ValObject
{
    /// <summary>
    /// 连接方式
    /// </summary>
    public enum ConnectType
    {
        [Description("基于USB的MTP连接")]
        MTP_USB,
        [Description("基于SD卡的MTP连接")]
        SDCard,
        [Description("基于WiFi的无线连接")]
        WiFi,
        [Description("基于USB的WiFi连接")]
        WiFi_USB
    }
}
