/*
 * Runs the data layer end to end against a real database file. Each test first calls Join so the
 * shared TestSystem start has run, then pulls repositories and services from the IoCHelper
 * container. Tests build domain objects in memory (ledgers with locations, devices and inspection
 * points, tasks, daily records, IP segments and users), save them, read them back, then update or
 * delete them. Some checks go under the repositories with raw SQL through DAOFactory to count
 * table rows directly. All tests share one database, so most of them use fresh GUIDs or random
 * suffixes to keep their rows apart.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Cache;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Device.Entity;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.DataBase.Entity;
using NORVAVAN.PdmIR.Domain.DataBase.Repository;
using NORVAVAN.PdmIR.Domain.DataBase.Service;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.File;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Service;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Preference.Repository;
using NORVAVAN.PdmIR.Domain.Preference.ValObject;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using NORVAVAN.PdmIR.Domain.User.Entity;
using NORVAVAN.PdmIR.Domain.User.Repository;
using NORVAVAN.PdmIR.Domain.User.ValObject;
using PelriBex.Dependency;
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.Dependency.Autofac;
using PelriBex.Navitir.Config;
using PelriBex.Navitir.Config.NaviTiR;
using PelriBex.Navitir.Storage;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Repository;
using PelriBex.XCloud.Repository.DataBase;
using PelriBex.XCloud.Repository.DataBase.Model;
using Xunit;

namespace NaviTiR.Tests
{
    /// <summary>
    /// The data layer on a real SQLite file in a temp folder, joined as the program joins it.
    /// </summary>
    public class DataLayerTests
    {
        /// <summary>
        /// Shared test folder; the Excel test writes its workbook here.
        /// </summary>
        static readonly string Root = TestSystem.Root;

        /// <summary>
        /// The program's start (TestSystem): container, configuration, storage, repositories, mappers, the launcher's TestConnection.
        /// </summary>
        internal static void Join()
        {
            // Every test starts with this call, so the container lookups that follow resolve only
            // after TestSystem.Start has run.
            TestSystem.Start();
        }

        [Fact]
        public void DataBase_CreatedFromNothingAtVersion6_AndUpgradeFromVersion5KeepsOneTemplateRow()
        {
            Join();
            // The database file must not have existed before start and must exist after it, so
            // start itself created it.
            Assert.False(TestSystem.DbExistedBeforeStart);
            Assert.True(File.Exists(TestSystem.DbFile));
            Admin admin = IoCHelper.GetInstance<IAdminRepository>().Get();
            Assert.Equal(6, admin.Version);
            // At version 6, CheckUpdate reports that no upgrade is pending.
            Assert.False(admin.CheckUpdate());

            var adminDAO = DAOFactory<AdminModel>.CreateDAO();
            // Raw SQL sets the stored version back to 5, which makes CheckUpdate report a pending
            // upgrade; UpdateDataBase must then bring the version back to 6.
            adminDAO.Execute("update PM_Admin set Version=5");
            Assert.True(IoCHelper.GetInstance<IAdminRepository>().Get().CheckUpdate());
            IoCHelper.GetInstance<IDataBaseService>().UpdateDataBase();
            Assert.Equal(6, IoCHelper.GetInstance<IAdminRepository>().Get().Version);
            // The expected value is a long because SQLite returns count(1) as a 64-bit integer;
            // after the upgrade exactly two template rows are expected.
            Assert.Equal(2L, adminDAO.ExecuteScalar("select count(1) from PM_ReportTemplate"));
        }

        [Fact]
        public void Ledger_SavedWithRegionEquipmentAndPoints_ReadBack_ThenPointUpdatedAndRemoved()
        {
            Join();
            // A GUID in "N" format (32 hex digits, no hyphens) keeps this ledger apart from rows
            // that other tests leave in the shared database.
            var ledger = new Ledger { ID = Guid.NewGuid().ToString("N"), Name = "220kV站", CreateDate = "2024-01-01 08:00:00" };
            ledger.LocationList.Add(new Location { ID = "L1", Name = "1号间隔", LedgerID = ledger.ID });
            ledger.DeviceList.Add(new Device { ID = "D1", Name = "主变", DeviceNo = "T1", LocationID = "L1" });
            ledger.InspectionPointList.Add(new InspectionPoint { ID = Guid.NewGuid().ToString("N"), Part = "套管", Phase = "A", LocationID = "L1", DeviceID = "D1" });
            ledger.InspectionPointList.Add(new InspectionPoint { ID = Guid.NewGuid().ToString("N"), Part = "套管", Phase = "B", LocationID = "L1", DeviceID = "D1" });

            Result<Ledger> saved = ledger.Save();
            // The Result message is passed to the assert so that a failed save shows its reason.
            Assert.True(saved.IsSuccess, saved.Message);
            Assert.True(Directory.Exists(ledger.StorageDirectory));

            var repository = IoCHelper.GetInstance<ILedgerRepository>();
            // Every read in this test sets ChacheEnable to false. The Excel test, by contrast,
            // reads with the default setting and expects the very same instance back.
            Ledger read = repository.GetLedger(new LedgerID(ledger.ID) { ChacheEnable = false });
            Assert.Equal("220kV站", read.Name);
            Assert.Equal("1号间隔", read.LocationList.Single().Name);
            Assert.Equal("T1", read.DeviceList.Single().DeviceNo);
            // Points come back in insertion order, A then B.
            Assert.Equal(new[] { "A", "B" }, read.InspectionPointList.Select(p => p.Phase));
            Assert.Equal(ledger.InspectionPointList[1].ID, read.GetInspectionPoint(new PointID(ledger.InspectionPointList[1].ID)).ID);
            Assert.Contains(repository.QueryList(), l => l.ID == ledger.ID);

            // The first point is edited and the second one dropped before a second Save. The
            // re-read must show a single point with the new part, so the save updates changed rows
            // and removes missing ones.
            ledger.InspectionPointList[0].Part = "接头";
            ledger.InspectionPointList.RemoveAt(1);
            Assert.True(ledger.Save().IsSuccess);
            read = repository.GetLedger(new LedgerID(ledger.ID) { ChacheEnable = false });
            Assert.Equal("接头", read.InspectionPointList.Single().Part);
            // GetLedgerID maps a point ID back to the ledger that owns it.
            Assert.Equal(ledger.ID, repository.GetLedgerID(new PointID(ledger.InspectionPointList[0].ID)).ID);

            Assert.True(repository.Delete(ledger).IsSuccess);
            // After Delete, GetLedger returns null for the ID instead of throwing.
            Assert.Null(repository.GetLedger(new LedgerID(ledger.ID) { ChacheEnable = false }));
        }

        [Fact]
        public void Ledger_ImportedAgain_MatchedByChecker_KeepsLocalPointIDsAndTemplates()
        {
            Join();
            // A random six-character suffix keeps the ledger name unique across runs in the shared
            // database.
            var local = new Ledger { ID = Guid.NewGuid().ToString("N"), Name = "导入站" + Guid.NewGuid().ToString("N").Substring(0, 6) };
            local.LocationList.Add(new Location { ID = "L1", Name = "间隔" });
            local.DeviceList.Add(new Device { ID = "D1", Name = "开关", LocationID = "L1" });
            // The local point lists P-CLOUD in RelationIDList, which ties it to the imported point
            // with that ID.
            local.InspectionPointList.Add(new InspectionPoint { ID = "P-LOCAL", Part = "触头", Phase = "A", LocationID = "L1", DeviceID = "D1", RelationIDList = new List<string> { "P-CLOUD" } });
            Assert.True(local.Save().IsSuccess);
            var repository = IoCHelper.GetInstance<ILedgerRepository>();
            var point = repository.GetLedger(new LedgerID(local.ID) { ChacheEnable = false }).InspectionPointList.Single();
            // The dat path and ticks are stored through UpadtePointDatTicks so the import can be
            // checked for keeping these local values.
            point.DatFilePath = Path.Combine(local.StorageDirectory, "p.dat");
            point.UpdateTicks = 42;
            Assert.True(repository.UpadtePointDatTicks(new LedgerID(local.ID), point).IsSuccess);

            // The import reuses the local ID and name but uses the FZIP source type and its own
            // location, device and point IDs.
            var imported = new Ledger(DataSourceType.FZIP) { ID = local.ID, Name = local.Name };
            imported.LocationList.Add(new Location { ID = "L9", Name = "间隔" });
            imported.DeviceList.Add(new Device { ID = "D9", Name = "开关", LocationID = "L9" });
            imported.InspectionPointList.Add(new InspectionPoint { ID = "P-CLOUD", Part = "触头2", Phase = "A", LocationID = "L9", DeviceID = "D9", DatFilePath = "cloud.dat" });
            imported.InspectionPointList.Add(new InspectionPoint { ID = "P-NEW", Part = "引线", Phase = "B", LocationID = "L9", DeviceID = "D9" });

            Result<Ledger> check = new ImportLedgerChecker().Check(imported);
            Assert.True(check.IsSuccess);
            // The checker resolves the import to the existing local ledger, and that ledger is
            // passed to SaveLedger as the target.
            Assert.Equal(local.ID, check.Data.ID);
            Assert.True(new DownloadLedgerDomainService().SaveLedger(imported, check.Data).IsSuccess);

            Ledger read = repository.GetLedger(new LedgerID(local.ID) { ChacheEnable = false });
            // A lookup by the cloud ID P-CLOUD returns the point whose ID is P-LOCAL, so the local
            // ID survives and relation IDs resolve to it.
            InspectionPoint kept = read.GetInspectionPoint(new PointID("P-CLOUD"));
            Assert.Equal("P-LOCAL", kept.ID);
            // Part takes the imported value, while UpdateTicks 42 and the local p.dat path stay;
            // the imported cloud.dat path is not used.
            Assert.Equal("触头2", kept.Part);
            Assert.Equal(42, kept.UpdateTicks);
            Assert.EndsWith("p.dat", kept.DatFilePath);
            Assert.Equal("引线", read.GetInspectionPoint(new PointID("P-NEW")).Part);
            // Two points in total: the matched one is merged rather than added twice, and P-NEW is
            // added as a new point.
            Assert.Equal(2, read.InspectionPointList.Count);
        }

        [Fact]
        public void Ledger_ReadFromExcel_GroupsRegionsAndEquipment_AndRejectsAnInvalidRow()
        {
            Join();
            var table = new DataTable();
            // Column names are resource keys, and the first row below holds their localized
            // labels.
            foreach (string key in new[] { "ResLocationName", "ResDeviceName", "ResDeviceNo", "ResPart2" })
            {
                table.Columns.Add(key);
            }
            // Header row: a leading "*" marks location, device name and part; device number has no
            // mark.
            table.Rows.Add("*" + LanguageUtil.GetLanguageStr("ResLocationName"), "*" + LanguageUtil.GetLanguageStr("ResDeviceName"), LanguageUtil.GetLanguageStr("ResDeviceNo"), "*" + LanguageUtil.GetLanguageStr("ResPart2"));
            // Two rows share the same location and device, so conversion must group them: two
            // locations, two devices, three points in row order.
            table.Rows.Add("1号间隔", "主变", "T1", "套管");
            table.Rows.Add("1号间隔", "主变", "T1", "本体");
            table.Rows.Add("2号间隔", "开关", "K2", "触头");
            var set = new DataSet();
            set.Tables.Add(table);
            string file = Path.Combine(Root, "ledger.xlsx");
            // The workbook is written over the same file each time; the third argument is passed
            // to ExcelHelper unchanged.
            ExcelHelper.WriteExcel(new FileInfo(file), set, 2);

            var repository = IoCHelper.GetInstance<ILedgerFileRepository>();
            Result<Ledger> result = repository.ConvertLedger(LedgerFile.ExcelFile(file));
            Assert.True(result.IsSuccess, result.Message);
            Assert.Equal(new[] { "1号间隔", "2号间隔" }, result.Data.LocationList.Select(l => l.Name));
            Assert.Equal(new[] { "T1", "K2" }, result.Data.DeviceList.Select(d => d.DeviceNo));
            Assert.Equal(new[] { "套管", "本体", "触头" }, result.Data.InspectionPointList.Select(p => p.Part));
            // GetLedger returns the very instance produced by ConvertLedger, so the converted
            // ledger is held by the repository under its ID.
            Assert.Same(result.Data, repository.GetLedger(new LedgerID(result.Data.ID)));

            // With this row appended, the whole conversion is expected to fail, even though the
            // first three rows are still valid.
            table.Rows.Add("3号间隔", "刀闸", "", "触头/引线");
            ExcelHelper.WriteExcel(new FileInfo(file), set, 2);
            Assert.False(repository.ConvertLedger(LedgerFile.ExcelFile(file)).IsSuccess);
        }

        [Fact]
        public void Task_WithItemsRoisAndAttachments_SavedQueriedDeleted()
        {
            Join();
            string taskID = Guid.NewGuid().ToString("N");
            var item = new TaskItemData
            {
                ID = Guid.NewGuid().ToString("N"),
                TaskID = taskID,
                PointID = "P1",
                Weather = "晴",
                Temperature = 25.5f,
                IRPath = "a-IR.jpg",
                DCPath = "a-DC.jpg",
                ShotDate = new DateTime(2024, 5, 6, 7, 8, 9),
                ModifiedDate = new DateTime(2024, 5, 6, 7, 8, 9),
                TargetList = new List<TargetData>(),
                AttachmentList = new List<AttachData>()
            };
            // R1 carries a system defect of General and R2 a user defect of Critical; the item's
            // DefectResult is checked against this pair below.
            item.TargetList.Add(new TargetData { ID = "1", TaskItemID = item.ID, Name = "R1", MaxTemperature = 80.5f, MinTemperature = 20f, SystemDefectType = DefectType.General });
            item.TargetList.Add(new TargetData { ID = "2", TaskItemID = item.ID, Name = "R2", MaxTemperature = 95f, MinTemperature = 21f, UserDefectType = DefectType.Critical });
            // The attachments are added with IDs 1 then 2; the read-back is expected to list them
            // as 2, 1.
            item.AttachmentList.Add(new AttachData { ID = 1, TaskItemID = item.ID, IRPath = "b-IR.jpg", DCPath = "b-DC.jpg", ShotDate = item.ShotDate });
            item.AttachmentList.Add(new AttachData { ID = 2, TaskItemID = item.ID, IRPath = "c-IR.jpg", DCPath = "c-DC.jpg", ShotDate = item.ShotDate });
            var task = new TaskData { ID = taskID, Name = "巡检任务", CreatedDate = new DateTime(2024, 5, 6), LedgerID = "LEDGER-T", TaskItemDataList = new List<TaskItemData> { item } };

            var repository = IoCHelper.GetInstance<ITaskRepository>();
            var cache = IoCHelper.GetInstance<ICacheProvider>();
            Assert.True(repository.Save(task).IsSuccess);
            // The cached TaskData under this ID is removed before each re-read, so the assertions
            // see what the repository loads and not the object held in memory.
            cache.Remove<TaskData>(new CacheDataKey(taskID));

            TaskData read = repository.QueryList(new LedgerID("LEDGER-T")).Single();
            TaskItemData readItem = read.TaskItemDataList.Single();
            Assert.Equal("巡检任务", read.Name);
            Assert.Equal(item.ShotDate, readItem.ShotDate);
            Assert.Equal(new[] { "R1", "R2" }, readItem.TargetList.Select(t => t.Name));
            // With both targets present the item reads back Critical; once R2 is removed below, it
            // reads back General.
            Assert.Equal(DefectType.Critical, readItem.DefectResult);
            Assert.Equal(new[] { 2, 1 }, readItem.AttachmentList.Select(a => a.ID));
            // EndsWith allows the stored path to carry a prefix in front of the file name.
            Assert.EndsWith("c-IR.jpg", readItem.AttachmentList[0].IRPath);
            Assert.Equal(1, read.GetCriticalCount());

            readItem.TargetList.RemoveAt(1);
            // UpdateTaskItem goes through the TaskData that was read back, and the saved ROI list
            // must shrink to R1 only.
            Assert.True(read.UpdateTaskItem(readItem).IsSuccess);
            cache.Remove<TaskData>(new CacheDataKey(taskID));
            Assert.Equal(DefectType.General, repository.GetTask(new TaskID(taskID)).TaskItemDataList.Single().DefectResult);

            Assert.True(repository.Delete(repository.GetTask(new TaskID(taskID))).IsSuccess);
            // Once deleted, the task lookup returns null.
            Assert.Null(repository.GetTask(new TaskID(taskID)));
            // Raw counts on the ROI and Ex tables check that deleting the task also removed the
            // item's child rows; the item ID is a hex GUID placed into the SQL text.
            Assert.Equal(0L, DAOFactory<TaskItemRoiModel>.CreateDAO().ExecuteScalar("select count(1) from PM_TaskItemROI where TaskItemUUID='" + item.ID + "'"));
            Assert.Equal(0L, DAOFactory<TaskItemExModel>.CreateDAO().ExecuteScalar("select count(1) from PM_TaskItemEx where TaskItemUUID='" + item.ID + "'"));
        }

        [Fact]
        public void Daily_SavedForAPoint_ReadBackWithTargets_AndFilteredByShotTime()
        {
            Join();
            var ledger = new Ledger { ID = Guid.NewGuid().ToString("N"), Name = "日常站" };
            ledger.LocationList.Add(new Location { ID = "L1", Name = "间隔" });
            ledger.DeviceList.Add(new Device { ID = "D1", Name = "刀闸", LocationID = "L1" });
            ledger.InspectionPointList.Add(new InspectionPoint { ID = Guid.NewGuid().ToString("N"), Part = "触头", LocationID = "L1", DeviceID = "D1" });
            Assert.True(ledger.Save().IsSuccess);
            var daily = new DailyInspectData
            {
                ID = Guid.NewGuid().ToString("N"),
                PointID = ledger.InspectionPointList[0].ID,
                IRPath = "d-IR.jpg",
                DCPath = "d-DC.jpg",
                ShotDateTime = new DateTime(2024, 3, 4, 10, 0, 0),
                TargetList = new List<TargetData> { new TargetData { ID = "1", Name = "R1", MaxTemperature = 70f, SystemDefectType = DefectType.Attention } },
                AttachmentList = new List<AttachData>()
            };

            var repository = IoCHelper.GetInstance<ILedgerDailyRepository>();
            // This repository's Save returns a bool rather than a Result.
            Assert.True(repository.Save(ledger, daily));
            // Daily data is grouped per point: one point here, holding one record.
            DailyInspectData read = repository.GetLedgerDailyData(ledger).PointDailyDataList.Single().InspectDataList.Single();
            Assert.Equal(daily.ShotDateTime, read.ShotDateTime);
            // The single target's system defect of Attention becomes the record's DefectResult.
            Assert.Equal(DefectType.Attention, read.DefectResult);
            // The shot at 10:00 on 4 March falls inside 4 to 5 March but not inside 5 to 6 March.
            // Outside the range the point entry is still returned, with an empty list.
            Assert.Single(repository.GetLedgerDailyData(ledger, new QueryTime(new DateTime(2024, 3, 4), new DateTime(2024, 3, 5))).PointDailyDataList.Single().InspectDataList);
            Assert.Empty(repository.GetLedgerDailyData(ledger, new QueryTime(new DateTime(2024, 3, 5), new DateTime(2024, 3, 6))).PointDailyDataList.Single().InspectDataList);
        }

        [Fact]
        public void IPSegment_AddedUpdatedByKeyAndDeleted()
        {
            Join();
            var repository = IoCHelper.GetInstance<IIPSegmentRepository>();
            var segment = new IPSegment { ID = Guid.NewGuid().ToString("N"), IPBegin = "127.0.0.1", IPEnd = "127.0.0.10" };
            Assert.True(repository.Add(segment));
            segment.IPEnd = "127.0.0.20";
            // Update matches the segment by its ID and replaces IPEnd.
            Assert.True(repository.Update(segment));
            Assert.Equal("127.0.0.20", repository.Get(new IPSegmentID(segment.ID)).IPEnd);
            // Exactly one listed segment has this ID, so Add and Update did not create a
            // duplicate.
            Assert.Single(repository.QueryList(), s => s.ID == segment.ID);

            Assert.True(repository.Delete(segment));
            Assert.DoesNotContain(repository.QueryList(), s => s.ID == segment.ID);
        }

        [Fact]
        public void User_SavedWithMenusAndFound()
        {
            Join();
            var repository = IoCHelper.GetInstance<IUserRepository>();
            // The "u" prefix plus eight hex characters gives a fresh user code each run.
            var user = new LocalUser { UserCode = "u" + Guid.NewGuid().ToString("N").Substring(0, 8), UserName = "巡检员", Password = "pw", MenuList = new List<Menu> { new Menu { ID = 2 }, new Menu { ID = 3 } } };
            Assert.True(repository.Save(user).IsSuccess);

            LocalUser found = repository.GetLocalUser(new UserCode(user.UserCode));
            Assert.Equal("巡检员", found.UserName);
            // The IDs are sorted before comparing, because the test does not rely on the stored
            // order of menus.
            Assert.Equal(new[] { 2, 3 }, found.MenuList.Select(m => m.ID).OrderBy(i => i));

            user.MenuList = new List<Menu> { new Menu { ID = 1 } };
            Assert.True(repository.Save(user).IsSuccess);
            // Saving again with a single menu replaces the old list instead of merging with it:
            // only ID 1 remains.
            Assert.Equal(new[] { 1 }, repository.GetLocalUser(new UserCode(user.UserCode)).MenuList.Select(m => m.ID));
            Assert.Contains(repository.Query(), u => u.UserCode == user.UserCode);
        }
    }
}
