/*
 * Marks an IP segment as the machine's own address (LOCAL, 0) or a user-set one (CUSTOMIZE, 1).
 */
using System.ComponentModel;
namespace NORVAVAN.PdmIR.Domain.Device.ValObject
{
    public enum IPSegmentType
    {
        /// <summary>
        /// 本机IP
        /// </summary>
        [Description("本机IP")]
        LOCAL=0,

        /// <summary>
        /// 设置IP
        /// </summary>
        [Description("设置IP")]
        CUSTOMIZE=1
    }
}
