using PelriBex.Navitir.Controller.VO.Service;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Service
{
    /// <summary>
    /// 使用API服务启用网站窗口视图模型接口
    /// </summary>
    public interface IWebSiteAPIServiceViewModel
    {
        /// <summary>
        /// 服务供基础信息集合
        /// </summary>
        List<string> ApiUrlList { set; }
        /// <summary>
        /// 是否自动启动服务
        /// </summary>
        bool AutoStart { get; }

        /// <summary>
        /// 服务配置信息
        /// </summary>
        APIServiceConfigVO ServiceConfig { set; }

        /// <summary>
        /// 显示询问对话框
        /// </summary>
        /// <param name="confirmText">询问内容</param>
        /// <returns>确认(true),取消(false)</returns>
        bool ShowConfirmDialog(string confirmText);

        /// <summary>
        /// 显示错误消息框
        /// </summary>
        /// <param name="message">错误消息</param>
        void ShowErrorMessage(string message);

        /// <summary>
        /// 显示提示消息框
        /// </summary>
        /// <param name="message">提示消息</param>
        void ShowNotifyMessage(string message);

        /// <summary>
        /// 打开应用程序管理窗口
        /// </summary>
        void ShowAppManageForm();
    }
}
