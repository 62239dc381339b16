namespace PelriBex.NaviTiR.ViewModel {
    /// <summary>
    /// 设备主窗体通知接口类
    /// </summary>
    public interface IMainNotice
    {
        /// <summary>
        /// 重新登录关闭
        /// </summary>
        void CloseForm();
    }
}
