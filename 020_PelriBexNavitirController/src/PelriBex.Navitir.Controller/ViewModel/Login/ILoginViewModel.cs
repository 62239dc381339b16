/*
 * Login form: the controller reads and writes the LoginVO and reports success, failure or a
 * message.
 */
using PelriBex.Navitir.Controller.VO.Login;
namespace PelriBex.Navitir.Controller.ViewModel.Login
{
    public interface ILoginViewModel
    {
        LoginVO LoginVO
        {
            get;
            set;
        }

        void OnSuccessed();

        void OnFailed(string message);

        void ShowMessage(string message);
    }
}
