/*
 * Validates cloud login input from a view model and passes it to the shared LoginService
 * singleton, reporting every outcome back through the view. LoadData fills in the domain and user
 * name from the last cloud login. Login runs a fixed chain of checks before the network call, and
 * Register and Logout delegate to the configuration and the service. Each failing check calls
 * OnFailed with a localized message and returns, so one Login call reports at most one failure.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Common;
using PelriBex.Navitir.Controller.ViewModel.Login;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Application.Login;
using NORVAVAN.PdmIR.Application.Login.Command;
using NORVAVAN.PdmIR.Application.Login.DTO;
using NORVAVAN.PdmIR.Application.Utils;
using System;
using System.Text.RegularExpressions;

namespace PelriBex.Navitir.Controller.Login
{
    public class CloudLoginController
    {
        /// <summary>
        /// 登录界面
        /// </summary>
        private ICloudLoginViewModel view;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="view"></param>
        public CloudLoginController(ICloudLoginViewModel view)
        {
            this.view = view;
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadData()
        {
            // A null view makes LoadData do nothing; when no stored cloud user exists, the view
            // fields keep whatever they hold.
            if (view != null)
            {
                PrefCloudUserDTO cloudUserDTO = LoginService.Instance().GetLastLoginCloudUser();
                if ( cloudUserDTO != null)
                {
                    view.Domain = cloudUserDTO.Domain;
                    view.UserName = cloudUserDTO.UserCode;
                }
            }
        }

        /// <summary>
        /// 执行登录命令
        /// </summary>
        public void Login()
        {
            if (view == null) return;

            try
            {
                // The checks run in this order: empty domain, domain format, empty user name, user
                // name format, password format, then connectivity.
                if (string.IsNullOrEmpty(view.Domain))
                {
                    view.OnFailed(LanguageUtil.GetLanguageStr("ResDomainNameCantNull"));
                    return;
                }

                if (!DomainUtil.CheckDomain(view.Domain))
                {
                    view.OnFailed(LanguageUtil.GetLanguageStr("ResDomainNameErrorFormat"));
                    return;
                }

                if (string.IsNullOrEmpty(view.UserName))
                {
                    view.OnFailed(LanguageUtil.GetLanguageStr("ResUserNameCannotNull"));
                    return;
                }

                // The pattern allows 4 to 32 ASCII letters, digits, underscores or hyphens: "ab_1"
                // passes, while "abc" fails, as does any name with a space or a non-ASCII letter.
                if (!Regex.IsMatch(view.UserName, "^[a-zA-Z0-9_-]{4,32}$"))
                {
                    view.OnFailed(LanguageUtil.GetLanguageStr("ResUserNameErrorFormat"));
                    return;
                }
                // The password uses the same pattern; a null Password makes Regex.IsMatch throw
                // ArgumentNullException, which the catch below reports through OnFailed.
                if (!Regex.IsMatch(view.Password, "^[a-zA-Z0-9_-]{4,32}$"))
                {
                    view.OnFailed(LanguageUtil.GetLanguageStr("ResPswErrorFormat"));
                    return;
                }

                // Connectivity is tested only after all local validation, so bad input is reported
                // without touching the network.
                if (!NetUtil.CheckConnection())
                {
                    view.OnFailed(LanguageUtil.GetLanguageStr("ResNetworkUnavailable"));
                    return;
                }
                LoginCloudCommand command = new LoginCloudCommand(view.Domain, view.UserName, view.Password);
                var result = LoginService.Instance().LoginCloud(command);
                if (!result.IsSuccess)
                {
                    view.OnFailed(result.Message);
                }
                else
                {
                    view.OnSuccessed();
                }
            }
            catch (Exception e)
            {
                // Any exception, including one thrown by LoginCloud, becomes an OnFailed call with
                // the exception message instead of propagating.
                view.OnFailed(e.Message);
            }
        }

        /// <summary>
        /// 登出
        /// </summary>
        public void Logout()
        {
            LoginService.Instance().LogoutCloud();
        }

        /// <summary>
        /// 注册
        /// </summary>
        public void Register()
        {
            // The register URL is fetched even when view is null; it is only handed to the view to
            // open.
            string url = CloudConfiguration.GetInstance().GetRegisterUrl();
            if (view != null)
            {
                view.OpenRegisterForm(url);
            }
        }
    }
}
