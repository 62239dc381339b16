/*
 * Cloud login form. The controller reads and writes the domain, user name, password and remember
 * flag, sets the user VO, reports success or failure and opens a register URL.
 */
using PelriBex.Navitir.Controller.VO.Login;

namespace PelriBex.Navitir.Controller.ViewModel.Login
{
    public interface ICloudLoginViewModel
    {
        string Domain
        {
            get;
            set;
        }

        string UserName
        {
            get;
            set;
        }

        string Password
        {
            get;
            set;
        }

        bool RememberPassword
        {
            get;
            set;
        }

        CloudUserVO UserVO
        {
            set;
        }

        void OnSuccessed();

        void OnFailed(string message);

        void OpenRegisterForm(string url);
    }
}
