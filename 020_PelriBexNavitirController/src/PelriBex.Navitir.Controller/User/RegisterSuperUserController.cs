/*
 * Registers an admin account and then logs it in. The class acts as the login view for a
 * LoginController, passing it the credentials typed in the register view through LoginVO. It
 * receives the login outcome in OnSuccessed or OnFailed, which forward it to the register view.
 */
using PelriBex.Navitir.Controller.ViewModel.Login;
using PelriBex.Navitir.Controller.ViewModel.User;
using PelriBex.Navitir.Controller.Login;
using NORVAVAN.PdmIR.Application.User;
using NORVAVAN.PdmIR.Application.User.DTO;
using System;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.VO.Login;

namespace PelriBex.Navitir.Controller.User
{
    public class RegisterSuperUserController : ILoginViewModel
    {
        public LoginVO LoginVO
        {
            // Built fresh from the register view on each read; assigned values are ignored.
            get { return new LoginVO() { UserName = this.view.UserName, Password = this.view.Password, RememberPassword = this.view.RememberPassword }; }
            set { }
        }

        private IRegisterSuperUserViewModel view;

        private LoginController loginController;

        public RegisterSuperUserController(IRegisterSuperUserViewModel view)
        {
            this.view = view;
            // The login controller is given this object as its login view.
            this.loginController = new LoginController(this);
        }

        public void Register()
        {
            var userCode = view.UserName;
            if (string.IsNullOrEmpty(userCode))
            {
                view.ShowErrorMessage(LanguageUtil.GetLanguageStr("ResUserNullTip"));
                return;
            }
            var password1 = view.Password;
            var password2 = view.Password2;
            // Only the user name is checked for emptiness, and the two passwords must be equal.
            // The name is then also used as the code and display name, with the Admin type.
            if (password1!=password2)
            {
                view.ShowErrorMessage(LanguageUtil.GetLanguageStr("ResPswNotMatch"));
                return;
            }

            var userDTO = new UserDTO();
            userDTO.Code = userCode;
            userDTO.Password = password1;
            userDTO.Name = userCode;
            userDTO.Type = UserType.Admin;
            var registerService = new AddUserService();
            var result = registerService.Add(userDTO);
            if (result.IsSuccess)
            {
                // Login runs only after the account was added; otherwise the service message is
                // shown.
                this.loginController.Login();
            }
            else
            {
                view.ShowErrorMessage(result.Message);
            }
        }

        public void OnSuccessed()
        {
            view.Succeed();
        }

        public void OnFailed(string message)
        {
            view.ShowErrorMessage(message);
        }

        public void ShowMessage(string message)
        {
            
        }
    }
}
