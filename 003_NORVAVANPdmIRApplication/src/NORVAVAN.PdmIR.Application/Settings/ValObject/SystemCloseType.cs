using System.ComponentModel;

namespace NORVAVAN.PdmIR.Application.Settings.ValObject
{
    /// <summary>
    /// 关闭方式设置
    /// </summary>
    public enum SystemCloseType
    {
        /// <summary>
        /// 隐藏到托盘
        /// </summary>
        [Description("隐藏到托盘")]
        Hide,
        /// <summary>
        /// 完全退出
        /// </summary>
        [Description("完全退出")]
        Close,
        /// <summary>
        /// 部分退出 保留对外API接口
        /// </summary>
        [Description("部分退出,保留API")]
        API
    }
}
