/*
 * Drives the device area through its controllers, using small view classes that record what the
 * controllers set and run wait-form actions inline. Camera lays out a card with a one-point
 * ledger, optionally adds records to it, serves it on a free port, and waits until detection lists
 * it as connected. OpenDevice then opens that camera's window through DeviceManagerController. The
 * tests push a local ledger and pull the camera's ledger, import a task and daily records, and
 * batch-import ledgers from two cameras. Every server a test starts is kept in servers and stopped
 * in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NaviTiR.Stubs.Device;
using Newtonsoft.Json.Linq;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.Service;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Types;
using Xunit;
using DeviceVO = PelriBex.Navitir.Controller.VO.Device.DeviceVO;
using DeviceStatus = NORVAVAN.PdmIR.Application.Device.ValObject.DeviceStatus;

namespace NaviTiR.Tests
{
    /// <summary>
    /// The device area's per-device window and batch import through their root controllers
    /// (DeviceManagerController.CreateDeviceController, DeviceImportLedgerController) with recording views,
    /// against stand-in cameras (stubs/Device) on 127.0.0.1, detected as DeviceTests detects them.
    /// </summary>
    [Collection("Device")]
    public class DeviceViewTests : IDisposable
    {
        /// <summary>
        /// Holds every camera a test starts, so Dispose can stop all of them, including both
        /// cameras of the batch import test.
        /// </summary>
        readonly List<DeviceServer> servers = new List<DeviceServer>();

        public DeviceViewTests()
        {
            TestSystem.Start();
            // Detection may already have been started by DeviceTests, and the shared flag keeps it
            // and the segment from being set up twice. When this class runs first, only the
            // detection service is started, not the whole system through SystemManager.
            if (!DeviceTests.detecting)
            {
                DeviceTests.detecting = true;
                DetectDeviceService.GetInstance().Start();
                Assert.True(new WiFiDetectorConfigService().Add(new IPSegmentDTO { ID = Guid.NewGuid().ToString("N"), StartIPAddress = "127.0.0.1", EndIPAddress = "127.0.0.1" }));
            }
        }

        public void Dispose()
        {
            servers.ForEach(s => s.Stop());
        }

        /// <summary>
        /// Starts a stand-in camera with one ledger on it and waits until it is listed as connected.
        /// </summary>
        DeviceCard Camera(out string serial, out string ledgerID, out string pointID, Action<DeviceCard, string, string> onCard = null)
        {
            // A unique serial per camera means neither the device list lookup nor the card folder
            // can match an earlier test's camera.
            serial = "SN-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DeviceCard card = new DeviceCard(Path.Combine(TestSystem.Root, "camera-" + serial));
            card.LayOut(serial);
            JObject ledger = JObject.Parse("{'name':'相机站','createDate':'2024-02-01 08:00:00','updateDate':'2024-02-01 08:00:00','locationList':[{'id':'R1','name':'3号间隔','deviceList':[{'id':'E1','name':'刀闸','inspectionPointList':[{'id':'','name':'A-触头'}]}]}]}");
            // The chained assignment puts one GUID into both the JSON and the out parameter. The
            // name gets the serial appended, so two cameras' ledgers differ in name as well as id.
            ledger["id"] = ledgerID = Guid.NewGuid().ToString("N");
            ledger["name"] = "相机站" + serial;
            // The ledger has a single point, so the pull checks later expect exactly one point
            // name.
            ledger.SelectToken("locationList[0].deviceList[0].inspectionPointList[0]")["id"] = pointID = Guid.NewGuid().ToString("N");
            card.SyncLedger(ledger);
            // onCard runs before the server starts, so daily shots and tasks added there are
            // already in the device database when it is first downloaded.
            onCard?.Invoke(card, ledgerID, pointID);
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            DeviceServer server = new DeviceServer(card, port, int.Parse(ConfigurationManager.AppSettings["DeviceDiscoveryPort"]));
            server.Start();
            servers.Add(server);
            // Out parameters cannot be used inside a lambda, so the serial is copied to a local
            // for the WaitFor search.
            string serialNumber = serial;
            // Fails if the camera is not listed as connected within WaitFor's roughly 30 seconds.
            Assert.NotNull(DeviceTests.WaitFor(() => DetectDeviceService.GetInstance().QueryDeviceList().Find(d => d.SerialNumber == serialNumber),
                d => d != null && d.DeviceStatus == DeviceStatus.Connected));
            return card;
        }

        /// <summary>
        /// SelectDevice answers with the serial under test, and OpenDevice checks that the window
        /// loaded that serial. The list update members ignore their input, and AskMessage agrees to
        /// any question.
        /// </summary>
        class ManagerView : IDeviceManagerViewModel
        {
            public string SerialNumber;
            public List<DeviceManagerVO> DeviceManagerList { set { } }
            public DeviceManagerVO SelectDevice => new DeviceManagerVO { SerialNumber = SerialNumber };
            public void ShowMessage(string message) { }
            public bool AskMessage(string message) { return true; }
            public void ShowErrorMessage(string message) { }
            public void ShowDeviceFormMessage(string message) { }
            public void Close(DeviceFormVO deviceForm) { }
            public void AddNewDevice(List<DeviceManagerVO> deviceList) { }
            public void RemoveDisConnectDevice(List<DeviceManagerVO> deviceList) { }
            public void DeviceConnectStatusChanged(List<DeviceManagerVO> deviceList) { }
            public void DeviceConnectTypeChanged(List<DeviceManagerVO> deviceList) { }
        }

        /// <summary>
        /// Keeps the DeviceVO the controller sets and runs ShowWaitForm's action immediately, so
        /// the device has loaded by the time OpenDevice asserts.
        /// </summary>
        class DeviceView : IDeviceViewModel
        {
            public DeviceVO Device;
            public void ShowWaitForm(Action action) { action(); }
            public void CloseForm(string serialNumber) { }
            public DeviceVO DeviceVO { set { Device = value; } }
            public bool BtnRefreshEnabled { set { } }
        }

        /// <summary>
        /// Opens the camera's window as the device list's action does.
        /// </summary>
        static DeviceController OpenDevice(string serial)
        {
            ManagerView managerView = new ManagerView { SerialNumber = serial };
            DeviceManagerController manager = new DeviceManagerController();
            manager.BindView(managerView);
            // The window's controller comes from the manager bound to the view above, so it opens
            // for whatever SelectDevice returns.
            DeviceController device = manager.CreateDeviceController();
            DeviceView view = new DeviceView();
            device.BindView(view);
            // LoadData fills view.Device through the DeviceVO setter, and the assert below proves
            // the window belongs to the selected camera.
            device.LoadData();
            Assert.Equal(managerView.SerialNumber, view.Device.SerialNumber);
            return device;
        }

        /// <summary>
        /// Records the ledger list and the messages the ledger page reports. It also captures the
        /// upload controller that ShowSynLedgerForm receives, so the test can drive it.
        /// ShowSynNotifyDialog answers No, and the search text is empty.
        /// </summary>
        class LedgerView : ILedgerImportViewModel
        {
            public List<DeviceLedgerVO> Ledgers;
            public List<string> Messages = new List<string>();
            public LedgerUploadController Upload;
            public List<DeviceLedgerVO> DeviceLedgerList { set { Ledgers = value; } }
            public List<DeviceLedgerVO> ListLedgerExportChecked { get; set; }
            public DeviceLedgerVO SelectDeviceLedgerVO { get; set; }
            public string SearchText { get; set; } = "";
            public void ShowInformation(string message) { Messages.Add(message); }
            public void ShowDownSuccessMessage(string message) { Messages.Add(message); }
            public void ShowSynLedgerForm(LedgerUploadController controller) { Upload = controller; }
            public void OpenImportLedgerToDeviceForm(ImportLedgerToDeviceController controller) { }
            public EnumAsk ShowSynNotifyDialog() { return EnumAsk.No; }
            public void ShowWaitForm(Action action, string title) { action(); }
            public void OpenSynDeviceLedgerForm(SynDeviceLedgerBaseController controller) { }
        }

        /// <summary>
        /// Any warning throws, so a refused upload fails the test with the warning's text.
        /// RefreshSynStatus keeps the ids reported as succeeded, and the progress callbacks are
        /// ignored.
        /// </summary>
        class UploadView : ILedgerUploadViewModel
        {
            public List<LedgerSiteUploadVO> Ledgers;
            public List<string> Succeeded = new List<string>();
            public List<LedgerSiteUploadVO> LedgerSiteUploads { set { Ledgers = value; } }
            public List<LedgerSiteUploadVO> LedgerSiteUploadChecked { get; set; }
            public void ShowWarningMessage(string message) { throw new Exception(message); }
            public string SearchText => "";
            public string MenuTitle { set { } }
            public void ShowWaitForm(Action action, string title) { action(); }
            public void RefreshSynStatus(List<string> sucessedIdList, List<string> failedIdList) { Succeeded = sucessedIdList; }
            public void Begin(LedgerID ledgerID, DeviceID deviceID) { }
            public void TemplateBegin(LedgerID ledgerID, List<PointID> pointIDList, DeviceID deviceID) { }
            public void Failed(LedgerID ledgerID, string message, DeviceID deviceID) { }
            public void Complate(LedgerID ledgerID, DeviceID deviceID, List<PointID> successList, List<PointID> failedList) { }
            public void Process(LedgerID ledgerID, int value, int totalValue, DeviceID deviceID) { }
            public void SynComplateAll() { }
        }

        [Fact]
        public void DeviceLedgerPage_PushesALocalLedger_AndPullsTheCamerasLedger()
        {
            string serial, cameraLedgerID, pointID;
            // Only the serial and the camera ledger's id are used in this test.
            Camera(out serial, out cameraLedgerID, out pointID);
            LedgerDTO local = new LedgerDTO { ID = Guid.NewGuid().ToString("N"), Name = "推送站" + Guid.NewGuid().ToString("N").Substring(0, 6), CreateDate = "2024-01-01 08:00:00", ModifiedDate = "2024-01-01 08:00:00" };
            local.LocationList.Add(new LocationDTO { ID = Guid.NewGuid().ToString("N"), Name = "1号间隔", LedgerID = local.ID });
            local.DeviceList.Add(new NORVAVAN.PdmIR.Application.Ledger.DTO.DeviceDTO { ID = Guid.NewGuid().ToString("N"), Name = "主变", DeviceNo = "T1", LocationID = local.LocationList[0].ID });
            local.InspectionPointList.Add(new InspectionPointDTO { ID = Guid.NewGuid().ToString("N"), Phase = "A", Part = "套管", DeviceID = local.DeviceList[0].ID, LocationID = local.LocationList[0].ID });
            Assert.True(new SaveLocalLedgerService().Save(local).IsSuccess);

            DeviceLedgerController ledgers = OpenDevice(serial).CreateDeviceLedgerController();
            LedgerView view = new LedgerView();
            ledgers.BindView(view);
            ledgers.LoadData();
            // The camera's ledger has to be listed on the device's ledger page before anything is
            // pushed or pulled.
            Assert.Contains(view.Ledgers, l => l.ID == cameraLedgerID);

            // Upload stays null unless this call hands its controller to ShowSynLedgerForm, so the
            // lines below depend on that happening.
            ledgers.OpenSysLedger();
            UploadView upload = new UploadView();
            view.Upload.BindView(upload);
            view.Upload.LoadData();
            // Only the new local ledger is checked, so the upload sends just that one.
            // Assert.Single fails if it is missing from the list.
            upload.LedgerSiteUploadChecked = upload.Ledgers.FindAll(l => l.ID == local.ID);
            Assert.Single(upload.LedgerSiteUploadChecked);
            view.Upload.UploadToDevice();
            // RefreshSynStatus has to report exactly this ledger as succeeded.
            Assert.Equal(new[] { local.ID }, upload.Succeeded);
            ledgers.LoadData();
            // The device list can lag behind the upload, so every poll reloads the page until the
            // pushed ledger is listed.
            Assert.Contains(DeviceTests.WaitFor(() => { ledgers.LoadData(); return view.Ledgers; }, l => l.Exists(a => a.ID == local.ID)), l => l.ID == local.ID);

            // Checking the camera's ledger and calling SynData pulls it into the local database.
            // Messages can only be filled through ShowInformation or ShowDownSuccessMessage.
            view.ListLedgerExportChecked = view.Ledgers.FindAll(l => l.ID == cameraLedgerID);
            ledgers.SynData();
            Assert.NotEmpty(view.Messages);
            LedgerDTO pulled = new QueryLocalLedgerService().GetLedger(new LedgerID(cameraLedgerID)).Data;
            // The single point name comes from the camera's JSON, proving the pulled ledger's
            // structure arrived.
            Assert.Equal(new[] { "A-触头" }, pulled.InspectionPointList.Select(p => p.GetPointName()));
            ledgers.Relase();
        }

        /// <summary>
        /// Keeps the task list and messages, and answers yes to AskYesORNo. SelectTaskImportModelVO
        /// is null, so only the checked list marks what to import.
        /// </summary>
        class TaskView : ITaskImportViewModel
        {
            public List<TaskImportModelVO> Tasks;
            public List<string> Messages = new List<string>();
            public TaskImportModelVO SelectTaskImportModelVO => null;
            public List<TaskImportModelVO> ListTaskExport { set { Tasks = value; } }
            public List<TaskImportModelVO> ListTaskExportChecked { get; set; }
            public void RefreshDownStatus(TaskImportModelVO ledgerImport) { }
            public string Search => "";
            public void ShowMessage(string message) { Messages.Add(message); }
            public bool AskYesORNo(string message) { return true; }
            public void ShowMessageDialog(string message) { Messages.Add(message); }
            public void ShowTaskDetailForm(DeviceTaskDetailController controller) { }
            public void ShowWaitForm(Action action, string title) { action(); }
            public void ShowSynTaskForm(PelriBex.Navitir.Controller.Task.SynDeviceTaskBaseController controller) { }
        }

        /// <summary>
        /// Keeps the daily rows and messages for the daily page. SelectDeviceLedgerDaily is null,
        /// and the search text is empty.
        /// </summary>
        class DailyView : IDailyImportViewModel
        {
            public List<DeviceLedgerDailyVO> Dailys;
            public List<string> Messages = new List<string>();
            public List<DeviceLedgerDailyVO> LedgerDailys { set { Dailys = value; } }
            public List<DeviceLedgerDailyVO> ListLedgerExportChecked { get; set; }
            public DeviceLedgerDailyVO SelectDeviceLedgerDaily => null;
            public string SearchText => "";
            public void ShowDownSuccessMessage(string message) { Messages.Add(message); }
            public void ShowWaitForm(Action action, string title) { action(); }
            public void OpenSynDailyForm(SynDeviceDailyBaseController controller) { }
        }

        [Fact]
        public void DeviceTaskAndDailyPages_ImportTheCamerasTaskAndDailyRecords()
        {
            // taskID starts as null because the lambda assigns it, and the compiler cannot prove
            // the lambda ran before taskID is read.
            string serial, ledgerID, pointID, taskID = null;
            // The card gets one critical daily shot for the point, plus a task with one shot of
            // the same point, before the server starts.
            Camera(out serial, out ledgerID, out pointID, (card, ledger, point) =>
            {
                string ir = DeviceTests.Jpeg("P1-IR.jpg");
                string dc = DeviceTests.Jpeg("P1-IMG.jpg");
                card.AddDailyShot(ledger, point, ir, dc, new DateTime(2024, 3, 5, 9, 30, 0), 86.5f, 21f, (int)DefectType.Critical);
                taskID = card.AddTask(ledger, "设备任务", new DateTime(2024, 3, 6, 9, 0, 0));
                card.AddTaskShot(taskID, point, ir, dc, new DateTime(2024, 3, 6, 9, 10, 0));
            });
            DeviceController device = OpenDevice(serial);

            DeviceTaskController tasks = device.CreateDeviceTaskController();
            TaskView taskView = new TaskView();
            tasks.BindView(taskView);
            tasks.LoadData();
            // The task is picked by the id AddTask returned, and Assert.Single fails if the page
            // did not list it.
            taskView.ListTaskExportChecked = taskView.Tasks.FindAll(t => t.Id == taskID);
            Assert.Single(taskView.ListTaskExportChecked);
            tasks.SynToLocal();
            // Exactly one message is expected for the one imported task.
            Assert.Single(taskView.Messages);
            Assert.Equal("设备任务", new QueryLocalTaskService().GetTask(new TaskID(taskID)).Data.Name);
            tasks.Relase();

            DeviceDailyController dailys = device.CreateDeviceDailyController();
            DailyView dailyView = new DailyView();
            dailys.BindView(dailyView);
            dailys.LoadData();
            // Daily rows are matched by the ledger's id in SiteUUID. The one critical shot gives
            // CriticalDefectCount 1.
            dailyView.ListLedgerExportChecked = dailyView.Dailys.FindAll(d => d.SiteUUID == ledgerID);
            Assert.Equal(1, Assert.Single(dailyView.ListLedgerExportChecked).CriticalDefectCount);
            dailys.SynToLocal();
            Assert.Single(dailyView.Messages);
            var local = new QueryLocalLedgerDailyService().GetLedgerDailyView(new LedgerID(ledgerID));
            // One imported record for the point shows the daily data reached the local database.
            Assert.Equal(1, local.PointDailyViewList.Single(p => p.PointID == pointID).TotalCount);
            dailys.Relase();
        }

        /// <summary>
        /// Serves both the import page and the result form. ShowDeviceImportResultForm binds the
        /// result controller to this same object and loads it at once, so the results land in
        /// Results.
        /// </summary>
        class ImportView : IDeviceImportLedgerViewModel, IDeviceImportResultViewModel
        {
            public List<DeviceImportLedgerVO> Ledgers;
            public List<DeviceImportResultVO> Results;
            public List<DeviceImportLedgerVO> LedgerImports { set { Ledgers = value; } }
            public List<DeviceImportLedgerVO> LedgerImportsChecked { get; set; }
            public DeviceImportLedgerVO SelectLedgerVO => null;
            public string SearchText => "";
            public void ShowAddLedgerForm(LedgerDetailBaseController controller) { }
            public void ShowDeviceImportResultForm(DeviceImportResultController controller)
            {
                controller.BindView(this);
                controller.LoadData();
            }
            public void ShowWaitForm(Action action, string title) { action(); }
            public void ShowSynDeviceLedgerForm(SynDeviceLedgerBaseController controller) { }
            public List<DeviceImportResultVO> DeviceImportResults { set { Results = value; } }
            public string Title { set { } }
            public string ColName { set { } }
        }

        [Fact]
        public void BatchLedgerImport_FromTwoCameras_ShowsOneResultPerLedger()
        {
            string serial, first, second, pointID;
            // Two cameras with one ledger each. serial and pointID are overwritten, and only the
            // two ledger ids are kept.
            Camera(out serial, out first, out pointID);
            Camera(out serial, out second, out pointID);
            ImportView view = new ImportView();
            // Unlike the other controllers here, this one takes its view in the constructor
            // instead of through BindView.
            DeviceImportLedgerController import = new DeviceImportLedgerController(view);
            import.LoadData();
            // Both new ledgers are checked from the list of every connected camera's ledgers.
            view.LedgerImportsChecked = view.Ledgers.FindAll(l => l.ID == first || l.ID == second);
            // The two checked ledgers have to come from two distinct device serials, so the import
            // really spans both cameras.
            Assert.Equal(2, view.LedgerImportsChecked.Select(l => l.DeviceSerinumber).Distinct().Count());

            import.SynDataToLocal();
            // One result row per imported ledger: two ledgers give two results, and each must
            // report success.
            Assert.Equal(2, view.Results.Count);
            Assert.All(view.Results, r => Assert.True(r.IsSuccess, r.ResultMessage));
            // The second camera's ledger has to be in the local database after the batch import.
            Assert.NotNull(new QueryLocalLedgerService().GetLedger(new LedgerID(second)).Data);
            import.Release();
        }
    }
}
