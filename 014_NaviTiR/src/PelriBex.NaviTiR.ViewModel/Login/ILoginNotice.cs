namespace PelriBex.NaviTiR.ViewModel.Login {
    /// <summary>
    /// 登录通知接口
    /// </summary>
    public interface ILoginNotice {
        /// <summary>
        /// 登录成功
        /// </summary>
        void LoginSuccess();
    }
}
