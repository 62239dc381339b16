/*
 * The change-password form exposes three password entries and receives success, failure or
 * wrong-password results.
 */
namespace PelriBex.Navitir.Controller.ViewModel.User
{
    /// <summary>
    /// 修改密码窗体视图模型
    /// </summary>
    public interface IChangePasswordViewModel
    {
        string OldPassword { get; }

        string NewPassword { get; }

        string NewPassword1 { get; }

        void SaveSuccessed();

        void SaveFailed(string message);

        void PasswordError();
    }
}
