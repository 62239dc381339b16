namespace PelriBex.Navitir.Controller.ViewModel.Service
{
    /// <summary>
    /// 使用API服务添加应用程序秘钥对视图模型接口
    /// </summary>
    public interface IAppAddViewModel
    {
        /// <summary>
        /// AppKey
        /// </summary>
        string AppKey { set; }
        /// <summary>
        /// AppSecret
        /// </summary>
        string AppSecret { set; }
        /// <summary>
        /// Name
        /// </summary>
        string AppName { get; }

        /// <summary>
        /// 显示提示消息框
        /// </summary>
        /// <param name="message">消息内容</param>
        void ShowInformation(string message);

        /// <summary>
        /// 关闭视图
        /// </summary>
        void ViewClose();
    }
}
