/*
 * Tests the Setting area's controllers by handing each one a small view class that stores in
 * public fields whatever the controller pushes to it, so the asserts can read it. Two views open a
 * child window: UserManagerView.ShowUserForm and AppManageView.ShowAppAddForm each bind a child
 * controller, load it, apply the test's input and save it in one call. All tests share one
 * database and one LoginService singleton. LoggedAdmin starts the system and logs in a newly
 * created administrator, and Login switches the user that the next controllers act for. The web
 * service tests pick free ports and call api/login over HTTP to check whether the service answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NORVAVAN.PdmIR.Application.Login;
using NORVAVAN.PdmIR.Application.Login.Command;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.User;
using NORVAVAN.PdmIR.Application.User.DTO;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Login;
using PelriBex.Navitir.Controller.Service;
using PelriBex.Navitir.Controller.User;
using PelriBex.Navitir.Controller.ViewModel.Login;
using PelriBex.Navitir.Controller.ViewModel.Service;
using PelriBex.Navitir.Controller.ViewModel.User;
using PelriBex.Navitir.Controller.VO.Login;
using PelriBex.Navitir.Controller.VO.Service;
using PelriBex.Navitir.Controller.VO.User;
using Xunit;
using VOUserType = PelriBex.Navitir.Controller.VO.User.UserType;

namespace NaviTiR.Tests
{
    /// <summary>
    /// The Setting area's jobs (local users, cloud account, the local web service and its client apps) through
    /// their 020 controllers, each driven by a small recording view in place of the program's window.
    /// </summary>
    public class SettingViewTests
    {
        /// <summary>
        /// Records the user list, the permission names, the deletable flag and the last failure.
        /// AskOKCancel always returns true, so every confirmation the controller asks for is
        /// accepted. Fill must be set before the controller opens the user form, because
        /// ShowUserForm calls it without a null check.
        /// </summary>
        class UserManagerView : IUserManagerViewModel
        {
            public List<UserInfoVO> Users = new List<UserInfoVO>();
            public List<string> Permissions;
            public bool Deletable;
            public string Failure;
            public UserView Form;
            public Action<UserView> Fill;

            public List<UserInfoVO> UserInfoList { set { Users = value; } }
            public List<string> PermissionList { set { Permissions = value; } }
            public string SelectedUserCode { get; set; }
            public bool DeleteEnable { set { Deletable = value; } }
            public void OnFailed(string message) { Failure = message; }
            public bool AskOKCancel(string message) { return true; }

            /// <summary>
            /// The user window: bound, loaded, filled in by the test, saved.
            /// </summary>
            public void ShowUserForm(BaseUserController controller, string formTitle)
            {
                // A new UserView is made on each opening, so Form only holds the latest form's
                // Saved and Failure. Binding comes before LoadData so the loaded data reach this
                // view, and Fill runs after it so the test can read the loaded UserVO and pick
                // from AllPermissions before Save.
                Form = new UserView();
                controller.BindView(Form);
                controller.LoadData();
                Fill(Form);
                controller.Save();
            }
        }

        /// <summary>
        /// CodeEnabled starts as true, so reading false proves the controller disabled the code
        /// field. The two tooltip methods write the fixed markers "Password2" and "UserCode" into
        /// Failure, which keeps them apart from message texts.
        /// </summary>
        class UserView : IUserViewModel
        {
            public bool CodeEnabled = true;
            public List<UserPermissionVO> AllPermissions;
            public bool Saved;
            public string Failure;

            public UserVO UserVO { get; set; }
            public bool UserCodeEnable { set { CodeEnabled = value; } }
            public bool PermissionEnable { set { } }
            /// <summary>
            /// Starts as an empty list, so the getter returns an empty list, not null, when Fill
            /// chooses no permissions.
            /// </summary>
            public List<UserPermissionVO> UserPermissionList { get; set; } = new List<UserPermissionVO>();
            public List<UserPermissionVO> PermissionList { set { AllPermissions = value; } }
            public bool UserTypeEnabled { set { } }
            public List<VOUserType> UserTypeList { set { } }
            public void SaveSuccessed() { Saved = true; }
            public void SaveFailed(string message) { Failure = message; }
            public void ShowToolTipWidgetPassword2() { Failure = "Password2"; }
            public void ShowToolTipWidgetUserCode() { Failure = "UserCode"; }
        }

        /// <summary>
        /// PasswordError writes the marker "PasswordError" into Failure, which keeps it apart from
        /// the texts passed to SaveFailed.
        /// </summary>
        class ChangePasswordView : IChangePasswordViewModel
        {
            public bool Saved;
            public string Failure;

            public string OldPassword { get; set; }
            public string NewPassword { get; set; }
            public string NewPassword1 { get; set; }
            public void SaveSuccessed() { Saved = true; }
            public void SaveFailed(string message) { Failure = message; }
            public void PasswordError() { Failure = "PasswordError"; }
        }

        class LocalUserView : ILocalUserViewModel
        {
            public string Name, Type, Time;

            public string UserName { set { Name = value; } }
            public string UserType { set { Type = value; } }
            public string LoginTime { set { Time = value; } }
            public void ShowToolTip(string content) { }
        }

        /// <summary>
        /// The inputs have getters and setters so the test can change the domain or password
        /// between attempts on the same controller.
        /// </summary>
        class CloudLoginView : ICloudLoginViewModel
        {
            public bool Succeeded;
            public string Failure;

            public string Domain { get; set; }
            public string UserName { get; set; }
            public string Password { get; set; }
            public bool RememberPassword { get; set; }
            public CloudUserVO UserVO { set { } }
            public void OnSuccessed() { Succeeded = true; }
            public void OnFailed(string message) { Failure = message; }
            public void OpenRegisterForm(string url) { }
        }

        /// <summary>
        /// AskOKCancel returns true, so the logout confirmation is accepted. The due date, company
        /// and capacity point are thrown away.
        /// </summary>
        class CloudUserView : ICloudUserViewModel
        {
            public string DomainName, Code, CapacityText;
            public bool Online;

            public string Domain { set { DomainName = value; } }
            public string UserCode { set { Code = value; } }
            public string DueDate { set { } }
            public string CompanyName { set { } }
            public string Capacity { set { CapacityText = value; } }
            public string CapacityPoint { set { } }
            public int PbCapacity { set { } }
            public bool IsLogin { set { Online = value; } }
            public bool AskOKCancel(string content) { return true; }
        }

        /// <summary>
        /// ShowConfirmDialog returns false, so every confirmation is declined. ShowAppManageForm
        /// writes a marker into Error, so an unexpected opening of that form fails
        /// Assert.Null(view.Error).
        /// </summary>
        class APIServiceView : IAPIServiceViewModel
        {
            public List<ServiceUrlVO> Urls;
            public APIServiceConfigVO Config;
            public string Error;

            public List<ServiceUrlVO> ServiceUrlList { set { Urls = value; } }
            public bool AutoStart { get; set; }
            public APIServiceConfigVO ServiceConfig { set { Config = value; } }
            public bool ShowConfirmDialog(string confirmText) { return false; }
            public void ShowErrorMessage(string message) { Error = message; }
            public void ShowNotifyMessage(string message) { }
            public void ShowAppManageForm() { Error = "AppManageForm"; }
        }

        class APIServicePortView : IAPIServicePortViewModel
        {
            public string Message;

            public string APIPort { get; set; }
            public string WebSitePort { get; set; }
            public void ShowMessage(string message) { Message = message; }
        }

        /// <summary>
        /// AppName is the name the next add form starts with. ShowConfirmDialog returns true, so
        /// deletions go through.
        /// </summary>
        class AppManageView : IAppManageViewModel
        {
            public List<AppSecretVO> Apps;
            public AppAddView AddForm;
            public string AppName;

            public bool AutoOpenAddDialog { set { } }
            public List<AppSecretVO> AppSecretVOs { set { Apps = value; } }
            public AppSecretVO SelectItem { get; set; }
            public bool ShowConfirmDialog(string confirmText) { return true; }
            public void ShowErrorMessage(string message) { }
            public void ShowNotifyMessage(string message) { }

            /// <summary>
            /// The add window: bound, loaded, named, saved; true once it closed itself.
            /// </summary>
            public bool ShowAppAddForm()
            {
                // Each call uses a new controller and replaces AddForm, so Key and Information
                // always come from the latest add. The name is placed on the view before binding
                // and is read back through AppName's getter.
                var controller = new AppAddController();
                AddForm = new AppAddView { AppName = AppName };
                controller.BindView(AddForm);
                controller.LoadData();
                controller.Save();
                return AddForm.Closed;
            }
        }

        class AppAddView : IAppAddViewModel
        {
            public string Key, Information;
            public bool Closed;

            public string AppKey { set { Key = value; } }
            public string AppSecret { set { } }
            public string AppName { get; set; }
            public void ShowInformation(string message) { Information = message; }
            public void ViewClose() { Closed = true; }
        }

        /// <summary>
        /// Appends the first six hex digits of a new Guid to the prefix, for example "usr" plus
        /// "3f9a1c" gives "usr3f9a1c". Codes stay distinct across tests and runs that share the
        /// database.
        /// </summary>
        static string NewCode(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 6);
        }

        /// <summary>
        /// The tests use this to change the logged-in user that the following controllers act for.
        /// </summary>
        static bool Login(string code, string password)
        {
            return LoginService.Instance().Login(new LoginCommand(code, password)).IsSuccess;
        }

        /// <summary>
        /// An administrator, logged in: the user windows offer the logged user's permissions.
        /// </summary>
        static UserDTO LoggedAdmin()
        {
            // The first call starts the whole system. Later calls only register the dependencies
            // again.
            TestSystem.Start();
            // A fresh code lets the add succeed on every call. Adding and logging in are both
            // asserted, so a test never runs without a logged-in administrator.
            var admin = new UserDTO { Code = NewCode("adm"), Name = "管理员", Password = "Admin123", Type = NORVAVAN.PdmIR.Application.User.DTO.UserType.Admin };
            Assert.True(new AddUserService().Add(admin).IsSuccess);
            Assert.True(Login(admin.Code, "Admin123"));
            return admin;
        }

        static int FreePort()
        {
            // Port 0 lets the system choose a free loopback port, which is read and released
            // before the service is given it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// POST api/login of the WebApi with an app's key and secret; the answer's code (0: logged in).
        /// </summary>
        static int ApiLogin(string appKey, string appSecret)
        {
            // UploadString sends a POST. Json.NET writes null members by default, so
            // ApiLogin(null, "x") sends {"AppKey":null,"AppSecret":"x"}. A failed connection or an
            // error status throws WebException, and the test for a stopped service relies on that.
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                string body = JsonConvert.SerializeObject(new { AppKey = appKey, AppSecret = appSecret });
                string answer = client.UploadString("http://127.0.0.1:" + PelriBex.Navitir.WebApi.ApiManager.StartPort + "/api/login", body);
                return (int)JObject.Parse(answer)["code"];
            }
        }

        [Fact]
        public void Users_AddedEditedDeleted_PasswordChangedAndLoginWithTheNewOne()
        {
            UserDTO admin = LoggedAdmin();
            var manager = new UserManagerView();
            var controller = new UserManagerController(manager);
            // The list must already contain the administrator created by LoggedAdmin, with the
            // Admin type.
            controller.LoadData();
            Assert.Contains(manager.Users, u => u.Code == admin.Code && u.Type == VOUserType.Admin);

            // Added with one of the offered permissions; the passwords must agree, the code be new.
            string code = NewCode("usr");
            // Password and Password2 differ, so the form reports the "Password2" marker and
            // nothing is saved.
            manager.Fill = form =>
            {
                form.UserVO = new UserVO { UserCode = code, UserName = "巡检员", Password = "pw-1234", Password2 = "pw-4321", UserType = VOUserType.User };
            };
            controller.Add();
            Assert.Equal("Password2", manager.Form.Failure);
            manager.Fill = form =>
            {
                form.UserVO = new UserVO { UserCode = code, UserName = "巡检员", Password = "pw-1234", Password2 = "pw-1234", UserType = VOUserType.User };
                // Index 1 needs at least two offered permissions. The assert below checks that the
                // saved user holds exactly that one name.
                form.UserPermissionList = new List<UserPermissionVO> { form.AllPermissions[1] };
            };
            controller.Add();
            Assert.True(manager.Form.Saved, manager.Form.Failure);
            Assert.Equal(new[] { manager.Form.AllPermissions[1].Name }, manager.Users.Single(u => u.Code == code).PermissionList);
            // The third Add reuses the same Fill and so the same code, which is rejected with the
            // "user exists" message.
            controller.Add();
            Assert.Equal(LanguageUtil.GetLanguageStr("ResUserNameExit"), manager.Form.Failure);

            // Edited: the code is fixed, the password shown as it is; the logged-in admin can't be deleted.
            manager.SelectedUserCode = admin.Code;
            // SetCurrentUser reads SelectedUserCode. The administrator is the logged-in user, so
            // deleting is disabled; for the new user it is enabled.
            controller.SetCurrentUser();
            Assert.False(manager.Deletable);
            manager.SelectedUserCode = code;
            controller.SetCurrentUser();
            Assert.True(manager.Deletable);
            manager.Fill = form =>
            {
                Assert.False(form.CodeEnabled);
                Assert.Equal("pw-1234", form.UserVO.Password);
                // The UserVO is read, changed and assigned back through the setter, so the
                // controller's save reads the new name.
                UserVO vo = form.UserVO;
                vo.UserName = "巡检组长";
                form.UserVO = vo;
            };
            controller.Update();
            Assert.True(manager.Form.Saved, manager.Form.Failure);
            Assert.Equal("巡检组长", manager.Users.Single(u => u.Code == code).Name);

            // The user logs in and changes the password: the old one no longer opens, the new one does.
            Assert.True(Login(code, "pw-1234"));
            var local = new LocalUserView();
            // Shows the user who just logged in, with the general user type text.
            new LocalUserController(local).LoadData();
            Assert.Equal("巡检组长", local.Name);
            Assert.Equal(LanguageUtil.GetLanguageStr("ResGeneralUser"), local.Type);
            // The two new passwords differ, so the controller reports ResPswAtypism and the old
            // password still works for the next attempt.
            var change = new ChangePasswordView { OldPassword = "pw-1234", NewPassword = "pw-5678", NewPassword1 = "pw-5679" };
            new ChangePasswordController(change).ChangePassword();
            Assert.Equal(LanguageUtil.GetLanguageStr("ResPswAtypism"), change.Failure);
            change = new ChangePasswordView { OldPassword = "pw-1234", NewPassword = "pw-5678", NewPassword1 = "pw-5678" };
            new ChangePasswordController(change).ChangePassword();
            Assert.True(change.Saved, change.Failure);
            Assert.False(Login(code, "pw-1234"));
            Assert.True(Login(code, "pw-5678"));

            // Deleted by the admin.
            Assert.True(Login(admin.Code, "Admin123"));
            // Delete acts on the user last selected through SetCurrentUser, the new user. No
            // OnFailed message and an absent entry show it went through.
            controller.Delete();
            Assert.Null(manager.Failure);
            Assert.DoesNotContain(manager.Users, u => u.Code == code);
            Assert.False(Login(code, "pw-5678"));
            controller.Release();
        }

        [Fact]
        public void CloudAccount_LoginThroughItsView_ShownInTheAccountView_LoggedOut()
        {
            CloudTests.LocalLogin();
            var account = new CloudUserView();
            var accountController = new CloudUserController(account);
            // Before the cloud login, the account view reports offline.
            accountController.LoadData();
            Assert.False(account.Online);

            // "navitir" is not CloudTests.Domain and is refused with the domain format message.
            // Then a wrong password fails, and then the right one succeeds.
            var login = new CloudLoginView { Domain = "navitir", UserName = CloudTests.UserCode, Password = CloudTests.Password };
            var loginController = new CloudLoginController(login);
            loginController.Login();
            Assert.Equal(LanguageUtil.GetLanguageStr("ResDomainNameErrorFormat"), login.Failure);
            login.Domain = CloudTests.Domain;
            login.Password = "wrong-pw";
            // Cleared so that the NotNull check reflects only this attempt.
            login.Failure = null;
            loginController.Login();
            Assert.False(login.Succeeded);
            Assert.NotNull(login.Failure);
            login.Password = CloudTests.Password;
            loginController.Login();
            Assert.True(login.Succeeded, login.Failure);

            // Nothing was called on accountController after the login, yet its view shows the
            // account online with domain, code and capacity text.
            Assert.True(account.Online);
            Assert.Equal(CloudTests.Domain, account.DomainName);
            Assert.Equal(CloudTests.UserCode, account.Code);
            Assert.Contains(" GB / ", account.CapacityText);
            // A new login view loaded afterwards is refilled with the domain and user name of the
            // last login.
            var again = new CloudLoginView();
            new CloudLoginController(again).LoadData();
            Assert.Equal(CloudTests.Domain, again.Domain);
            Assert.Equal(CloudTests.UserCode, again.UserName);

            // Logout returns true, clears the logged user's cloud flag and sets the account view
            // back to offline.
            Assert.True(accountController.Logout());
            Assert.False(LoginService.Instance().GetLoggedUser().IsCloudOnline);
            Assert.False(account.Online);
        }

        [Fact]
        public void WebService_StartedOnFreePorts_UrlsListed_AutoStartKept_Stopped()
        {
            LoggedAdmin();
            var portView = new APIServicePortView();
            var portController = new APIServicePortController(portView);
            portController.Load();
            // "http" is not an integer, so Save returns false with ResPortNeedInteger. Two free
            // ports are accepted, with a notice to restart the service.
            portView.APIPort = "http";
            Assert.False(portController.Save());
            Assert.Equal(LanguageUtil.GetLanguageStr("ResPortNeedInteger"), portView.Message);
            portView.APIPort = FreePort().ToString();
            portView.WebSitePort = FreePort().ToString();
            Assert.True(portController.Save());
            Assert.Equal(LanguageUtil.GetLanguageStr("ResRestartService"), portView.Message);

            var view = new APIServiceView();
            var controller = new APIServiceController();
            controller.BindView(view);
            // The stop and the reset of auto start sit in finally, so a failed assert still leaves
            // no running service or enabled auto start for other tests.
            controller.Start();
            try
            {
                Assert.Null(view.Error);
                Assert.True(view.Config.IsRunning);
                // The API address, ending in /api, is listed before the web site address, ending
                // in /, and each uses the port just saved.
                Assert.Equal(new[] { "http://127.0.0.1:" + portView.APIPort + "/api", "http://127.0.0.1:" + portView.WebSitePort + "/" },
                    view.Urls.Select(u => u.Url));
                Assert.All(view.Urls, u => Assert.Equal(StartStatus.成功启动, u.StartStatus));
                // The service answers on the listed port: a login without key is refused with its code.
                Assert.Equal(11001, ApiLogin(null, "x"));

                // SetAutoStart reads the view's AutoStart and stores it in the web API settings.
                view.AutoStart = true;
                controller.SetAutoStart();
                Assert.True(SystemSettings.GetInstance().GetWebApiInfo().IsAutoStartEnable);
            }
            finally
            {
                controller.Stop();
                view.AutoStart = false;
                controller.SetAutoStart();
            }
            // After Stop the config reports not running, each URL reports 未启动, and a request gets
            // no answer and throws WebException.
            Assert.False(view.Config.IsRunning);
            Assert.All(view.Urls, u => Assert.Equal(StartStatus.未启动, u.StartStatus));
            Assert.ThrowsAny<WebException>(() => ApiLogin(null, "x"));
        }

        [Fact]
        public void Apps_AddedItsSecretLogsInToTheWebApi_DeletedItNoLonger()
        {
            LoggedAdmin();
            // This first name is refused with ResCorrectAppName. The second name gets a
            // four-hex-digit suffix so that Single finds exactly one app with it.
            var view = new AppManageView { AppName = "巡检 App" };
            var controller = new AppManageController();
            controller.BindView(view);
            controller.LoadData();
            controller.Add();
            Assert.Equal(LanguageUtil.GetLanguageStr("ResCorrectAppName"), view.AddForm.Information);
            view.AppName = "巡检App" + Guid.NewGuid().ToString("N").Substring(0, 4);
            controller.Add();
            AppSecretVO app = view.Apps.Single(a => a.AppName == view.AppName);
            // The key shown by the add form is the one stored for the app.
            Assert.Equal(view.AddForm.Key, app.AppKey);

            // The ports are written straight to the settings, without the port view, before
            // ApiManager.Start.
            new SystemSettings().SetWebApiPort(new NORVAVAN.PdmIR.Application.Settings.ValObject.WebApiPortDTO { ApiPort = FreePort(), WebSitePort = FreePort() });
            Assert.True(PelriBex.Navitir.WebApi.ApiManager.Start());
            try
            {
                // AppCode serves as the secret. The app's own key logs in with code 0, while any
                // other key, and later the deleted app's key, gets 11005.
                Assert.Equal(0, ApiLogin(app.AppKey, app.AppCode));
                Assert.Equal(11005, ApiLogin("other", app.AppCode));

                view.SelectItem = app;
                controller.Delete();
                Assert.DoesNotContain(view.Apps, a => a.AppKey == app.AppKey);
                Assert.Equal(11005, ApiLogin(app.AppKey, app.AppCode));
            }
            finally
            {
                // Runs even when an assert fails, so the service does not keep its ports for later
                // tests.
                PelriBex.Navitir.WebApi.ApiManager.Stop();
            }
        }
    }
}
