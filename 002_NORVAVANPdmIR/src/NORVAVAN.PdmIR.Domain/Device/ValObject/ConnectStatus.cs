/*
 * Two-state load progress for a connection, Loading 0 then Complated 1; the explicit numbers stay
 * fixed if members are reordered.
 */
using System.ComponentModel;
namespace NORVAVAN.PdmIR.Domain.Device.ValObject
{
    public enum ConnectStatus
    {
        /// <summary>
        /// 正在加载
        /// </summary>
        [Description("正在加载")]
        Loading = 0,

        /// <summary>
        /// 加载完成
        /// </summary>
        [Description("加载完成")]
        Complated = 1
    }
}
