using PelriBex.Navitir.Controller.VO.Service;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Service
{
    /// <summary>
    /// 使用API服务应用程序管理窗口视图模型接口
    /// </summary>
    public interface IAppManageViewModel
    {
        /// <summary>
        /// Write-only: the controller cannot read back whether the add dialog was opened
        /// automatically. ShowAppAddForm's return value is the only result the controller gets back
        /// about adding.
        /// </summary>
        bool AutoOpenAddDialog { set; }

        /// <summary>
        /// 应用程序秘钥对集合
        /// </summary>
        List<AppSecretVO> AppSecretVOs { set; }

        /// <summary>
        /// 当前选择的应用程序秘钥对
        /// </summary>
        AppSecretVO SelectItem { get; }
        /// <summary>
        /// 显示“添加应用程序秘钥对”窗口界面
        /// </summary>
        bool ShowAppAddForm();
        /// <summary>
        /// 显示确认询问框
        /// </summary>
        /// <param name="confirmText">询问内容</param>
        /// <returns>True:确认</returns>
        bool ShowConfirmDialog(string confirmText);

        /// <summary>
        /// 显示错误提示框
        /// </summary>
        /// <param name="message">错误内容</param>
        void ShowErrorMessage(string message);

        /// <summary>
        /// 显示普通提示框
        /// </summary>
        /// <param name="message">消息内容</param>
        void ShowNotifyMessage(string message);
    }
}
