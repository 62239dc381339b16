using System.Windows;
using PelriBex.Navitir.Controller;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using PelriBex.Utils;

namespace PelriBex.NaviTiR {
    /// <summary>
    /// 应用程序常量类
    /// </summary>
    public static class AppConstant {
        /// <summary>
        /// 语言类型
        /// </summary>
        public static SystemLanguageType LanguageType;
    }

    /// <summary>
    /// 消息处理委托
    /// </summary>
    /// <typeparam name="T">消息类型</typeparam>
    /// <param name="obj">消息对象</param>
    public delegate void MessageHandler<T>(object obj);

    /// <summary>
    /// 选择项委托
    /// </summary>
    /// <param name="index">索引</param>
    public delegate void SelectItemDelegate(int index);
}
