/*
 * Runs the application services end to end through the running system from TestSystem: ledgers,
 * Excel and zip import and export, QR codes, point templates, tasks, daily records, statistics,
 * users, passwords and settings. Every test builds its own data with helpers that add a random
 * suffix or GUID, so tests sharing one store do not collide on names or IDs. Most checks compare a
 * result with counts worked out from the defect types the test fed in. Some helpers are internal
 * so other test classes can build the same ledgers, tasks and records. The settings test resets
 * language and unit at the end so later tests read the same localized messages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Localization;
using NORVAVAN.PdmIR.Application.Login;
using NORVAVAN.PdmIR.Application.Login.Command;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using NORVAVAN.PdmIR.Application.Statistics.Service;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Request;
using NORVAVAN.PdmIR.Application.Task.Service;
using NORVAVAN.PdmIR.Application.User;
using NORVAVAN.PdmIR.Application.User.Command;
using NORVAVAN.PdmIR.Application.User.DTO;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Application.Ledger.ValObject;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Types;
using PelriBex.Utils;
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.XCloud.Infrastructure.Utils;
using Xunit;

namespace NaviTiR.Tests
{
    /// <summary>
    /// The application services (003), each job through the services as the program joins them (TestSystem).
    /// </summary>
    public class ApplicationTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so TestSystem.Start runs before every test
        /// method.
        /// </summary>
        public ApplicationTests()
        {
            TestSystem.Start();
        }

        /// <summary>
        /// A ledger as the ledger screens build it: two regions, two equipments, three points.
        /// </summary>
        static LedgerDTO NewLedger(string name)
        {
            // All IDs are fresh GUIDs in "N" form, so repeated calls never clash. The fixed date
            // strings only need to be in a form the save service accepts.
            var ledger = new LedgerDTO { ID = Guid.NewGuid().ToString("N"), Name = name, CreateDate = "2024-01-01 08:00:00", ModifiedDate = "2024-01-01 08:00:00" };
            ledger.LocationList.Add(new LocationDTO { ID = Guid.NewGuid().ToString("N"), Name = "1号间隔", LedgerID = ledger.ID });
            ledger.LocationList.Add(new LocationDTO { ID = Guid.NewGuid().ToString("N"), Name = "2号间隔", LedgerID = ledger.ID });
            ledger.DeviceList.Add(new DeviceDTO { ID = Guid.NewGuid().ToString("N"), Name = "主变", DeviceNo = "T1", LocationID = ledger.LocationList[0].ID });
            ledger.DeviceList.Add(new DeviceDTO { ID = Guid.NewGuid().ToString("N"), Name = "开关", DeviceNo = "K2", LocationID = ledger.LocationList[1].ID });
            // Each tuple is (device index, phase, part). Two points sit on the first device and
            // one, with an empty phase, on the second. That gives the first region 2 points and
            // the second region 1.
            foreach (var point in new[] { Tuple.Create(0, "A", "套管"), Tuple.Create(0, "B", "套管"), Tuple.Create(1, "", "触头") })
            {
                DeviceDTO device = ledger.DeviceList[point.Item1];
                ledger.InspectionPointList.Add(new InspectionPointDTO { ID = Guid.NewGuid().ToString("N"), Phase = point.Item2, Part = point.Item3, DeviceID = device.ID, LocationID = device.LocationID });
            }
            return ledger;
        }

        internal static LedgerDTO SavedLedger(string name)
        {
            // Six GUID characters are added to the name so ledgers made by different tests, or by
            // repeated runs, never share a name.
            LedgerDTO ledger = NewLedger(name + Guid.NewGuid().ToString("N").Substring(0, 6));
            AppServiceResult saved = new SaveLocalLedgerService().Save(ledger);
            Assert.True(saved.IsSuccess, saved.Message);
            // The ledger is read back after saving, so callers get it exactly as the store returns
            // it.
            return new QueryLocalLedgerService().GetLedger(new LedgerID(ledger.ID)).Data;
        }

        [Fact]
        public void Ledger_AddedEditedDeleted_AndReadAsRegionEquipmentPointTree()
        {
            LedgerDTO ledger = NewLedger("站" + Guid.NewGuid().ToString("N").Substring(0, 6));
            Assert.True(new SaveLocalLedgerService().Save(ledger).IsSuccess);
            var query = new QueryLocalLedgerService();

            LedgerDTO read = query.GetLedger(new LedgerID(ledger.ID)).Data;
            Assert.Equal(new[] { "1号间隔", "2号间隔" }, read.LocationList.Select(l => l.Name));
            // The first region holds both points of the first device and the second region holds
            // the single point of the other device, which gives the counts 2 and 1.
            Assert.Equal(new[] { 2, 1 }, read.LocationList.Select(l => l.InspectPointCount));
            DeviceDTO transformer = read.DeviceList.Single(d => d.LocationID == read.LocationList[0].ID);
            Assert.Equal("T1", transformer.DeviceNo);
            // The point name shows phase and part joined with "-"; the point with an empty phase
            // later reads as its part alone.
            Assert.Equal(new[] { "A-套管", "B-套管" }, transformer.InspectionPointList.Select(p => p.GetPointName()));
            Assert.Contains(query.QueryLedgerInfo().Data, l => l.ID == ledger.ID && l.InspectPointCount == 3);
            Assert.True(new VerifyLocalLedgerService().ExistLedger(new LedgerName(ledger.Name)));

            read.Name = ledger.Name + "改";
            read.DeviceList[1].Name = "刀闸";
            // Removing phase B leaves two points. Saving the edited copy must then drop that point
            // from the store, not just leave it out of this copy.
            read.InspectionPointList.RemoveAll(p => p.Phase == "B");
            Assert.True(new SaveLocalLedgerService().Save(read).IsSuccess);
            read = query.GetLedger(new LedgerID(ledger.ID)).Data;
            Assert.Equal(ledger.Name + "改", read.Name);
            Assert.Equal("刀闸", read.DeviceList[1].Name);
            Assert.Equal(new[] { "A-套管", "触头" }, read.InspectionPointList.Select(p => p.GetPointName()));

            Assert.True(new DeleteLocalLedgerService().Delete(new DeleteLedgerRequest(ledger.ID)).IsSuccess);
            // After deletion the lookup fails instead of returning an empty ledger.
            Assert.False(query.GetLedger(new LedgerID(ledger.ID)).IsSuccess);
            Assert.DoesNotContain(query.QueryLedgerInfo().Data, l => l.ID == ledger.ID);
        }

        /// <summary>
        /// A ledger .xlsx as the Excel import reads it: two regions, three points.
        /// </summary>
        internal static string LedgerExcel(string excel)
        {
            var table = new DataTable();
            // The columns are keyed by resource names, and the first row holds their localized
            // captions. Every caption except the device number starts with "*".
            foreach (string key in new[] { "ResLocationName", "ResDeviceName", "ResDeviceNo", "ResPart2" })
            {
                table.Columns.Add(key);
            }
            table.Rows.Add("*" + LanguageUtil.GetLanguageStr("ResLocationName"), "*" + LanguageUtil.GetLanguageStr("ResDeviceName"), LanguageUtil.GetLanguageStr("ResDeviceNo"), "*" + LanguageUtil.GetLanguageStr("ResPart2"));
            // There are three data rows: two parts on the same device in the first region and one
            // part in the second, which gives three points.
            table.Rows.Add("1号间隔", "主变", "T1", "套管");
            table.Rows.Add("1号间隔", "主变", "T1", "本体");
            table.Rows.Add("2号间隔", "开关", "K2", "触头");
            var set = new DataSet();
            set.Tables.Add(table);
            // The finished DataSet is written as an .xlsx file at the given path, which is then
            // returned to the caller.
            ExcelHelper.WriteExcel(new FileInfo(excel), set, 2);
            return excel;
        }

        [Fact]
        public void Ledger_ImportedFromExcel_ExportedToZip_DeletedAndImportedBackFromTheZip()
        {
            string name = LanguageUtil.GetLanguageStr("ResDefaultLedger");
            string excel = LedgerExcel(Path.Combine(TestSystem.Root, "ledger-import.xlsx"));

            AppServiceResult<LedgerDTO> converted = new ConvertLedgerFileService().Convert(new ConvertLedgerFileRequest(LedgerFileType.EXCEL, excel));
            Assert.True(converted.IsSuccess, converted.Message);
            // The sheet holds no ledger name, so the conversion gives the ledger the localized
            // default name.
            Assert.Equal(name, converted.Data.Name);
            AppServiceResult imported = new ImportLedgerService().Import(converted.Data);
            Assert.True(imported.IsSuccess, imported.Message);
            // Single requires exactly one stored ledger with the default name, so the test deletes
            // it again before the zip import.
            LedgerDTO local = new QueryLocalLedgerService().QueryLedger().Data.Single(l => l.Name == name);
            Assert.Equal(new[] { "套管", "本体", "触头" }, local.InspectionPointList.Select(p => p.Part));

            string exportDir = Path.Combine(TestSystem.Root, "export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(exportDir);
            AppServiceResult exported = new ExportLedgerService().Export(new ExportLedgerRequest(local.ID, exportDir));
            Assert.True(exported.IsSuccess, exported.Message);
            // The export names the zip after the ledger, inside the given folder.
            string zip = Path.Combine(exportDir, name + ".zip");
            Assert.True(File.Exists(zip));

            Assert.True(new DeleteLocalLedgerService().Delete(new DeleteLedgerRequest(local.ID)).IsSuccess);

            converted = new ConvertLedgerFileService().Convert(new ConvertLedgerFileRequest(LedgerFileType.ZIP, zip));
            Assert.True(converted.IsSuccess, converted.Message);
            imported = new ImportLedgerService().Import(converted.Data);
            Assert.True(imported.IsSuccess, imported.Message);
            LedgerDTO back = new QueryLocalLedgerService().GetLedger(new LedgerID(local.ID)).Data;
            Assert.Equal(name, back.Name);
            Assert.Equal(new[] { "1号间隔", "2号间隔" }, back.LocationList.Select(l => l.Name));
            // Comparing ID plus part shows that the zip import restores the same point IDs in the
            // same order, and not just the same names.
            Assert.Equal(local.InspectionPointList.Select(p => p.ID + p.Part), back.InspectionPointList.Select(p => p.ID + p.Part));
        }

        [Fact]
        public void QRCodes_OneImagePerEquipment_InLedgerAndRegionFolders()
        {
            LedgerDTO ledger = SavedLedger("二维码站");
            string dir = Path.Combine(TestSystem.Root, "qr-" + Guid.NewGuid().ToString("N"));
            var reports = new List<ProgressInfo>();
            // SyncProgress stores each report straight away, so the count can be checked as soon
            // as Generate returns.
            AppServiceResult result = GenerateQRCodeService.GetInstance().Generate(new GenerateQRCodeRequest(ledger.ID, dir), new TaskProcess(new SyncProgress(reports)));
            Assert.True(result.IsSuccess, result.Message);

            // The images are laid out as folder/ledger name/region name/device name.jpg.
            string transformer = Path.Combine(dir, ledger.Name, "1号间隔", "主变.jpg");
            Assert.True(File.Exists(transformer));
            Assert.True(File.Exists(Path.Combine(dir, ledger.Name, "2号间隔", "开关.jpg")));
            using (var image = System.Drawing.Image.FromFile(transformer))
            {
                Assert.Equal(400, image.Width);
            }
            // This ledger has two equipments, and exactly two progress reports are expected.
            Assert.Equal(2, reports.Count);
        }

        /// <summary>
        /// A task of the ledger as a device or the cloud hands it over: one item per point, one target each.
        /// </summary>
        internal static TaskData StoredTask(LedgerDTO ledger, params DefectType[] defects)
        {
            // Only the fields the task services read are set; the ledger ID ties the task to the
            // ledger.
            var task = new TaskData { ID = Guid.NewGuid().ToString("N"), Name = "巡检任务", CreatedDate = new DateTime(2024, 5, 6), LedgerID = ledger.ID, TaskItemDataList = new List<TaskItemData>() };
            // One item is made per defect, each on the ledger point with the same index. A saved
            // ledger has three points, so more than three defects would throw.
            for (int i = 0; i < defects.Length; i++)
            {
                // The shot minute and the target's maximum temperature both grow with the index,
                // so the items can be told apart.
                var item = new TaskItemData { ID = Guid.NewGuid().ToString("N"), TaskID = task.ID, PointID = ledger.InspectionPointList[i].ID, IRPath = "t-IR.jpg", DCPath = "t-DC.jpg", ShotDate = new DateTime(2024, 5, 6, 9, i, 0), ModifiedDate = new DateTime(2024, 5, 6, 9, i, 0), UserName = "巡检员", AttachmentList = new List<AttachData>() };
                item.TargetList = new List<TargetData> { new TargetData { ID = "1", TaskItemID = item.ID, Name = "R1", MaxTemperature = 60f + i, SystemDefectType = defects[i] } };
                task.TaskItemDataList.Add(item);
            }
            // The task goes straight into the repository from the IoC container, skipping the task
            // services, much as an incoming device or cloud task would arrive.
            Assert.True(IoCHelper.GetInstance<ITaskRepository>().Save(task).IsSuccess);
            return task;
        }

        internal static InspectDataDTO DailyRecord(LedgerDTO ledger, int point, DefectType defect, DateTime shot)
        {
            // A daily record with one target "1", placed on the point at the given index, with the
            // same time for shooting and modifying.
            return new InspectDataDTO
            {
                ID = Guid.NewGuid().ToString("N"),
                PointID = ledger.InspectionPointList[point].ID,
                IRPath = "d-IR.jpg",
                DCPath = "d-DC.jpg",
                ShotDateTime = shot,
                ModifiedDateTime = shot,
                TargetInspectDataList = new List<TargetInspectDataDTO> { new TargetInspectDataDTO { ID = "1", Name = "R1", MaxTemperature = 70f, SystemDefectType = defect } }
            };
        }

        [Fact]
        public void PointTemplate_SavedWithATarget_ReadBack_AndTheDailyRecordsOfThePointShownPerTarget()
        {
            LedgerDTO ledger = SavedLedger("模板站");
            string image = Path.Combine(TestSystem.Root, "template-DC.jpg");
            // A gray 320x240 image with a white box at 40,30 sized 60x50 is saved as a JPEG. It
            // matches the target rectangle below, and the same file is used for both DC and IR.
            using (var bitmap = new System.Drawing.Bitmap(320, 240))
            {
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    graphics.Clear(System.Drawing.Color.Gray);
                    graphics.FillRectangle(System.Drawing.Brushes.White, 40, 30, 60, 50);
                }
                bitmap.Save(image, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            var point = new PointID(ledger.InspectionPointList[0].ID);
            var request = new SavePointTemplateRequest
            {
                DCFilePath = image,
                IRFilePath = image,
                IRSize = new System.Drawing.Size(320, 240),
                TemplateState = TemplateState.Template,
                InspectionTargetList = new List<DetectionTargetDTO> { new DetectionTargetDTO { Id = "1", Name = "接头", X = 40, Y = 30, Width = 60, Height = 50, Emissivity = 0.9f, DefectRuleList = new List<DiagnosisRuleDTO>() } }
            };
            AppServiceResult<InspectionPointDTO> saved = new SavePointTemplateService().Save(ledger, point, request);
            Assert.True(saved.IsSuccess, saved.Message);
            // The saved point reports that its template is valid and in the Template state.
            Assert.True(saved.Data.IsTemplateValid);
            Assert.Equal(TemplateState.Template, saved.Data.GetTemplateState());

            PointTemplateDTO template = new QueryLocalLedgerService().GetPointTemplate(new PointTemplateRequest(ledger.ID, point.ID)).Data;
            Assert.Equal("接头", template.DetectionTargetList.Single().Name);
            // The template's DC image is copied into storage, so the stored path must point at an
            // existing file.
            Assert.True(File.Exists(template.DCPath));
            // One of the ledger's points now has a template, so the ledger reports 1 templated
            // point.
            Assert.Equal(1, new QueryLocalLedgerService().QueryLedgerInfo().Data.Single(l => l.ID == ledger.ID).TemplateInspectPointCount);

            // This daily record on the templated point has one General target. The view lists it
            // under the template's target name and counts 1 general defect.
            Assert.True(new SaveLedgerDailyService().UpdateItemData(ledger, DailyRecord(ledger, 0, DefectType.General, new DateTime(2024, 2, 2))).IsSuccess);
            PointInspectDataViewDTO view = new QueryLocalLedgerDailyService().GetPointInspectData(new LedgerID(ledger.ID), point);
            Assert.Equal("接头", view.TargetInspectDataViewList.Single().TargetName);
            Assert.Equal(1, view.GeneralDefectCount);
            // The second point has neither a template nor daily records, so the view for it is
            // null.
            Assert.Null(new QueryLocalLedgerDailyService().GetPointInspectData(new LedgerID(ledger.ID), new PointID(ledger.InspectionPointList[1].ID)));

            // Saved again with another target: the first stays in the file as deleted, and reads back so.
            request.InspectionTargetList = new List<DetectionTargetDTO> { new DetectionTargetDTO { Id = "1", Name = "引线", X = 10, Y = 10, Width = 20, Height = 20, Emissivity = 0.9f, DefectRuleList = new List<DiagnosisRuleDTO>() } };
            // The ledger is read again so the second save sees the point as the first save left
            // it.
            saved = new SavePointTemplateService().Save(new QueryLocalLedgerService().GetLedger(new LedgerID(ledger.ID)).Data, point, request);
            Assert.True(saved.IsSuccess, saved.Message);
            template = new QueryLocalLedgerService().GetPointTemplate(new PointTemplateRequest(ledger.ID, point.ID)).Data;
            // Target "1" is listed twice: first the old one, kept as deleted, and then the new
            // one. The filter after it leaves only the new one.
            Assert.Equal(new[] { "接头", "引线" }, template.DetectionTargetList.Select(t => t.Name));
            Assert.Equal(new[] { "引线" }, template.DetectionTargetList.Where(t => !t.IsDeleted).Select(t => t.Name));
        }

        [Fact]
        public void Task_QueriedWithItems_ItemJudgedAndSaved_ItemThenTaskDeleted()
        {
            LedgerDTO ledger = SavedLedger("任务站");
            TaskData task = StoredTask(ledger, DefectType.General, DefectType.OK);
            var query = new QueryLocalTaskService();

            // The wide time range makes sure the single stored task is found whatever its date.
            TaskDTO read = query.QueryTask(new LedgerID(ledger.ID), new QueryTime(DateTime.MinValue, DateTime.MaxValue)).Data.Single();
            Assert.Equal(new[] { "巡检员", "巡检员" }, IoCHelper.GetInstance<ITaskRepository>().QueryList(new LedgerID(ledger.ID)).Single().TaskItemDataList.Select(i => i.UserName));
            Assert.Equal(ledger.Name, read.LedgerName);
            Assert.Equal(2, read.TaskItemList.Count);
            // General counts once. OK counts as normal, which is the second value, and no item is
            // critical.
            Assert.Equal(new[] { 1, 1, 0 }, new[] { read.GeneralDefectCount, read.NormalDefectCount, read.CriticalDefectCount });
            // A range that starts after the task's date finds nothing.
            Assert.Empty(query.QueryTask(new LedgerID(ledger.ID), new QueryTime(new DateTime(2024, 6, 1), DateTime.MaxValue)).Data);
            Assert.Equal(1, query.QueryLedgerTask(new LedgerID(ledger.ID), null).Data.GeneralDefectCount);

            TaskItemDTO item = read.TaskItemList.Single(i => i.PointId == ledger.InspectionPointList[0].ID);
            // Setting a user judgement of Critical on the first item's target moves the task from
            // one General to one Critical. So the user type takes the place of the system type in
            // the counts.
            item.TargetList[0].UserDefectType = DefectType.Critical;
            AppServiceResult saved = new SaveLocalTaskService().SaveTask(new SaveTaskItemRequest { TaskID = task.ID, TaskItemDTO = item });
            Assert.True(saved.IsSuccess, saved.Message);
            read = query.GetTask(new TaskID(task.ID)).Data;
            Assert.Equal(new[] { 0, 1 }, new[] { read.GeneralDefectCount, read.CriticalDefectCount });

            Assert.True(new DeleteLocalTaskService().DeleteTaskItem(new TaskItemID(task.ID, item.ID)).IsSuccess);
            // Once the first item is deleted, only the item on the second point is left.
            Assert.Equal(ledger.InspectionPointList[1].ID, query.GetTask(new TaskID(task.ID)).Data.TaskItemList.Single().PointId);
            Assert.True(new DeleteLocalTaskService().DeleteTask(new TaskID(task.ID)).IsSuccess);
            Assert.False(query.GetTask(new TaskID(task.ID)).IsSuccess);
            Assert.False(new VerifyLocalTaskService().IsTaskExist(new TaskID(task.ID)));
        }

        [Fact]
        public void Daily_RecordsSaved_CountedPerPointAndByTime_OneThenAllDeleted()
        {
            LedgerDTO ledger = SavedLedger("日常站");
            // Two records share point 0 (Critical and Attention) and one is on point 2 (OK).
            // Across all time this gives one critical, one attention and one normal, with 2
            // records on point 0.
            InspectDataDTO march = DailyRecord(ledger, 0, DefectType.Critical, new DateTime(2024, 3, 4, 10, 0, 0));
            InspectDataDTO april = DailyRecord(ledger, 0, DefectType.Attention, new DateTime(2024, 4, 4, 10, 0, 0));
            InspectDataDTO other = DailyRecord(ledger, 2, DefectType.OK, new DateTime(2024, 4, 5, 10, 0, 0));
            foreach (InspectDataDTO record in new[] { march, april, other })
            {
                AppServiceResult saved = new SaveLedgerDailyService().UpdateItemData(ledger, record);
                Assert.True(saved.IsSuccess, saved.Message);
            }
            var query = new QueryLocalLedgerDailyService();

            LedgerDailyViewDTO view = query.GetLedgerDailyView(new LedgerID(ledger.ID));
            Assert.Equal(new[] { 1, 1, 1 }, new[] { view.CriticalDefectCount, view.AttentitionCount, view.NormalCount });
            Assert.Equal(2, view.PointDailyViewList.Single(p => p.PointID == march.PointID).TotalCount);
            // The window covers only the month of the last two records, so the Critical record
            // falls outside it and the counts become 0, 1, 1.
            view = query.GetLedgerDailyView(new LedgerID(ledger.ID), new QueryTime(new DateTime(2024, 4, 1), new DateTime(2024, 5, 1)));
            Assert.Equal(new[] { 0, 1, 1 }, new[] { view.CriticalDefectCount, view.AttentitionCount, view.NormalCount });

            // A user judgement of Emergency overrides the system's Attention, moving the count
            // from attention to emergency.
            april.TargetInspectDataList[0].UserDefectType = DefectType.Emergency;
            Assert.True(new SaveLedgerDailyService().UpdateItemData(ledger, april).IsSuccess);
            Assert.Equal(new[] { 1, 0 }, new[] { query.GetLedgerDailyView(new LedgerID(ledger.ID)).EmergencyDefectCount, query.GetLedgerDailyView(new LedgerID(ledger.ID)).AttentitionCount });

            // Deleting one record leaves point 0 with 1. Deleting by ledger ID then removes every
            // record of the ledger, and the points stay listed with a total of 0.
            Assert.True(new DeleteLocalLedgerDailyService().Delete(march).IsSuccess);
            Assert.Equal(1, query.GetLedgerDailyView(new LedgerID(ledger.ID)).PointDailyViewList.Single(p => p.PointID == march.PointID).TotalCount);
            Assert.True(new DeleteLocalLedgerDailyService().Delete(new LedgerID(ledger.ID)).IsSuccess);
            Assert.Equal(0, query.GetLedgerDailyView(new LedgerID(ledger.ID)).PointDailyViewList.Sum(p => p.TotalCount));
        }

        [Fact]
        public void Statistics_CountTaskAndDailyDefectsOfALedger()
        {
            LedgerDTO ledger = SavedLedger("统计站");
            // The task puts Emergency on point 0, General on point 1 and OK on point 2. The
            // Critical daily record falls inside the year that is queried; the Attention one falls
            // before it.
            StoredTask(ledger, DefectType.Emergency, DefectType.General, DefectType.OK);
            Assert.True(new SaveLedgerDailyService().UpdateItemData(ledger, DailyRecord(ledger, 1, DefectType.Critical, new DateTime(2024, 5, 7))).IsSuccess);
            Assert.True(new SaveLedgerDailyService().UpdateItemData(ledger, DailyRecord(ledger, 1, DefectType.Attention, new DateTime(2023, 1, 1))).IsSuccess);

            var statistics = new QueryStatisticsService().GetLedgerInspectionStatistics(new LedgerID(ledger.ID), new QueryTime(new DateTime(2024, 1, 1), new DateTime(2024, 12, 31))).Data;
            Assert.Equal(ledger.Name, statistics.Ledger.Name);
            // The totals are 1 emergency, 1 critical, 1 general, 0 attention (that record is
            // outside the range) and 1 normal (the OK item), which makes 4.
            Assert.Equal(new[] { 1, 1, 1, 0, 1, 4 }, new[] { statistics.EmergencyDefectCount, statistics.CriticalDefectCount, statistics.GeneralDefectCount, statistics.AttentionCount, statistics.NormalCount, statistics.TotalCount });
            // Point 1 has two entries: the General task item and the Critical daily record.
            Assert.Equal(2, statistics.PointInspectionStaticsList.Single(p => p.PointID == ledger.InspectionPointList[1].ID).TotalCount);
        }

        [Fact]
        public void User_FirstStartRegistersTheSuperUser_ThenLoginWithRightAndWrongPassword()
        {
            // This only holds if no super user existed when the system started, so the test relies
            // on a fresh user store.
            Assert.False(TestSystem.SuperUserExistedAtStart);
            var admin = new UserDTO { Code = "admin" + Guid.NewGuid().ToString("N").Substring(0, 6), Name = "管理员", Password = "Admin123", Type = UserType.Admin };
            admin.PermissionsList.Add(new PermissionsDTO { ID = 1, Name = "台账" });
            Assert.True(new AddUserService().Add(admin).IsSuccess);
            Assert.True(QueryUserService.GetInstance().IsSuperUserExist());

            // A password that differs only in letter case is refused, and the refusal carries the
            // localized password-error message.
            AppServiceResult wrong = LoginService.Instance().Login(new LoginCommand(admin.Code, "admin123"));
            Assert.False(wrong.IsSuccess);
            Assert.Equal(LanguageUtil.GetLanguageStr("ResPswError"), wrong.Message);
            Assert.True(LoginService.Instance().Login(new LoginCommand(admin.Code, "Admin123", true)).IsSuccess);
            // After a successful login, the logged user's code and type are those of the added
            // admin.
            Assert.Equal(admin.Code, LoginService.Instance().GetLoggedUser().LocalUser.Code);
            Assert.Equal(UserType.Admin, LoginService.Instance().GetLoggedUser().LocalUser.Type);
            Assert.Equal("Admin123", PasswordUtil.Decryption(LoginService.Instance().GetLoginUser().Password));
        }

        [Fact]
        public void Preferences_LanguageTemperatureUnitAndWebPorts_SavedAndReadBack()
        {
            var settings = new SystemSettings();
            // Each setter stores its value, and a new SystemSettings reads it back, which shows
            // the values are persisted rather than kept on the instance.
            settings.SetSystemLanguageType(SystemLanguageType.English);
            settings.SetSystemTemperatureUnit(SystemTemperatureUnit.F);
            settings.SetWebApiPort(new WebApiPortDTO { ApiPort = 9100, WebSitePort = 9101 });

            var read = new SystemSettings();
            Assert.Equal(SystemLanguageType.English, read.GetSystemLanguageType());
            Assert.Equal(SystemTemperatureUnit.F, read.GetSystemTemperatureUnit());
            Assert.Equal(9101, read.GetWebApiPort().WebSitePort);
            Assert.Equal(9100, read.GetWebApiPort().ApiPort);
            // LocalizationManager is created again so it picks up the newly saved unit.
            LocalizationManager.CreateInstance();
            Assert.Equal(TemperatureUnit.Fahrenheit, LocalizationManager.GetInstance().CurrentTemperatureConverter.LocalTemperatureUnit);
            // 100 °C is 212 °F; the comparison is checked to one decimal place.
            Assert.Equal(212f, LocalizationManager.GetInstance().CurrentTemperatureConverter.CelsiurToLocal(100f), 1);

            // Celsius and Chinese are restored, and the manager is created again, so tests that
            // run afterwards see the defaults again.
            settings.SetSystemTemperatureUnit(SystemTemperatureUnit.C);
            settings.SetSystemLanguageType(SystemLanguageType.Chinese);
            LocalizationManager.CreateInstance();
        }

        [Fact]
        public void LedgerNames_ExistenceChecked_AndAZipRenamedOntoAnotherLedgersNameRefused()
        {
            LedgerDTO ledger = SavedLedger("重名站");
            Assert.True(new VerifyLocalLedgerService().ExistLedger(new LedgerName(ledger.Name)));
            Assert.False(new VerifyLocalLedgerService().ExistLedger(new LedgerName(ledger.Name + "-")));
            string exportDir = Path.Combine(TestSystem.Root, "export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(exportDir);
            // The zip keeps the ledger's original name, because it is exported before the rename.
            Assert.True(new ExportLedgerService().Export(new ExportLedgerRequest(ledger.ID, exportDir)).IsSuccess);

            string oldName = ledger.Name;
            // The ledger is renamed under the same ID, and a second ledger then takes the old
            // name, so the zip's name now belongs to someone else.
            ledger.Name = oldName + "改";
            Assert.True(new SaveLocalLedgerService().Save(ledger).IsSuccess);
            LedgerDTO other = NewLedger(oldName);
            Assert.True(new SaveLocalLedgerService().Save(other).IsSuccess);

            AppServiceResult<LedgerDTO> converted = new ConvertLedgerFileService().Convert(new ConvertLedgerFileRequest(LedgerFileType.ZIP, Path.Combine(exportDir, oldName + ".zip")));
            Assert.True(converted.IsSuccess, converted.Message);
            AppServiceResult imported = new ImportLedgerService().Import(converted.Data);
            // The import is refused with the name-conflict message, with the old name filled in
            // for "{0}", and the stored ledger keeps its new name.
            Assert.False(imported.IsSuccess);
            Assert.Equal(LanguageUtil.GetLanguageStr("ResLedgerNameNeedDelete").Replace("{0}", oldName), imported.Message);
            Assert.Equal(oldName + "改", new QueryLocalLedgerService().GetLedger(new LedgerID(ledger.ID)).Data.Name);
        }

        [Fact]
        public void Password_ChangeNeedsTheOldOneAndANewOne_LoginFollowsIt_UnknownUserRefused()
        {
            var user = new UserDTO { Code = "u" + Guid.NewGuid().ToString("N").Substring(0, 6), Name = "巡检员", Password = "old-pw", Type = UserType.User };
            Assert.True(new AddUserService().Add(user).IsSuccess);
            var service = new UpdateUserService();

            // The arguments after the user code are the new password and then the old one, both
            // encrypted. Here a wrong old password is refused.
            AppServiceResult result = service.Update(new UpdatePasswordCommand(user.Code, PasswordUtil.Encryption("new-pw"), PasswordUtil.Encryption("wrong")));
            Assert.Equal(LanguageUtil.GetLanguageStr("ResOriginalPasswordError"), result.Message);
            // A new password equal to the old one is refused with its own message.
            result = service.Update(new UpdatePasswordCommand(user.Code, PasswordUtil.Encryption("old-pw"), PasswordUtil.Encryption("old-pw")));
            Assert.Equal(LanguageUtil.GetLanguageStr("ResOriginalEqualNewPsw"), result.Message);
            Assert.True(service.Update(new UpdatePasswordCommand(user.Code, PasswordUtil.Encryption("new-pw"), PasswordUtil.Encryption("old-pw"))).IsSuccess);

            // After the change, only the new password logs in.
            Assert.False(LoginService.Instance().Login(new LoginCommand(user.Code, "old-pw")).IsSuccess);
            Assert.True(LoginService.Instance().Login(new LoginCommand(user.Code, "new-pw")).IsSuccess);
            Assert.Equal(UserType.User, LoginService.Instance().GetLoggedUser().LocalUser.Type);
            // An unknown user code is refused with a message that names that code.
            result = LoginService.Instance().Login(new LoginCommand(user.Code + "x", "new-pw"));
            Assert.Equal(LanguageUtil.GetLanguageStr("ResUserNameNotExit").Replace("{0}", user.Code + "x"), result.Message);
        }

        [Fact]
        public void MissingLedgerOrTask_RefusedWithItsMessage()
        {
            // A fresh GUID matches no stored ledger or task, and the same ID is used as a missing
            // task ID below.
            var missing = new LedgerID(Guid.NewGuid().ToString("N"));
            Assert.Equal(LanguageUtil.GetLanguageStr("ResSiteNoFound"), new QueryLocalLedgerService().GetLedger(missing).Message);
            Assert.False(new VerifyLocalLedgerService().ExistLedger(missing));
            Assert.Equal(LanguageUtil.GetLanguageStr("ResNotFoundTheLedger"), new QueryStatisticsService().GetLedgerInspectionStatistics(missing, new QueryTime(DateTime.MinValue, DateTime.MaxValue)).Message);
            Assert.Equal(LanguageUtil.GetLanguageStr("ResTaskNotExist"), new QueryLocalTaskService().GetTask(new TaskID(missing.ID)).Message);
            // Saving an item into a missing task fails with the same task-not-found message as
            // reading one.
            Assert.Equal(LanguageUtil.GetLanguageStr("ResTaskNotExist"), new SaveLocalTaskService().SaveTask(new SaveTaskItemRequest { TaskID = missing.ID, TaskItemDTO = new TaskItemDTO() }).Message);
        }

        /// <summary>
        /// IProgress that records at once (Progress&lt;T&gt; posts to the thread pool).
        /// </summary>
        class SyncProgress : IProgress<ProgressInfo>
        {
            readonly List<ProgressInfo> reports;

            public SyncProgress(List<ProgressInfo> reports)
            {
                this.reports = reports;
            }

            public void Report(ProgressInfo value)
            {
                // Reports go straight into the list the test owns, with no thread switch.
                reports.Add(value);
            }
        }
    }
}
