using System.ComponentModel;

namespace NORVAVAN.PdmIR.Application.Settings.ValObject
{
    /// <summary>
    /// 系统温度单位设置
    /// </summary>
    public enum SystemTemperatureUnit
    {
        /// <summary>
        /// 摄氏度
        /// </summary>
        [Description("摄氏度")]
        C = 0,
        /// <summary>
        /// 开尔文
        /// </summary>
        [Description("开尔文")]
        K,
        /// <summary>
        /// 华氏度
        /// </summary>
        [Description("华氏度")]
        F
    }
}
