using System.ComponentModel;

namespace NORVAVAN.PdmIR.Application.Settings.ValObject
{
    /// <summary>
    /// 系统语言设置
    /// </summary>
    public enum SystemLanguageType
    {
        /// <summary>
        /// 中文
        /// </summary>
        [Description("中文")]
        Chinese = 0,
        /// <summary>
        /// 英文
        /// </summary>
        [Description("英文")]
        English,
        /// <summary>
        /// 越南文
        /// </summary>
        [Description("越南文")]
        Vietnamese
    }
}
