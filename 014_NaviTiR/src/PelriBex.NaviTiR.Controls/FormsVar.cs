using System.Windows;

namespace PelriBex.NaviTiR.Controls {
    /// <summary>
    /// 窗体变量类
    /// </summary>
    public static class FormsVar
    {
        /// <summary>
        /// 等待窗体
        /// </summary>
        public static Window WaitForm; 
    }
}
