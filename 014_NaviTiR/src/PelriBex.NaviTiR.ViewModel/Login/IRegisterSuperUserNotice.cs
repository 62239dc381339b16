using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Login {
    /// <summary>
    /// 注册超级用户通知接口
    /// </summary>
    public interface IRegisterSuperUserNotice : IBaseNotice {
    }
}
