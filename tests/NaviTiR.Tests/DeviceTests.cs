/*
 * Drives the application services against a camera served by DeviceServer on loopback. Each test
 * lays out a fresh DeviceCard folder under a unique serial, serves it on a free port, and turns it
 * on through Connected. The tests then exercise detection, pushing and pulling ledgers, and
 * importing daily records and tasks. Detection starts once per run through Detect and the static
 * detecting flag, which DeviceViewTests also reads. The shared Device collection keeps the two
 * classes from running at the same time, and WaitFor polls because listing and downloads complete
 * asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NaviTiR.Stubs.Device;
using Newtonsoft.Json.Linq;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Application.Task.Request;
using NORVAVAN.PdmIR.Application.Task.Service;
using PelriBex.Navitir.Types;
using Xunit;
using DeviceDTO = NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO;
using DeviceStatus = NORVAVAN.PdmIR.Application.Device.ValObject.DeviceStatus;

namespace NaviTiR.Tests
{
    /// <summary>
    /// IR cameras (023) through the application services, against the stand-in camera (stubs/Device) on 127.0.0.1:
    /// detection as SystemManager.StartSystem starts it, an IP segment added for it, and each sync job.
    /// </summary>
    [Collection("Device")]
    public class DeviceTests : IDisposable
    {
        /// <summary>
        /// A one-address segment used by both the detection setup and the assertions, so only the
        /// camera on loopback falls in it.
        /// </summary>
        static readonly string Segment = "127.0.0.1";
        /// <summary>
        /// Shared with DeviceViewTests so that detection and its segment are set up once per
        /// process, by whichever class constructs first.
        /// </summary>
        internal static bool detecting;
        readonly DeviceCard card;
        readonly DeviceServer server;
        readonly DeviceID deviceID;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own serial, card
        /// folder and port, and Dispose stops that test's server afterwards.
        /// </summary>
        public DeviceTests()
        {
            TestSystem.Start();
            // Eight hex characters of a GUID keep serials distinct between tests, so a lookup by
            // serial never matches a camera from an earlier test.
            deviceID = new DeviceID("SN-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            card = new DeviceCard(Path.Combine(TestSystem.Root, "camera-" + deviceID.ID));
            card.LayOut(deviceID.ID);
            // Same free-port step as the detector test: bind port 0, read the chosen port, then
            // release it for DeviceServer.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The server is only built here, and Connected starts it. This lets a test put
            // ledgers, shots and tasks on the card before the camera is first seen.
            server = new DeviceServer(card, port, int.Parse(ConfigurationManager.AppSettings["DeviceDiscoveryPort"]));
            Detect();
        }

        /// <summary>
        /// The program's device detection, started once, scanning the stand-in camera's segment.
        /// </summary>
        internal static void Detect()
        {
            if (!detecting)
            {
                detecting = true;
                SystemManager.StartSystem();
                // At the run's end stopped as the program stops it, and given time to leave its loop: under Mono the
                // unload of the tests' AppDomain sometimes can't abort it, and the test host never exits.
                AppDomain.CurrentDomain.DomainUnload += (sender, e) => { SystemManager.Stop(); Thread.Sleep(3000); };
                // The segment is added after the system has started. If Add returns false, the
                // first test that reaches this point fails.
                Assert.True(new WiFiDetectorConfigService().Add(new IPSegmentDTO { ID = Guid.NewGuid().ToString("N"), StartIPAddress = Segment, EndIPAddress = Segment }));
            }
        }

        public void Dispose()
        {
            // Stopping here ends this test's camera, so the shared detector drops it rather than
            // carrying it into later tests.
            server.Stop();
        }

        /// <summary>
        /// Reads once, then rereads every 500 ms up to 60 times (about 30 s) until done holds. It
        /// returns the last value whether or not done was met, so callers must assert on the result
        /// themselves.
        /// </summary>
        internal static T WaitFor<T>(Func<T> read, Func<T, bool> done)
        {
            T value = read();
            for (int i = 0; i < 60 && !done(value); i++)
            {
                Thread.Sleep(500);
                value = read();
            }
            return value;
        }

        /// <summary>
        /// Turns the camera on and waits until the device is listed with its database downloaded.
        /// </summary>
        DeviceDTO Connected()
        {
            // Because the server only starts here, after the card has been filled, the device
            // database fetched on connect already holds the test's data.
            server.Start();
            return WaitFor(() => DetectDeviceService.GetInstance().QueryDeviceList().Find(d => d.SerialNumber == deviceID.ID),
                d => d != null && d.DeviceStatus == DeviceStatus.Connected);
        }

        /// <summary>
        /// A ledger on the camera, as it keeps one synced from a PC: one region, one equipment, two points.
        /// </summary>
        JObject CameraLedger()
        {
            // The JSON has no ledger id and empty point ids. Both are filled with new GUIDs below,
            // so ledgers and points from different tests never share ids.
            JObject ledger = JObject.Parse("{'name':'相机站','createDate':'2024-02-01 08:00:00','updateDate':'2024-02-01 08:00:00','locationList':[{'id':'R1','name':'3号间隔','deviceList':[{'id':'E1','name':'刀闸','inspectionPointList':[{'id':'','name':'A-触头'},{'id':'','name':'B-触头'}]}]}]}");
            ledger["id"] = Guid.NewGuid().ToString("N");
            foreach (JToken point in ledger.SelectTokens("locationList[0].deviceList[0].inspectionPointList[*]"))
            {
                point["id"] = Guid.NewGuid().ToString("N");
            }
            // The ledger is written onto the card before the server starts, so it is part of what
            // the device offers once connected.
            card.SyncLedger(ledger);
            return ledger;
        }

        internal static string Jpeg(string name)
        {
            // A fresh GUID folder per call lets callers reuse a file name such as P1-IR.jpg
            // without overwriting an earlier image.
            string path = Path.Combine(TestSystem.Root, Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The 8 by 6 bitmap matches the IRSize the template test declares, and that test's 4
            // by 3 target at 1,1 fits inside it.
            using (Bitmap bitmap = new Bitmap(8, 6))
            {
                bitmap.Save(path, ImageFormat.Jpeg);
            }
            return path;
        }

        [Fact]
        public void Device_FoundInTheAddedIPSegment_ListedWithItsConfig_ThenLostWhenItStops()
        {
            // The segment added by Detect has to be in the custom list, since it is the only range
            // that covers the camera.
            Assert.Contains(new WiFiDetectorConfigService().QueryCustomizeIPSegmentList(), s => s.StartIPAddress == Segment && s.EndIPAddress == Segment);
            DeviceDTO device = Connected();
            Assert.NotNull(device);
            Assert.Equal(DeviceStatus.Connected, device.DeviceStatus);
            Assert.Equal(NORVAVAN.PdmIR.Application.Device.ValObject.ConnectType.WiFi, device.Type);
            Assert.Equal("Falcon-S", device.Model);

            // After the server stops, GetDevice is polled until it returns null, showing that
            // detection dropped the device.
            server.Stop();
            Assert.Null(WaitFor(() => DetectDeviceService.GetInstance().GetDevice(deviceID), d => d == null));
            // Asked for once lost, its tasks and inspection data are a failed result, not a null reference.
            Assert.False(new QueryDeviceTaskService().QueryTask(deviceID).IsSuccess);
            Assert.False(new QueryDeviceTaskService().GetTaskItem(new TaskItemID("T1", "I1"), deviceID).IsSuccess);
            Assert.False(new QueryDeviceLedgerDailyService().GetInspectData(new LedgerID("L1"), new InspectDataDTO { ID = "D1", PointID = "P1" }, deviceID).IsSuccess);
        }

        [Fact]
        public void LocalLedger_SyncedToDevice_ReadBackFromTheDeviceDatabase_PulledBackWithItsTemplate_AndSyncedAgain()
        {
            // A local ledger with one location, one equipment and two points that differ only by
            // phase. The device names each point as phase, hyphen, part, so phases A and B with
            // the same part give the two names asserted later.
            LedgerDTO ledger = new LedgerDTO { ID = Guid.NewGuid().ToString("N"), Name = "同步站" + Guid.NewGuid().ToString("N").Substring(0, 6), CreateDate = "2024-01-01 08:00:00", ModifiedDate = "2024-01-01 08:00:00" };
            ledger.LocationList.Add(new LocationDTO { ID = Guid.NewGuid().ToString("N"), Name = "1号间隔", LedgerID = ledger.ID });
            ledger.DeviceList.Add(new NORVAVAN.PdmIR.Application.Ledger.DTO.DeviceDTO { ID = Guid.NewGuid().ToString("N"), Name = "主变", DeviceNo = "T1", LocationID = ledger.LocationList[0].ID });
            foreach (string phase in new[] { "A", "B" })
            {
                ledger.InspectionPointList.Add(new InspectionPointDTO { ID = Guid.NewGuid().ToString("N"), Phase = phase, Part = "套管", DeviceID = ledger.DeviceList[0].ID, LocationID = ledger.LocationList[0].ID });
            }
            Assert.True(new SaveLocalLedgerService().Save(ledger).IsSuccess);
            string picture = Jpeg("T1-IR.jpg");
            // The same JPEG serves as both the DC and the IR file, and TemplateState.Template
            // marks the save as a template. This is what the later IsTemplateValid checks look
            // for.
            SavePointTemplateRequest template = new SavePointTemplateRequest { DCFilePath = picture, IRFilePath = picture, IRSize = new Size(8, 6), InspectionTargetList = new List<DetectionTargetDTO> { new DetectionTargetDTO { Id = "1", Name = "接头", X = 1, Y = 1, Width = 4, Height = 3, DefectRuleList = new List<DiagnosisRuleDTO>() } }, TemplateState = TemplateState.Template };
            // The template is saved against the ledger as re-read from the local database, not
            // against the DTO built above.
            Assert.True(new SavePointTemplateService().Save(new QueryLocalLedgerService().GetLedger(new LedgerID(ledger.ID)).Data, new PointID(ledger.InspectionPointList[0].ID), template).IsSuccess);
            Assert.NotNull(Connected());

            AppServiceResult synced = SynLedgerToDeviceService.GetInstance().Syn(new LedgerID(ledger.ID), deviceID);
            // The result's Message is passed as the failure text, so a failed push shows the
            // service's own reason.
            Assert.True(synced.IsSuccess, synced.Message);

            // The device copy is not necessarily readable right after the push, so it is polled
            // until Data is non-null.
            LedgerDTO onDevice = WaitFor(() => new QueryDeviceLedgerService().GetLedger(new LedgerID(ledger.ID), deviceID).Data, l => l != null);
            Assert.NotNull(onDevice);
            Assert.Equal(ledger.Name, onDevice.Name);
            Assert.Equal(new[] { "1号间隔" }, onDevice.LocationList.Select(l => l.Name));
            Assert.Equal(new[] { "主变" }, onDevice.DeviceList.Select(d => d.Name));
            Assert.Equal(new[] { "A-套管", "B-套管" }, onDevice.InspectionPointList.Select(p => p.GetPointName()));

            // Pulled into a PC that no longer holds it: its template comes with it, and it goes to the camera again.
            Assert.True(WaitFor(() => new QueryDeviceLedgerService().GetLedger(new LedgerID(ledger.ID), deviceID).Data, l => l.InspectionPointList[0].IsTemplateValid).InspectionPointList[0].IsTemplateValid);
            // After this delete the template can only come from the camera, so the local
            // IsTemplateValid check below proves it travelled back with the ledger.
            Assert.True(new DeleteLocalLedgerService().Delete(new DeleteLedgerRequest(ledger.ID)).IsSuccess);
            AppServiceResult pulled = new SynDeviceLedgerService().Syn(new LedgerID(ledger.ID), deviceID);
            Assert.True(pulled.IsSuccess, pulled.Message);
            Assert.True(new QueryLocalLedgerService().GetLedger(new LedgerID(ledger.ID)).Data.InspectionPointList.Single(p => p.ID == ledger.InspectionPointList[0].ID).IsTemplateValid);
            // Pushing again checks that a ledger re-imported from the camera can still be synced
            // to it.
            synced = SynLedgerToDeviceService.GetInstance().Syn(new LedgerID(ledger.ID), deviceID);
            Assert.True(synced.IsSuccess, synced.Message);
        }

        [Fact]
        public void DeviceLedger_ImportedIntoTheLocalDatabase()
        {
            // This ledger exists only on the card. Connecting afterwards makes it part of the
            // device database that the query below reads.
            JObject ledger = CameraLedger();
            LedgerID ledgerID = new LedgerID((string)ledger["id"]);
            Assert.NotNull(Connected());
            // Reading the ledger from the device first confirms it was downloaded, so a failed
            // import below points at the import itself.
            Assert.True(new QueryDeviceLedgerService().GetLedger(ledgerID, deviceID).IsSuccess);

            AppServiceResult imported = new SynDeviceLedgerService().Syn(ledgerID, deviceID);
            Assert.True(imported.IsSuccess, imported.Message);

            LedgerDTO local = new QueryLocalLedgerService().GetLedger(ledgerID).Data;
            // The expected names are the ones written in the camera's JSON, showing the local copy
            // came from the device.
            Assert.Equal("相机站", local.Name);
            Assert.Equal(new[] { "3号间隔" }, local.LocationList.Select(l => l.Name));
            Assert.Equal(new[] { "A-触头", "B-触头" }, local.InspectionPointList.Select(p => p.GetPointName()));
        }

        [Fact]
        public void DeviceDailyRecordsAndTask_ImportedLocally_WithTheirImages()
        {
            JObject ledger = CameraLedger();
            LedgerID ledgerID = new LedgerID((string)ledger["id"]);
            string pointID = (string)ledger.SelectToken("locationList[0].deviceList[0].inspectionPointList[0].id");
            string ir = Jpeg("P1-IR.jpg");
            string dc = Jpeg("P1-IMG.jpg");
            // A single daily shot of the first point, marked DefectType.Critical. The imported
            // daily view must therefore count one critical defect and one record for that point.
            card.AddDailyShot(ledgerID.ID, pointID, ir, dc, new DateTime(2024, 3, 5, 9, 30, 0), 86.5f, 21f, (int)DefectType.Critical);
            // AddTask returns the id that the task shot and the later lookups use. The shot reuses
            // the same images and point, so the imported task item has that point's IR path.
            string taskID = card.AddTask(ledgerID.ID, "巡检任务", new DateTime(2024, 3, 6, 9, 0, 0));
            card.AddTaskShot(taskID, pointID, ir, dc, new DateTime(2024, 3, 6, 9, 10, 0));
            Assert.NotNull(Connected());
            Assert.True(new QueryDeviceTaskService().GetTask(new TaskID(taskID), deviceID).IsSuccess);

            AppServiceResult daily = new SynDeviceLedgerDailyService().Syn(ledgerID, deviceID);
            Assert.True(daily.IsSuccess, daily.Message);
            var view = new QueryLocalLedgerDailyService().GetLedgerDailyView(ledgerID);
            Assert.Equal(1, view.CriticalDefectCount);
            Assert.Equal(1, view.PointDailyViewList.Single(p => p.PointID == pointID).TotalCount);

            AppServiceResult task = new SynDeviceTaskService().Syn(new TaskID(taskID), deviceID);
            Assert.True(task.IsSuccess, task.Message);
            var local = new QueryLocalTaskService().GetTask(new TaskID(taskID)).Data;
            Assert.Equal("巡检任务", local.Name);
            // The IR file has to exist on disk locally, showing the images are copied along with
            // the task records.
            Assert.True(File.Exists(local.TaskItemList.Single(i => i.PointId == pointID).IRPath));
        }
    }
}
