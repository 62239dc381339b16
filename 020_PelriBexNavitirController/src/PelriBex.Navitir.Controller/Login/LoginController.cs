/*
 * Drives the local login screen through the shared LoginService singleton. LoadData fills a
 * LoginVO with the stored user and, when remember-password is on, the decrypted password. Login
 * builds a LoginCommand from that same LoginVO and reports success, or the service's message, back
 * to the view.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.VO.Login;
using PelriBex.Navitir.Controller.ViewModel.Login;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Application.Login;
using NORVAVAN.PdmIR.Application.Login.Command;
using NORVAVAN.PdmIR.Application.Utils;
using System;

namespace PelriBex.Navitir.Controller.Login
{
    /// <summary>
    /// 本地登录控制器
    /// </summary>
    public class LoginController
    {
        /// <summary>
        /// 登录界面
        /// </summary>
        private ILoginViewModel view;

        /// <summary>
        /// 登录应用服务
        /// </summary>
        private LoginService localService = LoginService.Instance();

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="view"></param>
        public LoginController(ILoginViewModel view)
        {
            this.view = view;
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadData()
        {
            if (view != null)
            {
                // The stored user's fields are read without a null check, so GetLoginUser is
                // expected to return an object.
                var loginUserDTO = localService.GetLoginUser();
                LoginVO loginVo = new LoginVO();
                loginVo.UserName = loginUserDTO.UserCode;
                loginVo.RememberPassword = loginUserDTO.RememberPassword;
                if (loginVo.RememberPassword)
                {
                    string originalPassword = string.Empty;
                    // If decryption fails, Password is not assigned, and the rest of the LoginVO
                    // is still shown.
                    if (PasswordUtil.Decryption(loginUserDTO.Password, out originalPassword))
                    {
                        loginVo.Password = originalPassword;
                    }
                }
                view.LoginVO = loginVo;
            }
        }

        /// <summary>
        /// 执行登录命令
        /// </summary>
        public void Login()
        {
            try
            {
                // Trim makes a whitespace-only name such as "  " count as empty; a null UserName
                // throws, and the catch below reports it.
                if (string.IsNullOrEmpty(view.LoginVO.UserName.Trim()))
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResUserNameCannotNull"));
                    return;
                }

                // The untrimmed user name is passed on; only the emptiness check uses the trimmed
                // value.
                LoginCommand command = new LoginCommand(view.LoginVO.UserName,
                    view.LoginVO.Password, view.LoginVO.RememberPassword);
                var result = localService.Login(command);
                if (result.IsSuccess)
                {
                    view.OnSuccessed();
                }
                else
                {
                    view.OnFailed(result.Message);
                }
            }
            catch (Exception e)
            {
                // Exceptions from the service or the view model become an OnFailed call with their
                // message.
                view.OnFailed(e.Message);
            }
        }
    }
}
