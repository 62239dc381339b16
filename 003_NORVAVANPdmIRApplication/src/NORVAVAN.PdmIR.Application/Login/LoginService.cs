/*
 * Application-level login facade kept as one lazily created instance. Local login checks
 * credentials through a new UserLogin and saves the user code, remember flag and encrypted
 * password as one '|'-separated preference. Cloud login, the logouts and the logged-user query all
 * use the shared UserLogin held by LoginStatusService, and a successful cloud login saves
 * 'domain|userCode'. The constructor subscribes to domain login events and republishes each one as
 * an application LoginEvent. GetLoginUser reads the saved login preference and falls back to an
 * older JSON file when that preference is missing.
 */
using System;
 
using NORVAVAN.PdmIR.Domain.User.Repository;
using NORVAVAN.PdmIR.Domain.User.ValObject;
using NORVAVAN.PdmIR.Domain.User.Entity;
using NORVAVAN.PdmIR.Domain.Preference.Repository;
using NORVAVAN.PdmIR.Domain.Preference.ValObject;
using NORVAVAN.PdmIR.Application.Login.Command;
using NORVAVAN.PdmIR.Application.Login.DTO;
 
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Event;
using PelriBex.XCloud.Infrastructure.Utils;
using System.IO;
using NORVAVAN.PdmIR.Application.User.Assembler;
using NORVAVAN.PdmIR.Application.User.DTO;


using PelriBex.EventBus;
using NORVAVAN.PdmIR.Application.Event;
 
 
namespace NORVAVAN.PdmIR.Application.Login
{
    /// <summary>
    /// 登录服务
    /// </summary>
    public class LoginService
    {
        /// <summary>
        /// Preference key for the last cloud login, stored as 'domain|userCode'.
        /// </summary>
        private static readonly string PRE_LastLoginCloud = "LocalCloudCode";//上次登录云端域名/工号
        /// <summary>
        /// Preference key for the login form, stored as 'userCode|true|encryptedPassword' or
        /// 'userCode|false|'.
        /// </summary>
        private static readonly string PRE_LOGINUSER = "LoginUser";//登录信息

        private static LoginService instance;

        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards, so the
        /// constructor's event subscription is made once per created instance.
        /// </summary>
        public static LoginService Instance()
        {
            if (instance == null)
            {
                instance = new LoginService();
            }
            return instance;
        }

        private readonly IUserRepository userRepository = IoCHelper.GetInstance<IUserRepository>();
        private readonly IPreferenceRepository preferenceRepository = IoCHelper.GetInstance<IPreferenceRepository>();
        
        private LoginService()
        {
            //登录云---退出登录共用一个事件
            EventBusExtension.Subscribe<DomainLoginEvent>(EventBus.Current, LoginEventHandler); 
        }

        /// <summary>
        /// Maps a domain login event to an application LoginEvent of the same type. For
        /// CLOUD_TOKEN_INVALID, the cloud logout runs before publishing, so subscribers already see
        /// the user offline.
        /// </summary>
        private void LoginEventHandler(DomainLoginEvent loginEvent)
        {
            LoginEvent lEvent = new LoginEvent();
            lEvent.EventType = loginEvent.EventType; 
            if (loginEvent.EventType == DomainLoginEventType.CLOUD_TOKEN_INVALID)
            {
                LogoutCloud(); 
            } 
            EventBus.Current.Publish(lEvent);
        }

        /// <summary>
        /// 上次登录云端用户
        /// </summary>
        /// <returns></returns>
        public PrefCloudUserDTO GetLastLoginCloudUser()
        {
             
            PreferenceItem prefItem = preferenceRepository.GetPreferenceItem(new PreferenceKey(PRE_LastLoginCloud));
            if (prefItem != null)
            {
                string pref = prefItem.Value;
                if (string.IsNullOrEmpty(pref))
                {
                    return null;
                }
                else
                {
                    string[] strArr = pref.Split('|');
                    // A value without '|' yields null, and parts after the second are ignored.
                    // Example: 'd1|u1' gives domain d1 and code u1.
                    if (strArr.Length > 1)
                    {
                        return new PrefCloudUserDTO(strArr[0], strArr[1]);
                    }
                }
            }
            return null;
        }

        #region 登录-退出登录
        public AppServiceResult Login(LoginCommand command)
        {
            UserLogin userLogin = new UserLogin() { LocalUser = new LocalUser() { UserCode = command.UserName, Password = command.Password } } ;
            Result result = userLogin.Login();
            // The preference is written only when the credentials pass the domain login.
            if (result.IsSuccess)
            {
                 
                string userPref = command.UserName;

                // Only the encrypted password is stored. Example: user u1 with remember off is
                // saved as 'u1|false|', which still splits into three parts for GetLoginUser.
                if (command.RememberPassword)
                {
                    userPref += "|" + "true" + "|" + PasswordUtil.Encryption(command.Password); 
                }
                else
                {
                    userPref += "|" + "false" + "|";
                }
                preferenceRepository.Save(new PreferenceItem(PRE_LOGINUSER, userPref));
        
                return AppServiceResult.Successed();
            }
            else
            {
                return AppServiceResult.Failed(result.Message);
            }
        }


        public AppServiceResult LoginCloud(LoginCloudCommand command)
        {
            // The password is encrypted before the cloud login, and the login runs on the shared
            // UserLogin, so its online state is visible to the other methods here.
            CloudUser cloudUser = new CloudUser() { UserCode = command.UserName, Password = PasswordUtil.Encryption(command.Password), DomainInfo = new UserDomainInfo() {Domain = command.DomainName } }; 
            Result result = LoginStatusService.GetInstance().LoggedUser.LoginCloud(cloudUser);
            if (result.IsSuccess)
            {
                //保存用户信息到首选项
                preferenceRepository.Save(new PreferenceItem(PRE_LastLoginCloud,cloudUser.DomainInfo.Domain+"|" +cloudUser.UserCode  ));
                return AppServiceResult.Successed();
            }
            else
            {
                return AppServiceResult.Failed(result.Message);
            }
        }

        /// <summary>
        /// 退出登录云
        /// </summary>
        /// <returns></returns>
        public AppServiceResult LogoutCloud()
        {
            UserLogin userLogin =  LoginStatusService.GetInstance().LoggedUser; 
            // Logs out only when online, but reports success either way.
            if (userLogin.IsCloudOnline)
            {
                userLogin.LogoutCloud(); 
            }
            return AppServiceResult.Successed();
        }

        /// <summary>
        /// 断网导致退出登录
        /// </summary>
        /// <returns></returns>
        public AppServiceResult LogoutCloudByDisconnection()
        {
            // Unlike LogoutCloud, this method and the connection variant call the domain logout
            // without checking the online state, and both always report success.
            UserLogin userLogin = LoginStatusService.GetInstance().LoggedUser;

            userLogin.LogoutCloudByDisconnection();

            return AppServiceResult.Successed();
        }

        /// <summary>
        /// 联网导致退出登录
        /// </summary>
        /// <returns></returns>
        public AppServiceResult LogoutCloudByConnection()
        {
            UserLogin userLogin = LoginStatusService.GetInstance().LoggedUser; 

            userLogin.LogoutCloudByConnection();

            return AppServiceResult.Successed();
        }

        public LoggedUserDTO GetLoggedUser()
        {
            UserLogin userLogin = LoginStatusService.GetInstance().LoggedUser;
            NORVAVAN.PdmIR.Application.Login.DTO.CloudUserDTO cloudUserDTO = null;
            // Cloud details are filled only while online; otherwise CloudUser stays null.
            if (userLogin.IsCloudOnline)
            {
                cloudUserDTO = new NORVAVAN.PdmIR.Application.Login.DTO.CloudUserDTO()
                {
                    UserCode = userLogin.CloudUser.UserCode,
                    UserName = userLogin.CloudUser.UserName,
                    Domain = userLogin.CloudUser.DomainInfo.Domain,
                    CompanyName = userLogin.CloudUser.DomainInfo.CompanyName,
                    DueDate = userLogin.CloudUser.DomainInfo.ExpireDate,
                    Capacity = userLogin.CloudUser.DomainInfo.Capacity,
                    UsedCapacity = userLogin.CloudUser.DomainInfo.UsedCapacity
                };
            }

            // The local user is read again from the repository by its code instead of being taken
            // from the in-memory login.
            LocalUser localUser = userRepository.GetLocalUser(new UserCode(userLogin.LocalUser.UserCode));


            return new LoggedUserDTO()
            {
                IsCloudOnline = userLogin.IsCloudOnline,
                LoginDateTime = userLogin.LoginDateTime,
                CloudUser = cloudUserDTO,
                LocalUser = UserDTOAssembler.ToUserDTO(localUser)
            };
        }

        /// <summary>
        /// 获取上次登陆时界面输入用户信息
        /// </summary>
        /// <returns></returns>
        public LoginUserDTO GetLoginUser()
        { 
             
            LoginUserDTO loginUserDTO = new LoginUserDTO();

            PreferenceItem prefItem = preferenceRepository.GetPreferenceItem(new PreferenceKey(PRE_LOGINUSER));
            if (prefItem != null && !string.IsNullOrEmpty(prefItem.Value))
            {
                string[] loginUser = prefItem.Value.Split('|');
                // With fewer than three parts, the empty DTO is returned; the legacy file is read
                // only when the preference is missing or empty, not when it is malformed. Password
                // is the third part as stored: the encrypted text written by Login, or empty when
                // remember was off.
                if (loginUser.Length >= 3)
                {
                    loginUserDTO = new LoginUserDTO()
                    {
                        UserCode = loginUser[0],
                        RememberPassword = string.Equals(loginUser[1], "true") ? true : false,
                        Password = loginUser[2]
                    };
                }
            }            
            else
            {
               loginUserDTO= GetLoginUserPsw();
            }

            return loginUserDTO;
        }

        /// <summary>
        /// 旧版本 获取上次登陆时界面输入用户信息
        /// </summary>
        /// <returns></returns>
        private LoginUserDTO GetLoginUserPsw()
        {
            // Legacy reader. The password is decrypted here and set only when remember is on and
            // decryption succeeds. Any read or parse error is swallowed, and the partly filled DTO
            // is returned.
            LoginUserDTO LoginUserDTO = new LoginUserDTO();

            string configName = "~LoginForm";
            string path = "~Preference111\\";
            string loginConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path + configName);
            if (System.IO.File.Exists(loginConfigPath))
            {
                try
                {
                    using (FileStream fs = new FileStream(loginConfigPath, FileMode.Open))
                    {
                        NORVAVANLoginFormPreference prefItem = JsonUtil.Deserialize<NORVAVANLoginFormPreference>(fs);
                        LoginUserDTO.UserCode = prefItem.UserCode;
                        LoginUserDTO.RememberPassword = prefItem.RememberPassword;
                        if (prefItem.RememberPassword)
                        {
                            string psw = string.Empty;
                            if (PasswordUtil.Decryption(prefItem.Password, out psw))
                            {
                                LoginUserDTO.Password = psw;
                            }
                        }

                    }
                }
                catch
                {
                }

            }
            return LoginUserDTO;
        }

        /// <summary>
        /// 获取云账户
        /// </summary>
        /// <param name="userDTO"></param>
        /// <returns></returns>
        public NORVAVAN.PdmIR.Application.User.DTO.CloudUserDTO GetCloudUser(UserDTO userDTO)
        {
            // Converts the DTO to a LocalUser, asks the repository for its linked cloud account,
            // and maps the result to the User.DTO variant of CloudUserDTO, not the Login.DTO one.
            LocalUser user = UserDTOAssembler.ToLocalUser(userDTO); 
            return UserDTOAssembler.ToColudUserDTO(userRepository.GetCloudUser(user));
        }
        #endregion
    }
}
