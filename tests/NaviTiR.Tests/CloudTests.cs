/*
 * Runs the program's cloud services against a CloudServer.Server that reads its data from a temp
 * folder. Join starts the test system and, once per process, writes users.json and starts the
 * server on the port of the configured cloud URL. LocalLogin then adds and logs in a fresh local
 * user, LoggedIn adds the cloud login, and SavedLedger stores a small ledger. Most tests call
 * these helpers in that order and round-trip ledgers, tasks or daily records: upload, list, delete
 * locally, download, then compare. The server and its TokenSeconds are static and shared by every
 * test, so the token tests shorten the lifetime and set it back to 7200 in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Event;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Login;
using NORVAVAN.PdmIR.Application.Login.Command;
using NORVAVAN.PdmIR.Application.OTA;
using NORVAVAN.PdmIR.Application.OTA.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Service;
using NORVAVAN.PdmIR.Application.User;
using NORVAVAN.PdmIR.Application.User.DTO;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Event;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using NORVAVAN.PdmIR.Domain.User.Entity;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Cloud;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Utils;
using Xunit;

namespace NaviTiR.Tests
{
    /// <summary>
    /// The cloud client (004) through 003's cloud services, against the cloud stand-in (stubs/CloudServer) on the port of
    /// App.config's ServerCloud, with the program's joining on a temp data folder (TestSystem).
    /// </summary>
    public class CloudTests
    {
        // A domain of the form the cloud login view checks (DomainUtil.CheckDomain); SettingViewTests log in with it too.
        internal const string Domain = "navitir.lanrorel.example";
        /// <summary>
        /// The one cloud user the server knows; Join stores the password in the form
        /// PasswordUtil.Encryption gives, and the login tests send these values.
        /// </summary>
        internal const string UserCode = "inspector";
        internal const string Password = "secret";

        /// <summary>
        /// A new folder per process, so the server never reads users or packages left by an earlier
        /// run.
        /// </summary>
        static readonly string ServerData = Path.Combine(Path.GetTempPath(), "navitir-cloud-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Null until the first Join starts it; later tests reuse the same running instance.
        /// </summary>
        static CloudServer.Server server;

        /// <summary>
        /// The program's joining, and the stand-in started once with one user of the domain.
        /// </summary>
        internal static void Join()
        {
            // Runs on every call, while the block below only runs once, because server stays set
            // afterwards.
            TestSystem.Start();
            if (server == null)
            {
                // users.json holds a single user of Domain; the display name written here is the
                // one the login test later reads as the cloud user's UserName.
                Directory.CreateDirectory(ServerData);
                // The cloud keeps the password as the program sends it (LoginService.LoginCloud: PasswordUtil.Encryption).
                File.WriteAllText(Path.Combine(ServerData, "users.json"), JsonConvert.SerializeObject(new[]
                {
                    new { domain = Domain, userCode = UserCode, password = PasswordUtil.Encryption(Password), name = "巡检员" }
                }));
                server = new CloudServer.Server(ServerData);
                // The port is taken from the client's own cloud URL, so the requests the services
                // send reach this server.
                server.Start(new Uri(CloudConfig.GetCloudServer()).Port);
            }
        }

        /// <summary>
        /// A new local user logged in (LoginService.Login), not yet on the cloud.
        /// </summary>
        internal static void LocalLogin()
        {
            Join();
            // A six-hex-digit random suffix gives every call a new user code, so repeated logins
            // in the shared database never clash.
            var user = new UserDTO { Code = "cloud" + Guid.NewGuid().ToString("N").Substring(0, 6), Name = "本地用户", Password = "Local123", Type = UserType.User };
            Assert.True(new AddUserService().Add(user).IsSuccess);
            // The plain password given to AddUserService is the one the local login is checked
            // against.
            Assert.True(LoginService.Instance().Login(new LoginCommand(user.Code, "Local123")).IsSuccess);
        }

        /// <summary>
        /// A local login followed by a cloud login with the right credentials; the result's message
        /// is passed to the assertion so a failure shows why.
        /// </summary>
        internal static void LoggedIn()
        {
            LocalLogin();
            AppServiceResult result = LoginService.Instance().LoginCloud(new LoginCloudCommand(Domain, UserCode, Password));
            Assert.True(result.IsSuccess, result.Message);
        }

        /// <summary>
        /// A local ledger of one region, one equipment and two points, saved.
        /// </summary>
        internal static Ledger SavedLedger(string name)
        {
            // The random suffix keeps ledger names apart across tests that share one database.
            var ledger = new Ledger { ID = Guid.NewGuid().ToString("N"), Name = name + Guid.NewGuid().ToString("N").Substring(0, 6), CreateDate = "2024-06-01 08:00:00", ModifiedDate = "2024-06-01 08:00:00" };
            ledger.LocationList.Add(new Location { ID = Guid.NewGuid().ToString("N"), Name = "1号间隔", LedgerID = ledger.ID });
            ledger.DeviceList.Add(new Device { ID = Guid.NewGuid().ToString("N"), Name = "主变", DeviceNo = "T1", LocationID = ledger.LocationList[0].ID });
            foreach (string phase in new[] { "A", "B" })
            {
                ledger.InspectionPointList.Add(new InspectionPoint { ID = Guid.NewGuid().ToString("N"), Part = "套管", Phase = phase, LocationID = ledger.LocationList[0].ID, DeviceID = ledger.DeviceList[0].ID });
            }
            Assert.True(ledger.Save().IsSuccess);
            // Returns the ledger as read back from the repository with ChacheEnable set to false,
            // rather than the object just built.
            return IoCHelper.GetInstance<ILedgerRepository>().GetLedger(new LedgerID(ledger.ID) { ChacheEnable = false });
        }

        /// <summary>
        /// The wrong password comes first and must leave the user offline. The right one must set
        /// IsCloudOnline, the cloud user name, the last-login domain, and a token equal to the one
        /// CloudConfig hands out. The cloud user stored for the local user must carry UserCode.
        /// </summary>
        [Fact]
        public void Login_RightPasswordKeepsTheToken_WrongPasswordRefused()
        {
            LocalLogin();
            AppServiceResult wrong = LoginService.Instance().LoginCloud(new LoginCloudCommand(Domain, UserCode, "wrong"));
            Assert.False(wrong.IsSuccess);
            Assert.False(LoginService.Instance().GetLoggedUser().IsCloudOnline);

            AppServiceResult right = LoginService.Instance().LoginCloud(new LoginCloudCommand(Domain, UserCode, Password));
            Assert.True(right.IsSuccess, right.Message);
            var logged = LoginService.Instance().GetLoggedUser();
            Assert.True(logged.IsCloudOnline);
            Assert.Equal("巡检员", logged.CloudUser.UserName);
            Assert.Equal(Domain, LoginService.Instance().GetLastLoginCloudUser().Domain);
            UserLogin userLogin = LoginStatusService.GetInstance().LoggedUser;
            Assert.False(string.IsNullOrEmpty(userLogin.CloudUser.TokenInfo.Token));
            Assert.Equal(userLogin.CloudUser.TokenInfo.Token, CloudConfig.GetApiToken());
            Assert.Equal(UserCode, IoCHelper.GetInstance<NORVAVAN.PdmIR.Domain.User.Repository.IUserRepository>().GetCloudUser(userLogin.LocalUser).UserCode);
        }

        [Fact]
        public void Ledger_Uploaded_Listed_AndDownloadedBackIntoTheLocalDatabase()
        {
            LoggedIn();
            var ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
            Ledger ledger = SavedLedger("云台账");
            // Point A gets a template (LedgerRepository.SavePointTemplate, as the template editor saves it).
            InspectionPoint point = ledger.InspectionPointList[0];
            // The file name carries the ledger ID, so tests running against the same Root write
            // different files.
            string picture = Path.Combine(TestSystem.Root, "template-" + ledger.ID + ".jpg");
            using (var bmp = new System.Drawing.Bitmap(64, 48))
            {
                // Seed 3 gives the same grey image on every run: each pixel has R=G=B set to one
                // value from 0 to 255.
                var random = new Random(3);
                for (int y = 0; y < 48; y++)
                {
                    for (int x = 0; x < 64; x++)
                    {
                        int v = random.Next(256);
                        bmp.SetPixel(x, y, System.Drawing.Color.FromArgb(v, v, v));
                    }
                }
                bmp.Save(picture, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            var target = new InspectionTarget { Id = "1", Name = "R1", X = 10, Y = 8, Width = 20, Height = 16, Emissivity = 0.95f };
            // The same JPEG serves as both the DC and the IR picture; the template gets one
            // target, R1, at (10, 8) with size 20x16.
            Assert.True(ledgerRepository.SavePointTemplate(ledger, point, new PointTemplateParams
            {
                DCFilePath = picture,
                IRFilePath = picture,
                IRSize = new System.Drawing.Size(64, 48),
                InspectionTargetList = new List<InspectionTarget> { target },
                TemplateState = TemplateState.Template
            }));
            ledger = ledgerRepository.GetLedger(new LedgerID(ledger.ID) { ChacheEnable = false });
            point = ledger.InspectionPointList.Single(p => p.ID == point.ID);
            Assert.True(point.IsTemplateValid);
            // These four files make up the point's template; their bytes are kept so the download
            // can be compared byte for byte.
            var templateFiles = new[] { point.DatFilePath, point.Template.IRPath, point.Template.DCPath, point.Template.ORBPath };
            var templateBytes = templateFiles.Select(File.ReadAllBytes).ToList();

            // UploadLedgerService, QueryCloudLedgerService
            AppServiceResult uploaded = new UploadLedgerService().Upload(new LedgerID(ledger.ID));
            Assert.True(uploaded.IsSuccess, uploaded.Message);
            AppServiceResult<List<LedgerInfoDTO>> list = new QueryCloudLedgerService().QueryLedgerInfoList();
            Assert.True(list.IsSuccess, list.Message);
            LedgerInfoDTO listed = list.Data.Single(l => l.ID == ledger.ID);
            Assert.Equal(ledger.Name, listed.Name);
            // The ledger has two points and only point A has a template, so the listing must
            // report 2 and 1.
            Assert.Equal(2, listed.InspectPointCount);
            Assert.Equal(1, listed.TemplateInspectPointCount);

            // DownloadLedgerService, into a database that no longer holds the ledger nor its template files
            Assert.True(ledgerRepository.Delete(ledger).IsSuccess);
            // The files are deleted so the later byte comparison can only pass if the download
            // writes them again.
            Array.ForEach(templateFiles, File.Delete);
            AppServiceResult downloaded = new DownloadLedgerService().Download(new LedgerID(ledger.ID));
            Assert.True(downloaded.IsSuccess, downloaded.Message);

            Ledger read = ledgerRepository.GetLedger(new LedgerID(ledger.ID) { ChacheEnable = false });
            Assert.Equal(ledger.Name, read.Name);
            Assert.Equal(ledger.LocationList.Select(l => l.Name), read.LocationList.Select(l => l.Name));
            Assert.Equal(ledger.DeviceList.Select(d => d.Name + d.DeviceNo), read.DeviceList.Select(d => d.Name + d.DeviceNo));
            Assert.Equal(ledger.InspectionPointList.Select(p => p.ID + p.Part + p.Phase), read.InspectionPointList.Select(p => p.ID + p.Part + p.Phase));
            InspectionPoint readPoint = read.GetInspectionPoint(new PointID(point.ID));
            // UpdateTicks and UpdateDate must survive the round trip unchanged.
            Assert.Equal(point.UpdateTicks, readPoint.UpdateTicks);
            Assert.Equal(point.UpdateDate, readPoint.UpdateDate); // the template's date, not the point's creation
            Assert.Equal(templateBytes, new[] { readPoint.DatFilePath, readPoint.Template.IRPath, readPoint.Template.DCPath, readPoint.Template.ORBPath }.Select(File.ReadAllBytes));
            Assert.Equal("R1", readPoint.Template.InspectionTargetList.Single().Name);
        }

        [Fact]
        public void Task_UploadedWithItsImages_Listed_AndDownloadedBackIntoTheLocalDatabase()
        {
            LoggedIn();
            Ledger ledger = SavedLedger("任务站");
            string taskID = Guid.NewGuid().ToString("N");
            // One item per point of the ledger, so two items in all.
            var task = new TaskData { ID = taskID, Name = "云任务", CreatedDate = new DateTime(2024, 6, 2, 9, 0, 0), LedgerID = ledger.ID, TaskItemDataList = new List<TaskItemData>() };
            foreach (InspectionPoint point in ledger.InspectionPointList)
            {
                string itemID = Guid.NewGuid().ToString("N");
                // The IR and DC names are relative; point A's target is General and point B's is
                // OK, so the cloud listing must count exactly one defect.
                task.TaskItemDataList.Add(new TaskItemData
                {
                    ID = itemID,
                    TaskID = taskID,
                    PointID = point.ID,
                    IRPath = point.Phase + "-IR.jpg",
                    DCPath = point.Phase + "-DC.jpg",
                    ShotDate = new DateTime(2024, 6, 2, 9, 30, 0),
                    ModifiedDate = new DateTime(2024, 6, 2, 9, 30, 0),
                    TargetList = new List<TargetData> { new TargetData { ID = "1", TaskItemID = itemID, Name = "R1", MaxTemperature = 60f, MinTemperature = 20f, SystemDefectType = point.Phase == "A" ? DefectType.General : DefectType.OK } },
                    AttachmentList = new List<AttachData>()
                });
            }
            var taskRepository = IoCHelper.GetInstance<ITaskRepository>();
            Assert.True(taskRepository.Save(task).IsSuccess);
            // The task is read back so that DataDirectory and the item paths are the ones the
            // repository gives; the image files are written there.
            TaskData local = taskRepository.GetTask(new TaskID(taskID));
            Directory.CreateDirectory(local.DataDirectory);
            local.TaskItemDataList.ForEach(item =>
            {
                // Each file holds its point ID, so after the download every item's images can be
                // told apart.
                File.WriteAllText(item.IRPath, "IR " + item.PointID);
                File.WriteAllText(item.DCPath, "DC " + item.PointID);
            });

            // UploadTaskService (the ledger first, then the task), QueryCloudTaskService
            AppServiceResult uploaded = new UploadTaskService().Upload(new TaskID(taskID));
            Assert.True(uploaded.IsSuccess, uploaded.Message);
            AppServiceResult<List<TaskInfoDTO>> list = new QueryCloudTaskService().QueryTask();
            Assert.True(list.IsSuccess, list.Message);
            TaskInfoDTO listed = list.Data.Single(t => t.ID == taskID);
            Assert.Equal("云任务", listed.Name);
            Assert.Equal(ledger.Name, listed.LedgerName);
            Assert.Equal(2, listed.InspectPointCount);
            Assert.Equal(1, listed.DefectCount);

            // DownloadTaskController: the ledger, then DownloadTaskService item by item, into a database without the task
            Action<TaskData> assertTaskBack = read =>
            {
                Assert.Equal("云任务", read.Name);
                foreach (TaskItemData item in task.TaskItemDataList)
                {
                    TaskItemData readItem = read.TaskItemDataList.Single(i => i.ID == item.ID);
                    Assert.Equal(item.PointID, readItem.PointID);
                    Assert.Equal(item.TargetList.Single().SystemDefectType, readItem.DefectResult);
                    Assert.Equal("IR " + item.PointID, File.ReadAllText(readItem.IRPath));
                    Assert.Equal("DC " + item.PointID, File.ReadAllText(readItem.DCPath));
                }
            };
            // The cached TaskData is removed before each read-back, so the check reads what the
            // download stored.
            var cache = IoCHelper.GetInstance<NORVAVAN.PdmIR.Domain.Cache.ICacheProvider>();
            Assert.True(taskRepository.Delete(local).IsSuccess);
            // The images are removed with the task, so they must come back from the cloud.
            Directory.Delete(local.DataDirectory, true);
            Assert.True(new DownloadLedgerService().Download(new LedgerID(ledger.ID)).IsSuccess);
            var listener = new TaskListener();
            // Wait blocks until the download task ends, so the listener's fields are final when
            // they are checked.
            new DownloadTaskService().Download(new TaskID(taskID), listener).Wait();
            Assert.Null(listener.Failed);
            // Two successes, one for each item.
            Assert.Equal(2, listener.Succeeded.Count);
            cache.Remove<TaskData>(new NORVAVAN.PdmIR.Domain.Cache.CacheDataKey(taskID));
            assertTaskBack(taskRepository.GetTask(new TaskID(taskID)));

            // DownloadTaskService.Download(taskID) after its backup of the local task (Microsoft.VisualBasic, which Mono lacks)
            Assert.True(taskRepository.Delete(taskRepository.GetTask(new TaskID(taskID))).IsSuccess);
            Directory.Delete(local.DataDirectory, true);
            Result downloaded = new NORVAVAN.PdmIR.Domain.Task.Service.DownloadTaskService().Download(IoCHelper.GetInstance<ICloudTaskRepository>().GetTask(new TaskID(taskID)).Data);
            Assert.True(downloaded.IsSuccess, downloaded.Message);
            cache.Remove<TaskData>(new NORVAVAN.PdmIR.Domain.Cache.CacheDataKey(taskID));
            assertTaskBack(taskRepository.GetTask(new TaskID(taskID)));
        }

        /// <summary>
        /// Records what a task sync reports (SynTaskBaseController shows it).
        /// </summary>
        class TaskListener : ISynTaskListener
        {
            /// <summary>
            /// Replaced by the success list when OnComplate is called.
            /// </summary>
            public List<InspectDataID> Succeeded = new List<InspectDataID>();
            /// <summary>
            /// Set by a failure of the whole sync or of a single item; null means no failure was
            /// reported.
            /// </summary>
            public string Failed;
            public void OnBegin(TaskID taskID) { }
            public void OnComplate(TaskID taskID, List<InspectDataID> successList, List<InspectDataID> failedList) { Succeeded = successList; }
            public void OnFailed(TaskID taskID, string message) { Failed = message; }
            public void OnTaskBegin(TaskID taskID, List<InspectDataID> taskItemIDList) { }
            public void OnTaskItemBegin(TaskID taskID, InspectDataID taskItemID) { }
            public void OnTaskItemSuccess(TaskID taskID, InspectDataID taskItemID) { }
            public void OnTaskItemFailed(TaskID taskID, InspectDataID taskItemID, string message) { Failed = message; }
            public void OnTaskProcess(TaskID taskID, int totalCount, int value) { }
            public void OnTaskComplate(TaskID taskID) { }
        }

        [Fact]
        public void Daily_Uploaded_ThenDownloadedBackWithItsTargetsAndImages()
        {
            LoggedIn();
            Ledger ledger = SavedLedger("日常站");
            InspectionPoint point = ledger.InspectionPointList[0];
            var ledgerDailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();
            // A single Critical target and UpdateTicks 1000, both checked after the round trip.
            var daily = new DailyInspectData
            {
                ID = Guid.NewGuid().ToString("N"),
                PointID = point.ID,
                IRPath = "daily-IR.jpg",
                DCPath = "daily-DC.jpg",
                Weather = "晴",
                ShotDateTime = new DateTime(2024, 6, 3, 10, 0, 0),
                UpdateTicks = 1000,
                TargetList = new List<TargetData> { new TargetData { ID = "1", Name = "R1", MaxTemperature = 75.5f, MinTemperature = 21f, SystemDefectType = DefectType.Critical } },
                AttachmentList = new List<AttachData>()
            };
            Assert.True(ledgerDailyRepository.Save(ledger, daily));
            // The saved record is read back to get the IR and DC paths the repository resolved;
            // only the record exists, so their folder is created first.
            DailyInspectData saved = ledgerDailyRepository.GetLedgerDailyData(ledger).PointDailyDataList.Single(p => p.PointID == point.ID).InspectDataList.Single();
            Directory.CreateDirectory(Path.GetDirectoryName(saved.IRPath));
            File.WriteAllText(saved.IRPath, "IR daily");
            File.WriteAllText(saved.DCPath, "DC daily");

            // UploadLedgerDailyService: the ledger, then its daily records
            AppServiceResult uploaded = new UploadLedgerDailyService().Upload(new LedgerID(ledger.ID));
            Assert.True(uploaded.IsSuccess, uploaded.Message);

            // DownloadLedgerDailyService, into a database that no longer holds the ledger nor its record
            Assert.True(ledgerDailyRepository.Delete(ledgerDailyRepository.GetLedgerDailyData(ledger)).IsSuccess);
            Assert.True(IoCHelper.GetInstance<ILedgerRepository>().Delete(ledger).IsSuccess);
            Directory.Delete(Path.GetDirectoryName(saved.IRPath), true);
            AppServiceResult downloaded = new DownloadLedgerDailyService().Download(new LedgerID(ledger.ID));
            Assert.True(downloaded.IsSuccess, downloaded.Message);

            Ledger read = IoCHelper.GetInstance<ILedgerRepository>().GetLedger(new LedgerID(ledger.ID) { ChacheEnable = false });
            DailyInspectData readDaily = ledgerDailyRepository.GetLedgerDailyData(read).PointDailyDataList.Single(p => p.PointID == point.ID).InspectDataList.Single();
            Assert.Equal(daily.ID, readDaily.ID);
            Assert.Equal(daily.ShotDateTime, readDaily.ShotDateTime);
            Assert.Equal(1000, readDaily.UpdateTicks);
            Assert.Equal(75.5f, readDaily.TargetList.Single().MaxTemperature);
            // DefectResult must come back as the target's Critical type.
            Assert.Equal(DefectType.Critical, readDaily.DefectResult);
            Assert.Equal("IR daily", File.ReadAllText(readDaily.IRPath));
            Assert.Equal("DC daily", File.ReadAllText(readDaily.DCPath));
        }

        /// <summary>
        /// Records what a daily sync reports (SynDailyBaseController shows it).
        /// </summary>
        class DailyListener : ISynDailyListener
        {
            public bool Completed;
            public string Failed;
            public void OnBegin(LedgerID ledgerID) { }
            public void OnComplate(LedgerID ledgerID, List<InspectDataID> successList, List<InspectDataID> failedList) { Completed = true; }
            public void OnFailed(LedgerID ledgerID, string message) { Failed = message; }
            public void OnDailyBegin(LedgerID ledgerID, List<InspectDataID> inspectDataIDList) { }
            public void OnInspectDataBegin(LedgerID ledgerID, InspectDataID inspectDataID) { }
            public void OnInspectDataSuccess(LedgerID ledgerID, InspectDataID inspectDataID) { }
            public void OnInspectDataFailed(LedgerID ledgerID, InspectDataID inspectDataID, string message) { }
            public void OnDailyProcess(LedgerID ledgerID, int totalCount, int value) { }
            public void OnDailyComplate(LedgerID ledgerID) { }
        }

        [Fact]
        public void Daily_SyncedAfterTheTokenExpired_ReportsTheFailure_NotACompletion()
        {
            Join();
            // Set before LoggedIn, so the token the login receives lasts two seconds; the
            // 2.5-second sleep then makes sure it has expired.
            server.TokenSeconds = 2;
            try
            {
                LoggedIn();
                Ledger ledger = SavedLedger("日常站");
                Assert.True(IoCHelper.GetInstance<ILedgerDailyRepository>().Save(ledger, new DailyInspectData
                {
                    ID = Guid.NewGuid().ToString("N"), PointID = ledger.InspectionPointList[0].ID, IRPath = "daily-IR.jpg", DCPath = "daily-DC.jpg",
                    ShotDateTime = new DateTime(2024, 6, 3, 10, 0, 0), UpdateTicks = 1000, TargetList = new List<TargetData>(), AttachmentList = new List<AttachData>()
                }));
                System.Threading.Thread.Sleep(2500);
                var listener = new DailyListener();
                // The listener must get OnFailed with the login error text, and OnComplate must
                // not be called.
                new UploadLedgerDailyService().Upload(new LedgerID(ledger.ID), listener);
                Assert.False(listener.Completed);
                Assert.Equal(LanguageUtil.GetLanguageStr("ResUserLoginError"), listener.Failed);
            }
            finally
            {
                // Set back to 7200 because later tests share the same server.
                server.TokenSeconds = 7200;
            }
        }

        [Fact]
        public void ExpiredToken_AnsweredAsTokenError_AndTheLoginEventTellsTheProgram()
        {
            Join();
            // The handler is kept in a variable so the very same delegate can be unsubscribed in
            // finally.
            var published = new List<LoginEvent>();
            Action<LoginEvent> handler = e => published.Add(e);
            server.TokenSeconds = 2;
            try
            {
                LoggedIn();
                System.Threading.Thread.Sleep(2500);
                // Subscribing after the login and the sleep means only events raised by the
                // following query are collected.
                EventBusExtension.Subscribe(EventBus.Current, handler);
                AppServiceResult<List<LedgerInfoDTO>> list = new QueryCloudLedgerService().QueryLedgerInfoList();
                Assert.False(list.IsSuccess);
                Assert.Equal(LanguageUtil.GetLanguageStr("ResUserLoginError"), list.Message);
                Assert.Contains(published, e => e.EventType == DomainLoginEventType.CLOUD_TOKEN_INVALID);
                // The cloud ledger repository sees the expired token as result code 501.
                Assert.Equal(501, IoCHelper.GetInstance<ICloudLedgerRepository>().QueryList().Code);
            }
            finally
            {
                EventBusExtension.Unsubscribe(EventBus.Current, handler);
                server.TokenSeconds = 7200;
            }
        }

        [Fact]
        public void UpdateCheck_ReportsTheNewerPackage_AndDownloadsIt_ButNoneWhenCurrent()
        {
            Join();
            // The cloud's packages for this BundleID (App.config), as the stand-in reads them.
            byte[] package = new byte[50000];
            new Random(5).NextBytes(package);
            Directory.CreateDirectory(Path.Combine(ServerData, "packages"));
            File.WriteAllBytes(Path.Combine(ServerData, "packages", "NaviTiR_2.1.0.exe"), package);
            File.WriteAllText(Path.Combine(ServerData, "packages.json"), "[{\"bundleID\":\"NaviTiR\",\"versionName\":\"2.1.0\",\"versionCode\":5,\"file\":\"NaviTiR_2.1.0.exe\",\"description\":\"fixes\"}]");

            // LauncherController / OTAController: OTAService
            var otaService = new OTAService();
            AppServiceResult<CheckUpdateResultDTO> check = otaService.CheckUpdate(new Version(1, 4, 0, 0));
            Assert.True(check.IsSuccess, check.Message);
            Assert.True(check.Data.IsNeedUpdate);
            Assert.Equal("2.1.0.5", check.Data.UpgradePackage.Version);
            Assert.Equal("fixes", check.Data.UpgradePackage.Log);
            AppServiceResult<string> downloaded = otaService.Download();
            Assert.True(downloaded.IsSuccess, downloaded.Message);
            Assert.Equal(package, File.ReadAllBytes(downloaded.Data));
            // The downloaded file is removed so it does not stay in the shared data.
            File.Delete(downloaded.Data);

            check = otaService.CheckUpdate(new Version(2, 1, 0, 5));
            Assert.True(check.IsSuccess, check.Message);
            Assert.False(check.Data.IsNeedUpdate);
        }
    }
}
