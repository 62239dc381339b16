using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Daily.Service;
using NORVAVAN.PdmIR.Domain.Event;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Service;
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
    /// The cloud client (004) through the domain services and repositories as 003's cloud services call them, against
    /// the cloud stand-in (stubs/CloudServer) on the port of App.config's ServerCloud, with the data layer on a temp DB.
    /// </summary>
    public class CloudTests
    {
        const string Domain = "navitir";
        const string UserCode = "inspector";
        const string Password = "secret";

        static readonly string ServerData = Path.Combine(Path.GetTempPath(), "navitir-cloud-" + Guid.NewGuid().ToString("N"));
        static CloudServer.Server server;

        /// <summary>
        /// The data layer as DataLayerTests joins it, the cloud APIs as 009's DIManager registers them, and the stand-in
        /// started once with one user of the domain.
        /// </summary>
        static void Join()
        {
            DataLayerTests.Join();
            PelriBex.Navitir.Cloud.DIManager.RegisterApiImpl();
            if (server == null)
            {
                Directory.CreateDirectory(ServerData);
                // The cloud keeps the password as the program sends it (LoginService: PasswordUtil.Encryption).
                File.WriteAllText(Path.Combine(ServerData, "users.json"), JsonConvert.SerializeObject(new[]
                {
                    new { domain = Domain, userCode = UserCode, password = PasswordUtil.Encryption(Password), name = "巡检员" }
                }));
                server = new CloudServer.Server(ServerData);
                server.Start(new Uri(CloudConfig.GetCloudServer()).Port);
            }
        }

        /// <summary>
        /// LoginService.LoginCloud: the logged local user logs in to the cloud with the encrypted password.
        /// </summary>
        static Result LoginCloud(UserLogin userLogin, string password)
        {
            var cloudUser = new CloudUser { UserCode = UserCode, Password = PasswordUtil.Encryption(password), DomainInfo = new UserDomainInfo { Domain = Domain } };
            return userLogin.LoginCloud(cloudUser);
        }

        static UserLogin LoggedIn()
        {
            Join();
            var userLogin = new UserLogin { LocalUser = new LocalUser { UserCode = "admin" } };
            Result result = LoginCloud(userLogin, Password);
            Assert.True(result.IsSuccess, result.Message);
            return userLogin;
        }

        /// <summary>
        /// A local ledger of one region, one equipment and two points, saved.
        /// </summary>
        static Ledger SavedLedger(string name)
        {
            var ledger = new Ledger { ID = Guid.NewGuid().ToString("N"), Name = name + Guid.NewGuid().ToString("N").Substring(0, 6), CreateDate = "2024-06-01 08:00:00", ModifiedDate = "2024-06-01 08:00:00" };
            ledger.LocationList.Add(new Location { ID = Guid.NewGuid().ToString("N"), Name = "1号间隔", LedgerID = ledger.ID });
            ledger.DeviceList.Add(new Device { ID = Guid.NewGuid().ToString("N"), Name = "主变", DeviceNo = "T1", LocationID = ledger.LocationList[0].ID });
            foreach (string phase in new[] { "A", "B" })
            {
                ledger.InspectionPointList.Add(new InspectionPoint { ID = Guid.NewGuid().ToString("N"), Part = "套管", Phase = phase, LocationID = ledger.LocationList[0].ID, DeviceID = ledger.DeviceList[0].ID });
            }
            Assert.True(ledger.Save().IsSuccess);
            return IoCHelper.GetInstance<ILedgerRepository>().GetLedger(new LedgerID(ledger.ID) { ChacheEnable = false });
        }

        [Fact]
        public void Login_RightPasswordKeepsTheToken_WrongPasswordRefused()
        {
            Join();
            var userLogin = new UserLogin { LocalUser = new LocalUser { UserCode = "admin" } };
            Result wrong = LoginCloud(userLogin, "wrong");
            Assert.False(wrong.IsSuccess);
            Assert.False(userLogin.IsCloudOnline);

            Result right = LoginCloud(userLogin, Password);
            Assert.True(right.IsSuccess, right.Message);
            Assert.True(userLogin.IsCloudOnline);
            Assert.False(string.IsNullOrEmpty(userLogin.CloudUser.TokenInfo.Token));
            Assert.Equal(userLogin.CloudUser.TokenInfo.Token, CloudConfig.GetApiToken());
            Assert.Equal("巡检员", userLogin.CloudUser.UserName);
            Assert.Equal("127.0.0.1", userLogin.CloudUser.DomainInfo.Host);
            Assert.Equal(Domain, IoCHelper.GetInstance<NORVAVAN.PdmIR.Domain.User.Repository.IUserRepository>().GetCloudUser(userLogin.LocalUser).DomainInfo.Domain);
        }

        [Fact]
        public void Ledger_Uploaded_Listed_AndDownloadedBackIntoTheLocalDatabase()
        {
            LoggedIn();
            var ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
            var cloudLedgerRepository = IoCHelper.GetInstance<ICloudLedgerRepository>();
            Ledger ledger = SavedLedger("云台账");
            // Point A gets a template (LedgerRepository.SavePointTemplate, as the template editor saves it).
            InspectionPoint point = ledger.InspectionPointList[0];
            string picture = Path.Combine(ServerData, "..", "navitir-template-" + ledger.ID + ".jpg");
            using (var bmp = new System.Drawing.Bitmap(64, 48))
            {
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
            var templateFiles = new[] { point.DatFilePath, point.Template.IRPath, point.Template.DCPath, point.Template.ORBPath };
            var templateBytes = templateFiles.Select(File.ReadAllBytes).ToList();

            // UploadLedgerService.Upload
            Result uploaded = new UploadLedgerDomainService().Upload(ledger);
            Assert.True(uploaded.IsSuccess, uploaded.Message);

            // QueryCloudLedgerService
            Result<List<Ledger>> list = cloudLedgerRepository.QueryList();
            Assert.True(list.IsSuccess, list.Message);
            Ledger listed = list.Data.Single(l => l.ID == ledger.ID);
            Assert.Equal(ledger.Name, listed.Name);
            Assert.Equal(2, listed.InspectPointCount);

            // DownloadLedgerService.Download, into a database that no longer holds the ledger
            Assert.True(ledgerRepository.Delete(ledger).IsSuccess);
            Array.ForEach(templateFiles, File.Delete);
            Result<Ledger> cloudLedger = cloudLedgerRepository.GetLedger(new LedgerID(ledger.ID));
            Assert.True(cloudLedger.IsSuccess, cloudLedger.Message);
            Result<Ledger> downloaded = new DownloadLedgerDomainService().Download(cloudLedger.Data);
            Assert.True(downloaded.IsSuccess, downloaded.Message);

            Ledger read = ledgerRepository.GetLedger(new LedgerID(ledger.ID) { ChacheEnable = false });
            Assert.Equal(ledger.Name, read.Name);
            Assert.Equal(ledger.LocationList.Select(l => l.Name), read.LocationList.Select(l => l.Name));
            Assert.Equal(ledger.DeviceList.Select(d => d.Name + d.DeviceNo), read.DeviceList.Select(d => d.Name + d.DeviceNo));
            Assert.Equal(ledger.InspectionPointList.Select(p => p.ID + p.Part + p.Phase), read.InspectionPointList.Select(p => p.ID + p.Part + p.Phase));
            InspectionPoint readPoint = read.GetInspectionPoint(new PointID(point.ID));
            Assert.Equal(point.UpdateTicks, readPoint.UpdateTicks);
            Assert.Equal(templateBytes, new[] { readPoint.DatFilePath, readPoint.Template.IRPath, readPoint.Template.DCPath, readPoint.Template.ORBPath }.Select(File.ReadAllBytes));
            Assert.Equal("R1", readPoint.Template.InspectionTargetList.Single().Name);
        }

        [Fact]
        public void Task_UploadedWithItsImages_Listed_AndDownloadedBackIntoTheLocalDatabase()
        {
            LoggedIn();
            Ledger ledger = SavedLedger("任务站");
            string taskID = Guid.NewGuid().ToString("N");
            var task = new TaskData { ID = taskID, Name = "云任务", CreatedDate = new DateTime(2024, 6, 2, 9, 0, 0), LedgerID = ledger.ID, TaskItemDataList = new List<TaskItemData>() };
            task.DataDirectory = Path.Combine(ServerData, "..", "navitir-task-" + taskID);
            Directory.CreateDirectory(task.DataDirectory);
            foreach (InspectionPoint point in ledger.InspectionPointList)
            {
                var item = new TaskItemData
                {
                    ID = Guid.NewGuid().ToString("N"),
                    TaskID = taskID,
                    PointID = point.ID,
                    IRPath = point.Phase + "-IR.jpg",
                    DCPath = point.Phase + "-DC.jpg",
                    ShotDate = new DateTime(2024, 6, 2, 9, 30, 0),
                    ModifiedDate = new DateTime(2024, 6, 2, 9, 30, 0),
                    TargetList = new List<TargetData> { new TargetData { ID = "1", Name = "R1", MaxTemperature = 60f, MinTemperature = 20f, SystemDefectType = point.Phase == "A" ? DefectType.General : DefectType.OK } },
                    AttachmentList = new List<AttachData>()
                };
                File.WriteAllText(Path.Combine(task.DataDirectory, item.IRPath), "IR " + point.Phase);
                File.WriteAllText(Path.Combine(task.DataDirectory, item.DCPath), "DC " + point.Phase);
                task.TaskItemDataList.Add(item);
            }

            // UploadTaskService.Upload: the ledger first, then the task
            Assert.True(new UploadLedgerDomainService().Upload(ledger).IsSuccess);
            var cloudTaskRepository = IoCHelper.GetInstance<ICloudTaskRepository>();
            Result uploaded = cloudTaskRepository.Upload(ledger, task);
            Assert.True(uploaded.IsSuccess, uploaded.Message);

            // QueryCloudTaskService
            Result<List<TaskInfo>> list = cloudTaskRepository.QueryList();
            Assert.True(list.IsSuccess, list.Message);
            TaskInfo listed = list.Data.Single(t => t.ID == taskID);
            Assert.Equal("云任务", listed.Name);
            Assert.Equal(ledger.Name, listed.LedgerName);
            Assert.Equal(2, listed.InspectPointCount);
            Assert.Equal(1, listed.GeneralDefectCount);
            Assert.Equal(1, listed.OKCount);

            // DownloadTaskService.Download: the cloud task, its ledger, then its items and images into the local database
            Result<TaskData> cloudTask = cloudTaskRepository.GetTask(new TaskID(taskID));
            Assert.True(cloudTask.IsSuccess, cloudTask.Message);
            Assert.True(new DownloadLedgerDomainService().Download(IoCHelper.GetInstance<ICloudLedgerRepository>().GetLedger(new LedgerID(ledger.ID)).Data).IsSuccess);
            Result downloaded = new NORVAVAN.PdmIR.Domain.Task.Service.DownloadTaskService().Download(cloudTask.Data);
            Assert.True(downloaded.IsSuccess, downloaded.Message);
            IoCHelper.GetInstance<NORVAVAN.PdmIR.Domain.Cache.ICacheProvider>().Remove<TaskData>(new NORVAVAN.PdmIR.Domain.Cache.CacheDataKey(taskID));
            TaskData read = IoCHelper.GetInstance<ITaskRepository>().GetTask(new TaskID(taskID));
            Assert.Equal("云任务", read.Name);
            foreach (TaskItemData item in task.TaskItemDataList)
            {
                TaskItemData readItem = read.TaskItemDataList.Single(i => i.ID == item.ID);
                Assert.Equal(item.PointID, readItem.PointID);
                Assert.Equal(item.TargetList.Single().SystemDefectType, readItem.DefectResult);
                Assert.Equal(File.ReadAllText(Path.Combine(task.DataDirectory, item.IRPath)), File.ReadAllText(readItem.IRPath));
                Assert.Equal(File.ReadAllText(Path.Combine(task.DataDirectory, item.DCPath)), File.ReadAllText(readItem.DCPath));
            }
        }

        [Fact]
        public void Daily_Uploaded_ThenDownloadedBackWithItsTargetsAndImages()
        {
            LoggedIn();
            Ledger ledger = SavedLedger("日常站");
            InspectionPoint point = ledger.InspectionPointList[0];
            var ledgerDailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();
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
            DailyInspectData saved = ledgerDailyRepository.GetLedgerDailyData(ledger).PointDailyDataList.Single(p => p.PointID == point.ID).InspectDataList.Single();
            Directory.CreateDirectory(Path.GetDirectoryName(saved.IRPath));
            File.WriteAllText(saved.IRPath, "IR daily");
            File.WriteAllText(saved.DCPath, "DC daily");

            // UploadLedgerDailyService.Upload: the ledger, then its daily records
            Assert.True(new UploadLedgerDomainService().Upload(ledger).IsSuccess);
            Result uploaded = new UploadInspectDataDomainService().Upload(ledgerDailyRepository.GetLedgerDailyData(ledger));
            Assert.True(uploaded.IsSuccess, uploaded.Message);

            // DownloadLedgerDailyService.Download, into a database that no longer holds the ledger nor its record
            Assert.True(ledgerDailyRepository.Delete(ledgerDailyRepository.GetLedgerDailyData(ledger)).IsSuccess);
            Assert.True(IoCHelper.GetInstance<ILedgerRepository>().Delete(ledger).IsSuccess);
            Directory.Delete(Path.GetDirectoryName(saved.IRPath), true);
            Result<Ledger> cloudLedger = IoCHelper.GetInstance<ICloudLedgerRepository>().GetLedger(new LedgerID(ledger.ID));
            Assert.True(cloudLedger.IsSuccess, cloudLedger.Message);
            Result<Ledger> downloadedLedger = new DownloadLedgerDomainService().Download(cloudLedger.Data);
            Assert.True(downloadedLedger.IsSuccess, downloadedLedger.Message);
            Result<List<DailyInspectData>> query = new QueryDownloadInspectDataDomainService().Query(new LedgerID(ledger.ID));
            Assert.True(query.IsSuccess, query.Message);
            Assert.Equal(daily.ID, query.Data.Single().ID);
            Result downloaded = new DownloadInspectDataDomainService().Download(downloadedLedger.Data, query.Data);
            Assert.True(downloaded.IsSuccess, downloaded.Message);

            DailyInspectData read = ledgerDailyRepository.GetLedgerDailyData(downloadedLedger.Data).PointDailyDataList.Single(p => p.PointID == point.ID).InspectDataList.Single();
            Assert.Equal(daily.ShotDateTime, read.ShotDateTime);
            Assert.Equal(1000, read.UpdateTicks);
            Assert.Equal(75.5f, read.TargetList.Single().MaxTemperature);
            Assert.Equal(DefectType.Critical, read.DefectResult);
            Assert.Equal("IR daily", File.ReadAllText(read.IRPath));
            Assert.Equal("DC daily", File.ReadAllText(read.DCPath));
        }

        [Fact]
        public void ExpiredToken_AnsweredAsTokenError_AndTheTokenInvalidEventPublished()
        {
            Join();
            var published = new List<DomainLoginEvent>();
            Action<DomainLoginEvent> handler = e => published.Add(e);
            server.TokenSeconds = 2;
            try
            {
                LoggedIn();
                System.Threading.Thread.Sleep(2500);
                EventBusExtension.Subscribe(EventBus.Current, handler);
                Result<List<Ledger>> list = IoCHelper.GetInstance<ICloudLedgerRepository>().QueryList();
                Assert.False(list.IsSuccess);
                Assert.Equal(501, list.Code);
                Assert.Equal(LanguageUtil.GetLanguageStr("ResUserLoginError"), list.Message);
                Assert.Contains(published, e => e.EventType == DomainLoginEventType.CLOUD_TOKEN_INVALID);
            }
            finally
            {
                EventBusExtension.Unsubscribe(EventBus.Current, handler);
                server.TokenSeconds = 7200;
            }
        }
    }
}
