using System.Windows;
using PelriBex.Navitir.Controller;

namespace PelriBex.NaviTiR.View.Login {
    /// <summary>
    /// 启动界面窗体变量
    /// </summary>
    public static class LauncherFmVar {
        /// <summary>
        /// 启动窗体
        /// </summary>
        public static Window window;
    }
}
