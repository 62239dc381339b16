/*
 * The registration form supplies a name, two password entries and a remember flag, and receives
 * the error or success result.
 */
namespace PelriBex.Navitir.Controller.ViewModel.User
{
    /// <summary>
    /// 注册超级用户界面
    /// </summary>
    public interface IRegisterSuperUserViewModel
    {
        string UserName { get; }

        string Password { get; }

        string Password2 { get; }

        bool RememberPassword { get; }

        void ShowErrorMessage(string messagge);

        void Succeed();
    }
}
