/*
 * Choices for what closing the application does. The descriptions read: hide to tray, full exit,
 * and partial exit that keeps the API.
 */
using System.ComponentModel;

namespace PelriBex.Navitir.Controller.Types
{
    public enum CloseAction
    {
        [Description("隐藏到托盘")]
        Hide=0,
        [Description("完全退出")]
        Close=1,
        [Description("部分退出,保留API")]
        API = 2
    }
}
