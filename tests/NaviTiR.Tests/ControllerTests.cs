/*
 * Drives each desktop controller through a hand-written view that records what the controller
 * pushes to it and answers every prompt with a fixed reply. Each test then checks both the view's
 * recorded state and what the application services read back from storage. Each test builds its
 * data through the application services or the ApplicationTests, ReportTests, DeviceTests and
 * WebServiceTests helpers, binds a view, and calls LoadData or Load before any action, in the
 * order a user would act. Nested forms (user, equipment, test point, app, IP segment) are opened
 * by the parent view itself: it binds the child controller, fills it and saves, so one call on the
 * parent controller runs the whole dialog synchronously. Codes made by NewCode get random
 * suffixes, so filters and Single lookups are unlikely to meet records stored elsewhere.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Login;
using NORVAVAN.PdmIR.Application.Login.Command;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Service;
using NORVAVAN.PdmIR.Application.User;
using NORVAVAN.PdmIR.Application.User.DTO;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Report.Repository;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Controller.Daily;
using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.Login;
using PelriBex.Navitir.Controller.Report;
using PelriBex.Navitir.Controller.Service;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.User;
using PelriBex.Navitir.Controller.ViewModel.Daily;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Login;
using PelriBex.Navitir.Controller.ViewModel.Report;
using PelriBex.Navitir.Controller.ViewModel.Service;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.Navitir.Controller.ViewModel.User;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Login;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Controller.VO.IR;
using PelriBex.Navitir.Controller.VO.Report;
using PelriBex.Navitir.Controller.VO.Service;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.Navitir.Controller.VO.User;
using PelriBex.Navitir.Types;
using Xunit;
using LedgerTestPointVO = PelriBex.Navitir.Controller.VO.Ledger.LedgerTestPointVO;
using UserType = NORVAVAN.PdmIR.Application.User.DTO.UserType;

namespace NaviTiR.Tests
{
    /// <summary>
    /// The controllers (020), each job through its controller as a view drives it; the view is a small recording
    /// implementation of the controller's view interface (the program's views are WPF).
    /// </summary>
    public class ControllerTests
    {
        /// <summary>
        /// xUnit builds a fresh instance of this class for every test method, so TestSystem.Start
        /// runs once before each test rather than once for the whole class.
        /// </summary>
        public ControllerTests()
        {
            TestSystem.Start();
        }

        /// <summary>
        /// Appends the first six hex digits of a new GUID in its 32-digit "N" form to the prefix,
        /// so "login" becomes something like "login3f2a9c". Six hex digits give about 16.7 million
        /// suffixes, so a clash with a code already stored is unlikely but not impossible.
        /// </summary>
        static string NewCode(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 6);
        }

        /// <summary>
        /// Stands in for the login window. LoginVO is both what the controller reads on Login and
        /// what LoadData fills in. OnFailed and ShowMessage both append to Messages, so a test can
        /// assert the exact sequence of texts shown.
        /// </summary>
        class LoginView : ILoginViewModel
        {
            public LoginVO LoginVO { get; set; }
            public bool Succeeded;
            public List<string> Messages = new List<string>();
            /// <summary>
            /// Only success sets the flag and nothing clears it, so it records whether any Login on
            /// this view instance succeeded.
            /// </summary>
            public void OnSuccessed() { Succeeded = true; }
            public void OnFailed(string message) { Messages.Add(message); }
            public void ShowMessage(string message) { Messages.Add(message); }
        }

        [Fact]
        public void Login_ThroughLoginController_RemembersThePassword_RefusesAWrongOne()
        {
            // A plain user is stored first so the login controller has an account to check; Add
            // must report success or the test stops here.
            var user = new UserDTO { Code = NewCode("login"), Name = "巡检员", Password = "Pw-123", Type = UserType.User };
            Assert.True(new AddUserService().Add(user).IsSuccess);

            // The password differs from the stored one only in the case of its first letter. The
            // refusal with exactly one ResPswError message shows the comparison is case-sensitive
            // and that no other text is shown on failure.
            var view = new LoginView { LoginVO = new LoginVO { UserName = user.Code, Password = "pw-123" } };
            new LoginController(view).Login();
            Assert.False(view.Succeeded);
            Assert.Equal(new[] { LanguageUtil.GetLanguageStr("ResPswError") }, view.Messages);

            // The same view is reused with the right password and RememberPassword set; this login
            // both succeeds and is what the next LoadData reads back.
            view.LoginVO = new LoginVO { UserName = user.Code, Password = "Pw-123", RememberPassword = true };
            new LoginController(view).Login();
            Assert.True(view.Succeeded);
            // After the controller's login, the LoginService instance reports this user's code as
            // the logged user.
            Assert.Equal(user.Code, LoginService.Instance().GetLoggedUser().LocalUser.Code);

            // A new view starts with no LoginVO. LoadData has to create one and fill it with the
            // remembered user name, flag and password, or the reads below would throw on null.
            var next = new LoginView();
            new LoginController(next).LoadData();
            Assert.Equal(user.Code, next.LoginVO.UserName);
            Assert.True(next.LoginVO.RememberPassword);
            Assert.Equal("Pw-123", next.LoginVO.Password);
        }

        /// <summary>
        /// Stands in for the user manager window. UserInfoList replaces Users with each list the
        /// controller pushes, and the setters the test doesn't check do nothing. AskOKCancel always
        /// answers OK, so any question lets the action go ahead.
        /// </summary>
        class UserManagerView : IUserManagerViewModel
        {
            public List<UserInfoVO> Users = new List<UserInfoVO>();
            public UserVO NewUser;
            public List<string> Messages = new List<string>();
            public List<UserInfoVO> UserInfoList { set { Users = value; } }
            public List<string> PermissionList { set { } }
            public string SelectedUserCode { get; set; }
            public bool DeleteEnable { set { } }
            public void OnFailed(string message) { Messages.Add(message); }
            public bool AskOKCancel(string message) { return true; }

            /// <summary>
            /// The user window: it loads, the user fills it in, grants every permission offered, and saves.
            /// </summary>
            public void ShowUserForm(BaseUserController controller, string formTitle)
            {
                // A fresh form is used per call. BindView must come before LoadData, and LoadData
                // must run before the fields are set, because a new UserView has no UserVO until
                // the controller supplies one.
                var form = new UserView();
                controller.BindView(form);
                controller.LoadData();
                form.UserVO.UserCode = NewUser.UserCode;
                form.UserVO.UserName = NewUser.UserName;
                form.UserVO.Password = NewUser.Password;
                form.UserVO.Password2 = NewUser.Password2;
                // PermissionList's setter kept whatever list LoadData offered; assigning it back
                // as the chosen list grants every offered permission, in the order offered.
                form.UserPermissionList = form.Offered;
                controller.Save();
                // The form's own messages are copied up, so across all forms opened the test sees
                // the password and code warnings and the save result in one list.
                Messages.AddRange(form.Messages);
            }
        }

        /// <summary>
        /// Stands in for the add-user form. Each outcome the controller reports becomes one text:
        /// the save result, a failure message, or the fixed words "password2" and "usercode" for
        /// the two tooltips.
        /// </summary>
        class UserView : IUserViewModel
        {
            public List<UserPermissionVO> Offered;
            public List<string> Messages = new List<string>();
            public UserVO UserVO { get; set; }
            public bool UserCodeEnable { set { } }
            public bool PermissionEnable { set { } }
            public List<UserPermissionVO> UserPermissionList { get; set; }
            public List<UserPermissionVO> PermissionList { set { Offered = value; } }
            public bool UserTypeEnabled { set { } }
            public List<PelriBex.Navitir.Controller.VO.User.UserType> UserTypeList { set { } }
            public void SaveSuccessed() { Messages.Add("saved"); }
            public void SaveFailed(string message) { Messages.Add(message); }
            public void ShowToolTipWidgetPassword2() { Messages.Add("password2"); }
            public void ShowToolTipWidgetUserCode() { Messages.Add("usercode"); }
        }

        [Fact]
        public void User_AddedThroughUserManagerController_ListedWithThePermissionsGranted()
        {
            // An admin is stored and logged in before the manager loads, and the permissions
            // granted later are compared with this logged user's list.
            var admin = new UserDTO { Code = NewCode("adm"), Name = "管理员", Password = "Admin123", Type = UserType.Admin };
            Assert.True(new AddUserService().Add(admin).IsSuccess);
            Assert.True(LoginService.Instance().Login(new LoginCommand(admin.Code, "Admin123")).IsSuccess);
            var view = new UserManagerView();
            var controller = new UserManagerController(view);
            controller.LoadData();
            string code = NewCode("new");

            // The two passwords don't match. The controller is expected to show only the
            // second-password tooltip and report no save, so the same code can be used for the
            // next attempt.
            view.NewUser = new UserVO { UserCode = code, UserName = "新人", Password = "a1", Password2 = "a2" };
            controller.Add();
            Assert.Equal(new[] { "password2" }, view.Messages);
            // Same code with matching passwords; this time the form saves, which puts "saved" at
            // the end of Messages.
            view.NewUser = new UserVO { UserCode = code, UserName = "新人", Password = "a1", Password2 = "a1" };
            controller.Add();
            // Release is called only after both adds; the assertions below read the lists the
            // controller had already pushed into the view.
            controller.Release();

            Assert.Equal("saved", view.Messages.Last());
            // Single fails if the list pushed after saving holds the new code zero times or
            // several times.
            UserInfoVO added = view.Users.Single(u => u.Code == code);
            Assert.Equal(PelriBex.Navitir.Controller.VO.User.UserType.User, added.Type);
            // Assert.Equal compares the sequences element by element, so the new user's permission
            // names must match the admin's in both content and order. NotEmpty keeps this from
            // passing on two empty lists.
            Assert.Equal(LoginService.Instance().GetLoggedUser().LocalUser.PermissionsList.Select(p => p.Name), added.PermissionList);
            Assert.NotEmpty(added.PermissionList);
            // Logging in as the new user with the first password shows the save stored that
            // password, not just the listed row.
            Assert.True(LoginService.Instance().Login(new LoginCommand(code, "a1")).IsSuccess);
        }

        /// <summary>
        /// Stands in for the ledger editing window. Opening the equipment form is handed to the
        /// EquipmentForm function the test sets, and ShowWaitForm runs its action at once on the
        /// calling thread. Every yes/no or OK/cancel prompt answers yes, and the other forms return
        /// false, as if cancelled.
        /// </summary>
        class AddLedgerView : IAddLedgerViewModel
        {
            public LedgerTreeVO Tree;
            public SelectLedgerTreeVO SelectLedgerTree { get; set; }
            public List<string> Messages = new List<string>();
            /// <summary>
            /// Must be set before any controller action that opens the equipment form, since
            /// ShowAddEquipmentForm calls it directly.
            /// </summary>
            public Func<EquipmentBaseController, bool> EquipmentForm;
            public LedgerTreeVO LedgerTreeData { set { Tree = value; } }
            public TreeNodeTag SelectedTreeNodeTag { get; set; }
            public List<LedgerTestPointVO> TestPointList { set { } }
            public LedgerTestPointVO SelectTestPoint { get; set; }
            public void SetSelectedTreeItem(LedgerTreeItemVO selectedItem) { }
            public string SearchText { get; set; } = "";
            public string MenuTitle { set { } }
            public string BtnSaveTitle { set { } }
            public bool PnlOptionBtn { get; set; }
            public bool IsReadonly { set { } }
            public bool TemplateEnable { set { } }
            public void ShowMessage(string message) { Messages.Add(message); }
            public void ShowSuccessMessage(string message) { Messages.Add(message); }
            public bool AskYesORNo(string message) { return true; }
            public EnumAsk AskOKCancel(string message) { return EnumAsk.Yes; }
            public void OnSucceed(string message) { Messages.Add(message); }
            public void TreeCollapse() { }
            public void CloseForm() { }
            public bool ShowAddTestPointForm(TestPointAddBaseController controller) { return false; }
            public bool ShowAddEquipmentForm(EquipmentBaseController controller) { return EquipmentForm(controller); }
            public bool ShowAddSiteForm(SiteBaseController controller) { return false; }
            public bool ShowEditBayForm(BayEditController controller) { return false; }
            public bool ShowEditTestPointNameForm(TestPointEditNameController controller) { return false; }
            /// <summary>
            /// Running the action inline makes the work synchronous, so the messages and tree it
            /// produces are in place when the controller call returns.
            /// </summary>
            public void ShowWaitForm(Action action, string title) { action(); }
            public bool ShowPointTemplateBulkForm(PointTemplateController controller) { return false; }
            public void ShowSynDeviceLedgerForm(SynDeviceLedgerBaseController controller) { }
            public void ShowSynLedgerForm(SynLedgerBaseController controller) { }
        }

        /// <summary>
        /// Stands in for the equipment form. PortDtoList keeps the rows the controller pushes, and
        /// NewPoints is what the nested test point form submits when the controller opens it.
        /// </summary>
        class EquipmentView : IAddEquipmentViewModel
        {
            public List<LedgerVO> Ports = new List<LedgerVO>();
            public List<string> Messages = new List<string>();
            public AddTestPointVO NewPoints;
            public string Title { set { } }
            public List<LedgerVO> PortDtoList { set { Ports = value; } }
            public List<object> BayList { set { } }
            public string SelectTestPointName { get; set; }
            public AddEquipmentVO AddEquipmentVO { get; set; }
            public bool BayEnabled { set { } }
            public void ShowMessage(string message) { Messages.Add(message); }
            public bool AskYesORNo(string message) { return true; }
            public EnumAsk AskOKCancel(string message) { return EnumAsk.Yes; }

            /// <summary>
            /// Opens the nested test point form with NewPoints already filled in and returns
            /// whatever its Save returns, so the equipment controller sees the points as accepted
            /// or refused.
            /// </summary>
            public bool ShowAddTestPointForm(TestPointAddController controller)
            {
                var form = new TestPointView { AddTestPoint = NewPoints };
                controller.BindView(form);
                return controller.Save();
            }
        }

        /// <summary>
        /// The test point form only needs its data; its messages are dropped.
        /// </summary>
        class TestPointView : IAddTestPointViewModel
        {
            public AddTestPointVO AddTestPoint { get; set; }
            public void ShowMessage(string message) { }
        }

        /// <summary>
        /// The equipment window: it loads, the user names the region and the equipment, adds points,
        /// presses ▲ on the first row and ▼ on the last (the buttons are always enabled), and saves.
        /// </summary>
        static Func<EquipmentBaseController, bool> EquipmentForm(EquipmentView form, string region, string equipment, string no)
        {
            // The returned function is one pass through the form for a given controller. Points
            // are added only when NewPoints is set, so a form with NewPoints null reaches Check
            // with no points. A failed Check returns false without saving; a passing one saves and
            // returns true.
            return controller =>
            {
                controller.BindView(form);
                controller.LoadData();
                form.AddEquipmentVO = new AddEquipmentVO { Bay = region, EquipmentName = equipment, EquipmentNo = no };
                if (form.NewPoints != null)
                {
                    controller.Add();
                    // These are the edge moves: the first row is selected and moved up, then the
                    // last row is selected and moved down. The test later still expects two rows
                    // and both parts saved, so these moves must leave the row list intact.
                    form.SelectTestPointName = form.Ports[0].Name;
                    controller.MoveRow(PelriBex.Navitir.Controller.Types.MoveType.Up);
                    form.SelectTestPointName = form.Ports[form.Ports.Count - 1].Name;
                    controller.MoveRow(PelriBex.Navitir.Controller.Types.MoveType.Down);
                }
                if (!controller.Check())
                {
                    return false;
                }
                controller.Save();
                return true;
            };
        }

        [Fact]
        public void Ledger_RegionAndEquipmentAddedThroughTheLedgerControllers_SavedWithItsPoints_WithoutPointsOrUnderATakenNameRefused()
        {
            // The tree selection is the site level, and SetSelectSite gives the new site's random
            // name before BindView and LoadData run.
            var view = new AddLedgerView { SelectLedgerTree = new SelectLedgerTreeVO { Type = TreeNodeType.Site } };
            var controller = new LedgerDetailAddController();
            string name = NewCode("新站");
            controller.SetSelectSite(name);
            controller.BindView(view);
            controller.LoadData();

            var equipmentView = new EquipmentView();
            view.EquipmentForm = EquipmentForm(equipmentView, "1号间隔", "1号主变", "T1");
            // Saving with no equipment yet is refused with exactly one message. The list is then
            // cleared so later checks see only new texts.
            controller.Save();
            Assert.Equal(new[] { LanguageUtil.GetLanguageStr("ResAtLeastOneInspectPoint2") }, view.Messages);
            view.Messages.Clear();

            // The first Add opens the equipment form with NewPoints still null, so Check fails on
            // equipment without points. That message goes to the equipment form, not to the ledger
            // view.
            controller.Add();
            Assert.Equal(new[] { LanguageUtil.GetLanguageStr("ResDeviceAtLeastOneInspectPoint") }, equipmentView.Messages);
            // The UpDown template produces the two points the test expects, saved later as the top
            // and bottom parts. The same EquipmentView is reused, so this pass replaces its Ports
            // list.
            equipmentView.NewPoints = new AddTestPointVO { PointTemplateType = EnumPortTemplateType.UpDown };
            controller.Add();
            // After the accepted form, the tree holds one region with one equipment under it,
            // named as typed in the form.
            Assert.Equal(new[] { "1号间隔" }, view.Tree.Items.Select(i => i.Name));
            Assert.Equal(new[] { "1号主变" }, view.Tree.Items[0].Items.Select(i => i.Name));
            Assert.Equal(2, equipmentView.Ports.Count);

            // A second form reuses the same points and asks for the same equipment name under the
            // same region, with a different number. Check refuses it with exactly one message,
            // with the name filled into the {0} placeholder.
            var second = new EquipmentView { NewPoints = equipmentView.NewPoints };
            view.EquipmentForm = EquipmentForm(second, "1号间隔", "1号主变", "T2");
            controller.Add();
            Assert.Equal(LanguageUtil.GetLanguageStr("ResDeviceNameExist").Replace("{0}", "1号主变"), second.Messages.Single());
            // The final Save shows only ResSaveSuccess, because the earlier refusal went to the
            // second equipment form and the ledger view's list was cleared.
            controller.Save();

            Assert.Equal(new[] { LanguageUtil.GetLanguageStr("ResSaveSuccess") }, view.Messages);
            // QueryLedger is used only to find the new ledger's ID by its random name; GetLedger
            // then loads it with its locations, devices and inspection points.
            LedgerDTO saved = new QueryLocalLedgerService().QueryLedger().Data.Single(l => l.Name == name);
            saved = new QueryLocalLedgerService().GetLedger(new LedgerID(saved.ID)).Data;
            Assert.Equal("1号间隔", saved.LocationList.Single().Name);
            DeviceDTO device = saved.DeviceList.Single();
            // Single on DeviceList shows the refused duplicate never reached storage, and the
            // device keeps the name and number from the accepted form.
            Assert.Equal(new[] { "1号主变", "T1" }, new[] { device.Name, device.DeviceNo });
            // OrderBy on a bool key puts false before true, so the top part sorts first and the
            // bottom part last, whatever order they were stored in. The check then needs exactly
            // those two parts.
            Assert.Equal(new[] { LanguageUtil.GetLanguageStr("ResTop"), LanguageUtil.GetLanguageStr("ResButtom") }, saved.InspectionPointList.Select(p => p.Part).OrderBy(p => p == LanguageUtil.GetLanguageStr("ResButtom")));
            // Each point must refer back to the one device and the one region that were saved.
            Assert.All(saved.InspectionPointList, p => Assert.Equal(new[] { device.ID, saved.LocationList[0].ID }, new[] { p.DeviceID, p.LocationID }));
        }

        /// <summary>
        /// Stands in for the local ledger list. Every message and question lands in Asked,
        /// questions always answer yes, and the cloud login, upload and sync forms do nothing.
        /// </summary>
        class LedgerLocalView : ILedgerLocalViewModel
        {
            public List<LedgerVO> Ledgers;
            public List<string> Asked = new List<string>();
            public List<LedgerVO> LedgerVOs { set { Ledgers = value; } }
            public List<LedgerVO> CheckedLedgerVOs { get; set; }
            public LedgerVO SelectLedgerVO { get; set; }
            public string SearchText { get; set; }
            public void ShowMessage(string message) { Asked.Add(message); }
            public bool AskYesORNo(string message) { Asked.Add(message); return true; }
            public bool AskOKORCancel(string message) { Asked.Add(message); return true; }
            public bool ShowCloudLoginForm() { return false; }
            public bool ShowAddSiteForm(SiteBaseController siteBaseController) { return false; }
            public bool ShowAddLedgerForm(LedgerDetailBaseController ledgerDetailBaseController) { return false; }
            public void ShowLedgerUploadForm(LedgeUploadController ledgeUploadController) { }
            public void ShowSynLedgerResultForm(UploadLedgerController controller) { }
            public void ShowSynForm(Action<TaskProcess> action, TaskProcess taskProcess, string title) { }
        }

        [Fact]
        public void Ledger_ListedAndDeletedWithItsTasksThroughLedgerLocalController()
        {
            // A task is stored against the ledger, so deleting the ledger has task data to ask
            // about.
            LedgerDTO ledger = ApplicationTests.SavedLedger("本地台账");
            TaskData task = ApplicationTests.StoredTask(ledger, DefectType.OK);
            var view = new LedgerLocalView { SearchText = ledger.Name };
            var controller = new LedgerLocalController(view);
            // LoadData runs first, then Filter with the ledger's name as the search text. Single
            // needs the filter to leave exactly one row, and the test expects that row to report
            // three inspection points.
            controller.LoadData();
            controller.Filter();
            LedgerVO listed = view.Ledgers.Single();
            Assert.Equal(new object[] { ledger.ID, 3 }, new object[] { listed.ID, listed.InspectPointCount });

            // Delete acts on the checked rows, not on the selected one.
            view.CheckedLedgerVOs = new List<LedgerVO> { listed };
            controller.Delete();

            // With task data attached, the only text shown is the question about deleting the
            // ledger along with its task data. Once it is answered yes, the refreshed list is
            // empty and GetLedger fails for the ID.
            Assert.Equal(new[] { LanguageUtil.GetLanguageStr("ResAskDeleteLedgerTaskData") }, view.Asked);
            Assert.Empty(view.Ledgers);
            Assert.False(new QueryLocalLedgerService().GetLedger(new LedgerID(ledger.ID)).IsSuccess);
        }

        /// <summary>
        /// Stands in for the report manager. The template list is recorded, the selected template
        /// is whatever the test puts in Selected, and SelectedPath is where the controller is told
        /// to write.
        /// </summary>
        class ReportView : IReportManagerViewModel
        {
            public List<ReportTemplateVO> Templates;
            public ReportTemplateVO Selected;
            public List<string> Messages = new List<string>();
            public List<ReportTemplateVO> ReportTemplateList { set { Templates = value; } }
            public ReportTemplateVO SelectReportTemplateVO { get { return Selected; } }
            public string SelectedPath { get; set; }
            public void ShowMessage(string message) { Messages.Add(message); }
        }

        [Fact]
        public void Report_OfAPointsDailyRecords_GeneratedThroughReportManagerController()
        {
            ReportTests.Join();
            LedgerDTO ledger = ApplicationTests.SavedLedger("报告站");
            InspectDataDTO record = ApplicationTests.DailyRecord(ledger, 1, DefectType.General, new DateTime(2024, 5, 3, 9, 0, 0));
            Assert.True(new SaveLedgerDailyService().UpdateItemData(ledger, record).IsSuccess);
            // Every inspection record of the point, over the widest time range QueryTime can take,
            // has its IR path passed to ReportTests.IRImage before the report is built. The report
            // is then expected to contain exactly one picture.
            IoCHelper.GetInstance<IReportDataRepository>().GetInspectionData(new PointID(record.PointID), new QueryTime(DateTime.MinValue, DateTime.MaxValue)).ForEach(d => ReportTests.IRImage(d.IRPath));
            // The output file goes under TestSystem.Root with a random name, so File.Exists can
            // only be true for a file this test wrote.
            var view = new ReportView { SelectedPath = Path.Combine(TestSystem.Root, NewCode("point") + ".docx") };
            // The controller is built for one ledger and one point, with the third argument null.
            // LoadData must run before the selection, because the template list is only filled
            // then.
            var controller = new ReportManagerController(ledger.ID, record.PointID, null);
            controller.BindView(view);

            controller.LoadData();
            // First picks the template by key and throws if LoadData offered none with that key.
            view.Selected = view.Templates.First(t => t.Key == "ResPointInspectionReport");
            controller.GerenateReport();

            Assert.True(File.Exists(view.SelectedPath));
            string text = ReportTests.ReadReport(view.SelectedPath, out int pictures);
            Assert.Contains(ledger.Name, text);
            // The record's time is expected in the text in yyyy-MM-dd HH:mm:ss form, with a
            // 24-hour clock and zero-padded fields.
            Assert.Contains("2024-05-03 09:00:00", text);
            Assert.Equal(1, pictures);
        }
    
        /// <summary>
        /// Stands in for the local task list. Confirmation texts are recorded and always accepted,
        /// login prompts decline, and the upload and sync forms do nothing.
        /// </summary>
        class TaskManageView : ITaskManageLocalViewModel
        {
            public List<TaskVO> Tasks;
            public List<string> Confirmed = new List<string>();
            public List<TaskVO> TaskList { set { Tasks = value; } }
            public List<TaskVO> CheckedTaskList { get; set; }
            public TaskVO SelectedTaskItem { get; set; }
            public string SearchText { get; set; }
            public bool ShowUnLoginNotify() { return false; }
            public bool ShowLoginForm() { return false; }
            public void ShowTaskUploadForm(TaskUploadController controller) { }
            public bool ShowConfirmDialog(string confirmText) { Confirmed.Add(confirmText); return true; }
            public void ShowSynTaskForm(SynTaskBaseController controller) { }
        }

        [Fact]
        public void Task_ListedAndDeletedThroughTaskManageLocalController()
        {
            LedgerDTO ledger = ApplicationTests.SavedLedger("任务管理站");
            // The task gets two judged records, one General and one OK.
            TaskData task = ApplicationTests.StoredTask(ledger, DefectType.General, DefectType.OK);
            var view = new TaskManageView { SearchText = ledger.Name };
            // This controller is made by the static BindView, which takes the view and returns the
            // bound controller.
            TaskManageLocalController controller = TaskManageLocalController.BindView(view);

            controller.LoadData();
            TaskVO listed = view.Tasks.Single();
            // Comparing string arrays means the ID, both names and the creation time as text must
            // all match; CreateDate is expected in yyyy-MM-dd HH:mm:ss form.
            Assert.Equal(new[] { task.ID, task.Name, ledger.Name, "2024-05-06 00:00:00" }, new[] { listed.ID, listed.Name, listed.LedgerName, listed.CreateDate });
            // The ledger has three points, two of them are recorded in the task, and there is one
            // defect: the General record counts as a defect and the OK record does not.
            Assert.Equal(new[] { 3, 2, 1 }, new[] { listed.InspectPointCount, listed.ComplatedCount, listed.DefectCount });

            // DeleteSelectedTask uses the selected row, unlike the ledger and daily deletes, which
            // take checked lists.
            view.SelectedTaskItem = listed;
            controller.DeleteSelectedTask();

            // Exactly one confirmation is shown and accepted. After it, the refreshed list is
            // empty and the stored task is gone.
            Assert.Single(view.Confirmed);
            Assert.Empty(view.Tasks);
            Assert.False(new QueryLocalTaskService().GetTask(new TaskID(task.ID)).IsSuccess);
        }

        /// <summary>
        /// One object serves as the view for both the task detail controller and the record
        /// controller it creates. Both write into the same Messages list, and the test reads the
        /// last entry to see which step ran.
        /// </summary>
        class TaskDetailView : ITaskDetailViewModel, IDataItemDetaillViewModel
        {
            public List<LedgerTestPointVO> Points;
            public List<string> Messages = new List<string>();
            public bool FunctionBarVisible { set { } }
            public string TaskName { set { } }
            public bool ReadOnly { set { } }
            public LedgerTreeVO LedgerTreeData { set { } }
            public TreeNodeTag SelectedTreeNodeTag { get; set; }
            public string SearchText { get; set; } = "";
            public List<LedgerTestPointVO> TestPointList { set { Points = value; } }
            public bool OKButtonEnable { set { } }
            public string OKButtonText { set { } }
            public bool CancelButtonEnable { set { } }
            public LedgerTestPointVO SelectedTestPoint { get; set; }
            public void ShowMessage(string message) { Messages.Add(message); }
            public bool AskYesORNo(string message) { return true; }
            public void OnSucceed(string message) { Messages.Add(message); }
            public void CloseForm() { Messages.Add("closed"); }
            public TaskDataItemVO TaskDataItem { get; set; }
            public bool DetailDiagnosisVisble { set { } }
            public IRMode IRFileMode { set { } }
            public TemplateStatus TemplateState { set { } }
            public void OnSaveSuccessed() { Messages.Add("saved"); }
            public void OnSaveFailed(string message) { Messages.Add(message); }
            public EnumAsk AskOKCancel(string message) { return EnumAsk.Yes; }
            public string VerifyDataItem() { return null; }
            public void ShowInfoMessage(string message) { Messages.Add(message); }
        }

        [Fact]
        public void TaskRecord_JudgedByTheUserAndSaved_ThroughTheTaskDetailControllers()
        {
            LedgerDTO ledger = ApplicationTests.SavedLedger("任务记录站");
            TaskData task = ApplicationTests.StoredTask(ledger, DefectType.General, DefectType.OK);
            // With the site level selected, LoadPointList is expected to list one row per task
            // item, in the task's own order.
            var view = new TaskDetailView { SelectedTreeNodeTag = new TreeNodeTag { Type = TreeNodeType.Site } };
            var detail = new LocalTaskDetailController(task.ID);
            detail.BindView(view);
            detail.LoadData();
            detail.LoadPointList();
            Assert.Equal(task.TaskItemDataList.Select(i => i.ID), view.Points.Select(p => p.DataId));

            view.SelectedTestPoint = view.Points[0];
            // The record controller comes from the detail controller and works on the selected
            // point. It is bound to the same view, and its LoadData fills TaskDataItem.
            DataItemDetailController record = detail.CreateDataItemDetailController();
            record.BindView(view);
            record.LoadData();
            // Saving with nothing changed ends with the view being closed rather than with a save
            // message.
            record.Save();
            Assert.Equal("closed", view.Messages.Last());
            TaskDataItemTargetVO target = view.TaskDataItem.TargetDatas.Single();
            // The system's judgement is the General grade stored with the first record. The user
            // overrides it with the Emergency grade and a text.
            Assert.Equal(DefectType.General, target.SystemDefectType);
            target.UserDefectType = DefectType.Emergency;
            target.UserDefectText = "接头过热";
            // This Save reports success through OnSaveSuccessed. The two controllers are then
            // unbound in the reverse order of binding.
            record.Save();
            record.UnBindView();
            detail.UnBindView();

            Assert.Equal("saved", view.Messages.Last());
            // The item is read back through the query service by the DataId of the edited row,
            // which shows the user's grade and text were stored, not only shown.
            TaskItemDTO saved = new QueryLocalTaskService().GetTask(new TaskID(task.ID)).Data.TaskItemList.Single(i => i.ID == view.Points[0].DataId);
            Assert.Equal(DefectType.Emergency, saved.TargetList.Single().UserDefectType);
            Assert.Equal("接头过热", saved.TargetList.Single().UserDefectText);
        }

        /// <summary>
        /// Stands in for the daily records list. Questions and information both go to Messages,
        /// questions always answer yes, and login prompts decline.
        /// </summary>
        class DailyManageView : IDailyManageViewModel
        {
            public List<DailyLedgerVO> Ledgers;
            public List<string> Messages = new List<string>();
            public string SearchContext { get; set; }
            public List<DailyLedgerVO> DailyLedgerList { set { Ledgers = value; } }
            public DailyLedgerVO SelectDaily { get; set; }
            public List<DailyLedgerVO> SelectDailyLedgerList { get; set; }
            public bool AskYesORNo(string message) { Messages.Add(message); return true; }
            public void ShowInformation(string message) { Messages.Add(message); }
            public bool ShowUnLoginNotify() { return false; }
            public bool ShowLoginForm() { return false; }
            public void ShowUploadForm(DailyUploadController controller) { }
            public void ShowSynDailyForm(UploadDailyController controller) { }
        }

        [Fact]
        public void Daily_LedgersListedWithTheirDefectCounts_ThenTheirRecordsDeletedThroughDailyManageLocalController()
        {
            LedgerDTO ledger = ApplicationTests.SavedLedger("日常管理站");
            // Two daily records on different days, one Critical and one OK; each must save through
            // SaveLedgerDailyService.
            foreach (var record in new[] { ApplicationTests.DailyRecord(ledger, 0, DefectType.Critical, new DateTime(2024, 3, 4, 10, 0, 0)), ApplicationTests.DailyRecord(ledger, 2, DefectType.OK, new DateTime(2024, 3, 5, 10, 0, 0)) })
            {
                Assert.True(new SaveLedgerDailyService().UpdateItemData(ledger, record).IsSuccess);
            }
            var view = new DailyManageView { SearchContext = ledger.Name };
            var controller = new DailyManageLocalController();
            controller.BindView(view);

            controller.LoadData();
            controller.Search();
            DailyLedgerVO listed = view.Ledgers.Single();
            // One critical defect, one normal record, no general defect, and three inspection
            // points on the ledger.
            Assert.Equal(new[] { 1, 1, 0, 3 }, new[] { listed.CriticalDefectCount, listed.NormalCount, listed.GeneralDefectCount, listed.InspectPointCount });

            // Delete acts on the selected ledger list and asks once. Answered yes, it removes the
            // ledger's daily data, so the daily view's total count drops to zero.
            view.SelectDailyLedgerList = new List<DailyLedgerVO> { listed };
            controller.Delete();
            Assert.Equal(LanguageUtil.GetLanguageStr("ResAskDeleteLedgerDailyData"), view.Messages.Single());
            Assert.Equal(0, new QueryLocalLedgerDailyService().GetLedgerDailyView(new LedgerID(ledger.ID)).TotalCount);
            // Deleting by ID when nothing is left doesn't ask again; it shows ResNotDailyData with
            // the ledger name in {0}.
            controller.Delete(ledger.ID);
            Assert.Equal(LanguageUtil.GetLanguageStr("ResNotDailyData").Replace("{0}", ledger.Name), view.Messages.Last());
        }
    
        /// <summary>
        /// Stands in for both the app list and the add-app form. The key and secret the add
        /// controller pushes are kept in Key and Secret, and closed tracks whether the add form
        /// asked to close.
        /// </summary>
        class AppView : IAppManageViewModel, IAppAddViewModel
        {
            public List<AppSecretVO> Apps;
            public List<string> Messages = new List<string>();
            public string Key, Secret;
            bool closed;
            public bool AutoOpenAddDialog { set { } }
            public List<AppSecretVO> AppSecretVOs { set { Apps = value; } }
            public AppSecretVO SelectItem { get; set; }
            public bool ShowConfirmDialog(string confirmText) { return true; }
            public void ShowErrorMessage(string message) { Messages.Add(message); }
            public void ShowNotifyMessage(string message) { Messages.Add(message); }
            public string AppKey { set { Key = value; } }
            public string AppSecret { set { Secret = value; } }
            public string AppName { get; set; }
            public void ShowInformation(string message) { Messages.Add(message); }
            public void ViewClose() { closed = true; }

            /// <summary>
            /// The add window: it shows a new key and secret; the user names the application and saves.
            /// </summary>
            public bool ShowAppAddForm()
            {
                var controller = new AppAddController();
                controller.BindView(this);
                controller.LoadData();
                // The flag is reset after LoadData and just before Save because the same view
                // object serves every add, so the return value means only that this Save closed
                // the form.
                closed = false;
                controller.Save();
                return closed;
            }
        }

        [Fact]
        public void ApiApp_AddedListedWithItsSecretAndDeleted_ThroughAppManageController()
        {
            // The first name holds a space and an exclamation mark; the add controller is expected
            // to refuse it with exactly one message.
            var view = new AppView { AppName = "第三方 系统!" };
            var controller = new AppManageController();
            controller.BindView(view);
            controller.LoadData();
            int before = view.Apps.Count;

            controller.Add();
            Assert.Equal(LanguageUtil.GetLanguageStr("ResCorrectAppName"), view.Messages.Single());
            // A valid name made unique by four hex digits of a new GUID, so the lookup by name
            // below finds only this app.
            view.AppName = "巡检平台" + Guid.NewGuid().ToString("N").Substring(0, 4);
            controller.Add();

            AppSecretVO added = view.Apps.Single(a => a.AppName == view.AppName);
            Assert.Equal(view.Key, added.AppKey);
            // AppCode is decrypted with PasswordUtil.Decryption, and the resulting text must
            // contain both the key and the secret shown in the add form.
            string json = PelriBex.XCloud.Infrastructure.Utils.PasswordUtil.Decryption(added.AppCode);
            Assert.Contains(view.Key, json);
            Assert.Contains(view.Secret, json);
            view.SelectItem = added;
            // Confirmation answers yes, so the app is removed and the list returns to its earlier
            // count.
            controller.Delete();
            Assert.Equal(before, view.Apps.Count);
        }

        /// <summary>
        /// Stands in for the IP segment list and its add form; NewBegin and NewEnd hold what the
        /// user types over the proposed segment.
        /// </summary>
        class IPSegmentView : IIPSegmentSettingViewModel, IIPSegmentSettingAddViewModel
        {
            public List<IPSegmentVO> Segments;
            public List<string> Messages = new List<string>();
            public string NewBegin, NewEnd;
            public List<IPSegmentVO> IPSegmentList { set { Segments = value; } }
            public IPSegmentVO SelectIPSegmentVO { get; set; }
            public bool AskYesORNo(string message) { return true; }
            public string BeginIP { get; set; }
            public string EndIP { get; set; }
            public string Title { set { } }
            public void ShowErrorMsg(string message) { Messages.Add(message); }
            public void SaveSuccess() { Messages.Add("saved"); }

            /// <summary>
            /// The IP segment window: it proposes a segment, the user types another and saves.
            /// </summary>
            public bool ShowSettingIPAddForm(IPSegmentSettingBaseController controller)
            {
                controller.BindView(this);
                controller.InitialIPsegment();
                BeginIP = NewBegin;
                EndIP = NewEnd;
                controller.Save();
                // The form counts as saved only when the last recorded message is "saved"; an
                // error text instead means the controller refused the segment.
                return Messages.Last() == "saved";
            }
        }

        [Fact]
        public void IPSegment_AddedListedAndDeletedThroughIPSegmentSettingController_TheSameSegmentRefused()
        {
            DeviceTests.Detect();
            // This machine only, written with a leading zero: DeviceTests' own 127.0.0.1 segment stays as it is.
            var view = new IPSegmentView { NewBegin = "127.0.0.01", NewEnd = "127.0.0.01" };
            var controller = new IPSegmentSettingController(view);
            // Load, not LoadData, fills this list. The count before adding is kept to check that
            // exactly one segment stays added.
            controller.Load();
            int before = view.Segments.Count;

            controller.Add();
            // The list shows a segment as the begin address, three spaces, two dashes, three
            // spaces and the end address, with the addresses as typed.
            IPSegmentVO added = view.Segments.Single(s => s.IPSegment == "127.0.0.01   --   127.0.0.01");
            // Adding the identical segment again is refused with ResSameIPExist.
            controller.Add();
            Assert.Equal(LanguageUtil.GetLanguageStr("ResSameIPExist"), view.Messages.Last());
            // A begin address above the end address is refused with ResStartLessEndIP. After both
            // refusals, only the first segment has been added.
            view.NewBegin = "127.0.0.09";
            controller.Add();
            Assert.Equal(LanguageUtil.GetLanguageStr("ResStartLessEndIP"), view.Messages.Last());
            Assert.Equal(before + 1, view.Segments.Count);

            view.SelectIPSegmentVO = added;
            // Deleting the selected segment, with the question answered yes, returns the list to
            // its earlier count.
            controller.Delete();
            Assert.Equal(before, view.Segments.Count);
        }
    
        /// <summary>
        /// Stands in for the service window and its port dialog. Every message is recorded, and
        /// ShowConfirmDialog records its text but always answers no.
        /// </summary>
        class ServiceView : IAPIServiceViewModel, IAPIServicePortViewModel
        {
            public List<ServiceUrlVO> Urls;
            public APIServiceConfigVO Config;
            public List<string> Messages = new List<string>();
            public List<ServiceUrlVO> ServiceUrlList { set { Urls = value; } }
            public bool AutoStart { get; set; }
            public APIServiceConfigVO ServiceConfig { set { Config = value; } }
            public bool ShowConfirmDialog(string confirmText) { Messages.Add(confirmText); return false; }
            public void ShowErrorMessage(string message) { Messages.Add(message); }
            public void ShowNotifyMessage(string message) { Messages.Add(message); }
            public void ShowAppManageForm() { }
            public string APIPort { get; set; }
            public string WebSitePort { get; set; }
            public void ShowMessage(string message) { Messages.Add(message); }
        }

        [Fact]
        public void WebServices_PortsChanged_StartedWithTheirUrlsListed_ThenStopped_ThroughTheServiceControllers()
        {
            var view = new ServiceView();
            var ports = new APIServicePortController(view);
            ports.Load();
            // A port with a letter in it is refused: Save returns false and shows only
            // ResPortNeedInteger.
            view.APIPort = "90a";
            Assert.False(ports.Save());
            Assert.Equal(LanguageUtil.GetLanguageStr("ResPortNeedInteger"), view.Messages.Single());
            // Two ports come from WebServiceTests.FreePort. Saving them succeeds and ends with
            // ResRestartService, and the list is then cleared so the start check sees only new
            // texts.
            view.APIPort = WebServiceTests.FreePort().ToString();
            view.WebSitePort = WebServiceTests.FreePort().ToString();
            Assert.True(ports.Save());
            Assert.Equal(LanguageUtil.GetLanguageStr("ResRestartService"), view.Messages.Last());
            view.Messages.Clear();

            var service = new APIServiceController();
            service.BindView(view);
            // Start runs against the same view. The try/finally makes Stop run even if an
            // assertion fails, so the service is not left running on those ports.
            service.Start();
            try
            {
                Assert.Empty(view.Messages);
                Assert.True(view.Config.IsRunning);
                Assert.Equal(new[] { "http://127.0.0.1:" + view.APIPort + "/api", "http://127.0.0.1:" + view.WebSitePort + "/" }, view.Urls.Select(u => u.Url));
                Assert.All(view.Urls, u => Assert.Equal(StartStatus.成功启动, u.StartStatus));
                using (var client = new System.Net.WebClient())
                {
                    // The site URL must answer with an HTML page; the check ignores the case of
                    // the tag.
                    Assert.Contains("<html", client.DownloadString(view.Urls[1].Url), StringComparison.OrdinalIgnoreCase);
                }
            }
            finally
            {
                service.Stop();
            }
            // Stop pushes a config that is no longer running and marks every URL as not started.
            Assert.False(view.Config.IsRunning);
            Assert.All(view.Urls, u => Assert.Equal(StartStatus.未启动, u.StartStatus));
        }
    }
}
