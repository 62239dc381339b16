using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using NORVAVAN.PdmIR.Application.DataBase;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Helper;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Main;
using PelriBex.Navitir.Controller.ViewModel.IR;
using PelriBex.Navitir.Controller.VO.Helper;
using PelriBex.Navitir.Controller.VO.IR;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.NaviTiR.Controller.Main;
using PelriBex.NaviTiR.Controller.OTA;
using PelriBex.NaviTiR.Controller.Setting;
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using PelriBex.NaviTiR.ViewModel.Setting;
using PelriBex.Navitir.IR.Native.File.FJPG;
using Xunit;

namespace NaviTiR.Tests
{
    /// <summary>
    /// The program's (014) own controllers, driven through recording views (no WPF type is touched).
    /// </summary>
    public class ProgramControllerTests
    {
        /// <summary>
        /// The launcher window as LauncherForm serves the controller: records what it is told.
        /// </summary>
        class RecordingLauncherView : ILauncherViewModel
        {
            /// <summary>
            /// Whichever of ShowErrorMsg, LoadSuccess or Close comes first sets Done. The test
            /// waits on it and does not take the return of Load to mean the view was already told.
            /// </summary>
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
            public string Error;
            public bool Loaded;
            public bool Closed;

            public string ProductVersion => "1.0.0.0";
            /// <summary>
            /// The view answers no to every question and to the update dialog, so the load never
            /// stops on a dialog.
            /// </summary>
            public bool AskMessage(string message) => false;
            public void ShowErrorMsg(string message) { Error = message; Done.Set(); }
            public void LoadSuccess() { Loaded = true; Done.Set(); }
            public void Close() { Closed = true; Done.Set(); }
            public bool ShowUpdateDialog() => false;
        }

        /// <summary>
        /// The launcher's load (LauncherForm's LoadCommand): the update check (nothing answers on OTACloud: logged, the start
        /// goes on), the database tested and brought to the current version, storage, preload, then LoadSuccess. The
        /// database is the one the tests' start created (TestSystem: the connection string is fixed once per process).
        /// </summary>
        [Fact]
        public void Launcher_Load_ChecksTheDatabaseAndStorage_ThenLoadSuccess()
        {
            TestSystem.Start();
            var view = new RecordingLauncherView();
            new LauncherController(view).Load();

            // One minute at most. False here means none of the three view calls came.
            Assert.True(view.Done.Wait(TimeSpan.FromMinutes(1)));
            Assert.Null(view.Error);
            Assert.False(view.Closed);
            Assert.True(view.Loaded);
            Assert.True(File.Exists(TestSystem.DbFile));
            // After the load no database update should still be pending.
            Assert.False(new QueryDabaBaseVersionService().CheckUpdate());
        }

        /// <summary>
        /// The add-point window as AddPointForm serves the controller.
        /// </summary>
        class RecordingAddPointView : IAddTestPointViewModel
        {
            /// <summary>
            /// This has a setter so the test can swap the values the controller reads between
            /// saves.
            /// </summary>
            public AddTestPointVO AddTestPoint { get; set; }
            public string Message;
            public void ShowMessage(string message) { Message = message; }
        }

        /// <summary>
        /// An equipment's points (DeviceAddBaseController.AddPoint hands its list to PointAddController): an own point
        /// is added once, a second of the same part and phase or a part with other signs is refused, a template adds
        /// its ports.
        /// </summary>
        [Fact]
        public void PointAdd_OwnPointOnce_RepeatAndBadPartRefused_TemplateAddsItsPorts()
        {
            // The controller adds into this list itself, so its count shows what each Save did.
            var points = new List<InspectionPointDTO>();
            var controller = new PointAddController(points, new DeviceDTO { ID = "device1", LocationID = "bay1" });
            var view = new RecordingAddPointView { AddTestPoint = new AddTestPointVO { PointTemplateType = EnumPortTemplateType.Own, Phase = "A", Part = "Joint" } };
            controller.BindView(view);

            Assert.True(controller.Save());
            var point = Assert.Single(points);
            Assert.Equal(new[] { "device1", "bay1", "Joint", "A" }, new[] { point.DeviceID, point.LocationID, point.Part, point.Phase });

            // A second save of the same part and phase is refused, and a message is shown.
            Assert.False(controller.Save());
            Assert.NotNull(view.Message);
            // A '#' in the part is refused as well. The list must still hold one point.
            view.AddTestPoint.Part = "Joint#2";
            // Message is cleared so the next assert sees this refusal's message and not the
            // earlier one.
            view.Message = null;
            Assert.False(controller.Save());
            Assert.NotNull(view.Message);
            Assert.Single(points);

            // A template needs no part or phase. Four goes from 1 point to 5, so it adds four
            // ports.
            view.AddTestPoint = new AddTestPointVO { PointTemplateType = EnumPortTemplateType.Four };
            Assert.True(controller.Save());
            Assert.Equal(5, points.Count);
        }

        /// <summary>
        /// The new-equipment window as AddDeviceForm serves the controller; its add-point window fills in one point.
        /// </summary>
        class RecordingAddDeviceView : IAddDeviceViewModel
        {
            /// <summary>
            /// Messages keep their order. The test reads them as [0], [1] and [2], so each refusal
            /// must add exactly one message, in this order.
            /// </summary>
            public List<string> Messages = new List<string>();
            public List<LedgerVO> Ports;
            public bool Succeeded;

            public string TitleName { get; set; }
            public string LocationName { get; set; }
            public string DeviceName { get; set; }
            public string SelectTestPointName { get; set; }
            public bool LocationEnabled { set { } }
            public List<string> LocationList { get; set; }
            public List<LedgerVO> PortDtoList { set { Ports = value; } }
            public void ShowMessage(string message) { Messages.Add(message); }
            public void Success() { Succeeded = true; }
            public void Close() { }
            /// <summary>
            /// Every yes/no and OK/cancel question is answered yes.
            /// </summary>
            public bool AskYesORNo(string message) => true;
            public EnumAsk AskOKCancel(string message) => EnumAsk.Yes;
            public bool ShowEditTemplateForm(PointTemplateLocalController controller) => false;
            public bool ShowEditTestPointForm(PointEditController controller) => false;

            /// <summary>
            /// This stands in for the add-point window. It binds one own point (phase B, part
            /// Clamp), saves it, and returns what Save returned.
            /// </summary>
            public bool ShowAddTestPointForm(TestPointAddBaseController controller)
            {
                controller.BindView(new RecordingAddPointView { AddTestPoint = new AddTestPointVO { PointTemplateType = EnumPortTemplateType.Own, Phase = "B", Part = "Clamp" } });
                return controller.Save();
            }
        }

        /// <summary>
        /// A new equipment in the Ledger entry's default ledger (held by the fresh database; DeviceMainController.AddDevice:
        /// the point count checked, DeviceAddBySiteController on DeviceAddBaseController, the ledger saved): refused with
        /// no point and with a bad name; a point added through the add-point window, then saved into the ledger in a new
        /// region; deleting with no point selected is refused, with one selected it goes.
        /// </summary>
        [Fact]
        public void DeviceAdd_NeedsAPointAndAGoodName_SavesIntoTheLedgerWithItsRegion()
        {
            TestSystem.Start();
            var ledgerID = new LedgerID(Guid.Empty.ToString("N"));
            // The point count check has to pass before an equipment is added, as AddDevice does.
            Assert.True(new CheckInspectPointCountService().Check(ledgerID).IsSuccess);
            var ledger = new QueryLocalLedgerService().GetLedger(ledgerID).Data;
            var controller = new DeviceAddBySiteController(ledger, new DeviceDTO { ID = "device1" });
            var view = new RecordingAddDeviceView();
            controller.BindView(view);
            controller.LoadData();
            view.LocationName = "Bay 1";
            view.DeviceName = "Breaker-1";

            // There is no point yet, so the first message is the one for missing points.
            Assert.False(controller.Check());
            Assert.Equal(LanguageUtil.GetLanguageStr("ResDeviceAtLeastOneInspectPoint"), view.Messages[0]);

            controller.AddPoint();
            Assert.Equal("Clamp", Assert.Single(view.Ports).Name);
            // A '/' in the name is refused. This is the second message.
            view.DeviceName = "Breaker/1";
            Assert.False(controller.Check());
            Assert.Equal(LanguageUtil.GetLanguageStr("ResDeviceInfo"), view.Messages[1]);

            view.DeviceName = "Breaker-1";
            Assert.True(controller.Check());
            // Save fills the in-memory ledger. The database is written only by
            // SaveLocalLedgerService at the Save call below, and the re-read after it confirms
            // that.
            controller.Save();
            Assert.True(view.Succeeded);
            // "Bay 1" is a new region. The equipment and its point both take its ID.
            var location = Assert.Single(ledger.LocationList);
            Assert.Equal("Bay 1", location.Name);
            var device = Assert.Single(ledger.DeviceList);
            Assert.Equal(location.ID, device.LocationID);
            Assert.Equal(location.ID, Assert.Single(ledger.InspectionPointList).LocationID);
            Assert.True(new SaveLocalLedgerService().Save(ledger).IsSuccess);
            Assert.Equal("Breaker-1", Assert.Single(new QueryLocalLedgerService().GetLedger(ledgerID).Data.DeviceList).Name);

            // No point is selected yet, so deleting is refused with the third message.
            controller.DeletePoint();
            Assert.Equal(LanguageUtil.GetLanguageStr("ResNeedSelectDeletePoint"), view.Messages[2]);
            // The point is selected by name, and the controller sets the port list again, now
            // empty.
            view.SelectTestPointName = "Clamp";
            controller.DeletePoint();
            Assert.Empty(view.Ports);
        }

        /// <summary>
        /// The setting page (SettingViewModel's commands): the temperature unit chosen is stored and read back by the
        /// next load.
        /// </summary>
        [Fact]
        public void Setting_ApplyTemperature_IsStored_AndLoadedBack()
        {
            TestSystem.Start();
            // The select index is the enum value cast to int, so the list order has to follow
            // SystemTemperatureUnit.
            var view = new SettingViewModel(null) { TemperatureUnitSelectIndex = (int)SystemTemperatureUnit.F };
            new SettingController(view).ApplyTemperature();

            // A fresh view model, so the unit read back comes from storage and not from the first
            // object.
            var next = new SettingViewModel(null);
            new SettingController(next).Load();
            Assert.Equal((int)SystemTemperatureUnit.F, next.TemperatureUnitSelectIndex);
            Assert.Equal(SystemTemperatureUnit.F, new SystemSettings().GetSystemTemperatureUnit());

            // The unit is set back to C so later tests in the same process see Celsius.
            view.TemperatureUnitSelectIndex = (int)SystemTemperatureUnit.C;
            new SettingController(view).ApplyTemperature();
        }

        /// <summary>
        /// The update window as OTAForm serves the controller.
        /// </summary>
        class RecordingOtaView : IOTAViewModel
        {
            public VersionVO Version;
            public string Message;
            public bool Closed;

            public string ProductVersion { get; set; }
            public void LoadVersionInfo(VersionVO versionDto) { Version = versionDto; }
            public void InstallPackage(string packageFullPath) { }
            public void CloseForm() { Closed = true; }
            public void ShowMessage(string message) { Message = message; }
        }

        /// <summary>
        /// The update check from the setting page (OTAController) against the update server stand-in on OTACloud: an
        /// older program is shown the new version (its download, OSSCloudApiImpl's, is OtaTests'); the current one is told and the window
        /// closes; with no server the check fails and the window closes.
        /// </summary>
        [Fact]
        public void Ota_NewVersionDownloaded_CurrentOneTold_NoServerFails()
        {
            string folder = Path.Combine(TestSystem.Root, "ota");
            Directory.CreateDirectory(Path.Combine(folder, "packages"));
            // A package of 70000 zero bytes. Its size comes back as "70000" below.
            File.WriteAllBytes(Path.Combine(folder, "packages", "NaviTiR_2.1.0.exe"), new byte[70000]);
            File.WriteAllText(Path.Combine(folder, "packages.json"),
                "[{\"bundleID\":\"NaviTiR\",\"versionName\":\"2.1.0\",\"versionCode\":5,\"file\":\"NaviTiR_2.1.0.exe\",\"description\":\"fixes\"}]");
            var server = new CloudServer.Server(folder);
            // The server listens on the port of the OTACloud setting, so the controller reaches
            // it.
            server.Start(new Uri(System.Configuration.ConfigurationManager.AppSettings["OTACloud"]).Port);
            Assert.Equal("1.4.0.0", typeof(OTAController).Assembly.GetName().Version.ToString());
            var older = new RecordingOtaView { ProductVersion = "2.0.0.1" };
            var current = new RecordingOtaView { ProductVersion = "2.1.0.5" };
            try
            {
                var controller = new OTAController();
                controller.BindView(older);
                controller.LoadData();
                Assert.Equal("2.1.0.5", older.Version.Version);
                Assert.Equal("fixes", older.Version.Log);
                Assert.Equal("70000", older.Version.Size);
                Assert.Null(older.Message);

                var currentController = new OTAController();
                currentController.BindView(current);
                currentController.LoadData();
                Assert.Null(current.Version);
                Assert.Equal(LanguageUtil.GetLanguageStr("ResHaveNewVersion"), current.Message);
                Assert.True(current.Closed);
            }
            finally
            {
                // Stopped in finally so a failed assert does not leave the port taken for later
                // tests.
                server.Stop();
            }

            // Nothing listens any more, so this check fails with ResCheckUpdateError and closes
            // the window.
            var offline = new RecordingOtaView { ProductVersion = "2.0.0.1" };
            var offlineController = new OTAController();
            offlineController.BindView(offline);
            offlineController.LoadData();
            Assert.Equal(LanguageUtil.GetLanguageStr("ResCheckUpdateError"), offline.Message);
            Assert.True(offline.Closed);
        }

        /// <summary>
        /// The batch template window (DeviceTemplateForm) as it serves DeviceTemplateBulkLocalController, with its IR control;
        /// its load dialog (DeviceTemplateImportController's) picks the point that has a template, and covering that point is declined.
        /// </summary>
        class RecordingBulkTemplateView : IDeviceDetailBulkViewModel, IIRViewControlViewModel
        {
            class LoadDialog : IDeviceTemplateLoadViewModel
            {
                public bool Succeeded;
                public List<PelriBex.Navitir.Controller.VO.Ledger.DeviceVO> DeviceVOs { get; set; }
                public bool ShowEditTemplateForm(PointTemplateController controller) => false;
                public void ShowMessage(string message) { }
                /// <summary>
                /// Declining here is the "covering that point is declined" of the summary.
                /// </summary>
                public bool AskYesORNo(string message) => false;
                public void Success() { Succeeded = true; }
            }

            public List<Marker> Markers = new List<Marker>();
            public string Message;
            public bool Saved;

            public string TitleContent { set { } }
            public bool ReadOnly { set { } }
            public bool IsOpened { get; set; }
            public LedgerTestPointVO TestPoint { get; set; }
            public List<PointTargetVO> TargetList { get; set; }
            public PointTargetVO SelectedPointTarget { get; set; }
            public IRMode IRFileMode { set { } }
            public bool IsBatch { get; set; }
            public bool HasCopy { set { } }
            public string ViewDevice { set { } }
            public bool LoadTemplate { set { } }
            public bool ShowPointTargetForm(TestPointTemplateTargetBaseController controller) => false;
            public void RefreshTargetGridSelect() { }
            public void SaveSuccessed() { Saved = true; }
            public void ShowMessage(string message) { Message = message; }
            public void ShowInfoMessage(string message) { Message = message; }
            public EnumAsk AskYesNoCancel(string message) => EnumAsk.No;
            public bool AskOKORCancel(string message) => false;
            public void CloseForm() { }
            public bool ShowAddDeviceForm(DeviceBaseController controller) => false;
            public void SetDialogResult(bool success) { }
            public void ShowDeviceListForm(DeviceTemplateListController controller) { }

            /// <summary>
            /// This stands in for the load dialog. Single requires that only the point that has a
            /// template is listed.
            /// </summary>
            public bool ShowSelectTemplateForm(DeviceTemplateImportController controller)
            {
                var dialog = new LoadDialog();
                controller.BindView(dialog);
                controller.LoadData();
                controller.LoadTemplate(Assert.Single(dialog.DeviceVOs).PointID);
                return dialog.Succeeded;
            }

            public void SetReadOnly(bool value) { }
            public void SetIRInfo(Image image) { }
            public void SetPalette(PaletteDataVO paletteData) { }
            public void SetSelectMarker(string name) { }
            /// <summary>
            /// The markers the controller sets are kept and handed back by GetMarkers.
            /// </summary>
            public void SetMarkers(List<Marker> markerList) { Markers = markerList; }
            public void SetPalleteVisible(bool isShow) { }
            public List<Marker> GetMarkers() => Markers;
            public void RefreshView() { }
            public void Clear() { Markers = new List<Marker>(); }
        }

        /// <summary>
        /// Batch create over two points of a ledger, one with a 64x48 template (DeviceMainController.BulkTemplate): the
        /// window opens Template/Batch_Modules.jpg (160x120); the loaded template's target is scaled to it, and Save stores
        /// the batch template on the other point. The load dialog opens the template's file on an adapter of its own.
        /// </summary>
        [Fact]
        public void BatchTemplate_LoadsAPointsTemplate_ScaledToTheBatchPicture_AndSavesItOnTheOtherPoint()
        {
            TestSystem.Start();
            var ledger = new LedgerDTO { ID = Guid.NewGuid().ToString("N"), Name = "Batch" + Guid.NewGuid().ToString("N").Substring(0, 6), CreateDate = "2024-01-01 08:00:00", ModifiedDate = "2024-01-01 08:00:00" };
            ledger.LocationList.Add(new LocationDTO { ID = Guid.NewGuid().ToString("N"), Name = "Bay 1", LedgerID = ledger.ID });
            ledger.DeviceList.Add(new DeviceDTO { ID = Guid.NewGuid().ToString("N"), Name = "Breaker", DeviceNo = "K1", LocationID = ledger.LocationList[0].ID });
            foreach (string phase in new[] { "A", "B" })
            {
                ledger.InspectionPointList.Add(new InspectionPointDTO { ID = Guid.NewGuid().ToString("N"), Phase = phase, Part = "Joint", DeviceID = ledger.DeviceList[0].ID, LocationID = ledger.LocationList[0].ID });
            }
            Assert.True(new SaveLocalLedgerService().Save(ledger).IsSuccess);
            // A unique name under Root, so repeated runs do not meet an old file.
            string picture = Path.Combine(TestSystem.Root, Guid.NewGuid() + ".jpg");
            var sdk = new LibFJPGSDK();
            // A 64x48 IR file whose frame is 64 * 48 = 3072 equal values.
            Assert.True(sdk.Open(picture, (int)PelriBex.Navitir.IR.Native.File.FJPG.FileMode.Create));
            sdk.SetWidth(64);
            sdk.SetHeight(48);
            sdk.SetTempFrame(Enumerable.Repeat(300f, 64 * 48).ToArray());
            sdk.Save();
            sdk.Close();
            // The target sits at (8, 6) with size 16x12 on the 64x48 picture.
            var target = new DetectionTargetDTO { Id = "1", Name = "Clamp", X = 8, Y = 6, Width = 16, Height = 12, DefectRuleList = new List<DiagnosisRuleDTO>() };
            // IRSize has to match the frame written above.
            var template = new SavePointTemplateRequest { DCFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template", "Batch_Modules_DC.jpg"), IRFilePath = picture, IRSize = new Size(64, 48), InspectionTargetList = new List<DetectionTargetDTO> { target }, TemplateState = TemplateState.Template };
            // The template is saved on point A only. Point B is left for the batch save.
            Assert.True(new SavePointTemplateService().Save(new QueryLocalLedgerService().GetLedger(new LedgerID(ledger.ID)).Data, new PointID(ledger.InspectionPointList[0].ID), template).IsSuccess);

            // The ledger is read again so the controller sees the stored template.
            ledger = new QueryLocalLedgerService().GetLedger(new LedgerID(ledger.ID)).Data;
            var controller = new DeviceTemplateBulkLocalController(ledger, ledger.InspectionPointList.ToList());
            var view = new RecordingBulkTemplateView();
            controller.BindView(view);
            controller.BindIRView(view);
            controller.LoadData();
            Assert.True(view.IsOpened);

            controller.ShowSelectTemplateForm();
            // Scaled to 160x120: 160 / 64 = 2.5 and 120 / 48 = 2.5, so (8, 6, 16, 12) becomes (20,
            // 15, 40, 30).
            Assert.Equal(new Rectangle(20, 15, 40, 30), Assert.Single(view.TargetList).AreaSize);
            Assert.Equal("Clamp", Assert.Single(view.Markers).Name);

            controller.Save();
            // The view's message is passed so a failure shows why the save was refused.
            Assert.True(view.Saved, view.Message);
            var points = new QueryLocalLedgerService().GetLedger(new LedgerID(ledger.ID)).Data.InspectionPointList;
            // Point A keeps its own template, and point B gets the batch one.
            Assert.Equal(TemplateState.Template, points.Single(p => p.Phase == "A").Template.State);
            PointTemplateDTO batch = points.Single(p => p.Phase == "B").Template;
            Assert.Equal(TemplateState.BatchTemplate, batch.State);
            var saved = Assert.Single(batch.DetectionTargetList);
            Assert.Equal(new[] { 20f, 15f, 40f, 30f }, new[] { saved.X, saved.Y, saved.Width, saved.Height });
        }
    }
}
