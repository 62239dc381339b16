using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Application.Ledger.ValObject;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Helper;
using Xunit;

namespace NaviTiR.Tests
{
    /// <summary>
    /// The application services (003), each job through the services as the program joins them (TestSystem).
    /// </summary>
    public class ApplicationTests
    {
        public ApplicationTests()
        {
            TestSystem.Start();
        }

        /// <summary>
        /// A ledger as the ledger screens build it: two regions, two equipments, three points.
        /// </summary>
        static LedgerDTO NewLedger(string name)
        {
            var ledger = new LedgerDTO { ID = Guid.NewGuid().ToString("N"), Name = name, CreateDate = "2024-01-01 08:00:00", ModifiedDate = "2024-01-01 08:00:00" };
            ledger.LocationList.Add(new LocationDTO { ID = Guid.NewGuid().ToString("N"), Name = "1号间隔", LedgerID = ledger.ID });
            ledger.LocationList.Add(new LocationDTO { ID = Guid.NewGuid().ToString("N"), Name = "2号间隔", LedgerID = ledger.ID });
            ledger.DeviceList.Add(new DeviceDTO { ID = Guid.NewGuid().ToString("N"), Name = "主变", DeviceNo = "T1", LocationID = ledger.LocationList[0].ID });
            ledger.DeviceList.Add(new DeviceDTO { ID = Guid.NewGuid().ToString("N"), Name = "开关", DeviceNo = "K2", LocationID = ledger.LocationList[1].ID });
            foreach (var point in new[] { Tuple.Create(0, "A", "套管"), Tuple.Create(0, "B", "套管"), Tuple.Create(1, "", "触头") })
            {
                DeviceDTO device = ledger.DeviceList[point.Item1];
                ledger.InspectionPointList.Add(new InspectionPointDTO { ID = Guid.NewGuid().ToString("N"), Phase = point.Item2, Part = point.Item3, DeviceID = device.ID, LocationID = device.LocationID });
            }
            return ledger;
        }

        static LedgerDTO SavedLedger(string name)
        {
            LedgerDTO ledger = NewLedger(name + Guid.NewGuid().ToString("N").Substring(0, 6));
            AppServiceResult saved = new SaveLocalLedgerService().Save(ledger);
            Assert.True(saved.IsSuccess, saved.Message);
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
            Assert.Equal(new[] { 2, 1 }, read.LocationList.Select(l => l.InspectPointCount));
            DeviceDTO transformer = read.DeviceList.Single(d => d.LocationID == read.LocationList[0].ID);
            Assert.Equal("T1", transformer.DeviceNo);
            Assert.Equal(new[] { "A-套管", "B-套管" }, transformer.InspectionPointList.Select(p => p.GetPointName()));
            Assert.Contains(query.QueryLedgerInfo().Data, l => l.ID == ledger.ID && l.InspectPointCount == 3);
            Assert.True(new VerifyLocalLedgerService().ExistLedger(new LedgerName(ledger.Name)));

            read.Name = ledger.Name + "改";
            read.DeviceList[1].Name = "刀闸";
            read.InspectionPointList.RemoveAll(p => p.Phase == "B");
            Assert.True(new SaveLocalLedgerService().Save(read).IsSuccess);
            read = query.GetLedger(new LedgerID(ledger.ID)).Data;
            Assert.Equal(ledger.Name + "改", read.Name);
            Assert.Equal("刀闸", read.DeviceList[1].Name);
            Assert.Equal(new[] { "A-套管", "触头" }, read.InspectionPointList.Select(p => p.GetPointName()));

            Assert.True(new DeleteLocalLedgerService().Delete(new DeleteLedgerRequest(ledger.ID)).IsSuccess);
            Assert.False(query.GetLedger(new LedgerID(ledger.ID)).IsSuccess);
            Assert.DoesNotContain(query.QueryLedgerInfo().Data, l => l.ID == ledger.ID);
        }

        [Fact]
        public void Ledger_ImportedFromExcel_ExportedToZip_DeletedAndImportedBackFromTheZip()
        {
            var table = new DataTable();
            foreach (string key in new[] { "ResLocationName", "ResDeviceName", "ResDeviceNo", "ResPart2" })
            {
                table.Columns.Add(key);
            }
            table.Rows.Add("*" + LanguageUtil.GetLanguageStr("ResLocationName"), "*" + LanguageUtil.GetLanguageStr("ResDeviceName"), LanguageUtil.GetLanguageStr("ResDeviceNo"), "*" + LanguageUtil.GetLanguageStr("ResPart2"));
            table.Rows.Add("1号间隔", "主变", "T1", "套管");
            table.Rows.Add("1号间隔", "主变", "T1", "本体");
            table.Rows.Add("2号间隔", "开关", "K2", "触头");
            var set = new DataSet();
            set.Tables.Add(table);
            string name = LanguageUtil.GetLanguageStr("ResDefaultLedger");
            string excel = Path.Combine(TestSystem.Root, "ledger-import.xlsx");
            ExcelHelper.WriteExcel(new FileInfo(excel), set, 2);

            AppServiceResult<LedgerDTO> converted = new ConvertLedgerFileService().Convert(new ConvertLedgerFileRequest(LedgerFileType.EXCEL, excel));
            Assert.True(converted.IsSuccess, converted.Message);
            Assert.Equal(name, converted.Data.Name);
            AppServiceResult imported = new ImportLedgerService().Import(converted.Data);
            Assert.True(imported.IsSuccess, imported.Message);
            LedgerDTO local = new QueryLocalLedgerService().QueryLedger().Data.Single(l => l.Name == name);
            Assert.Equal(new[] { "套管", "本体", "触头" }, local.InspectionPointList.Select(p => p.Part));

            string exportDir = Path.Combine(TestSystem.Root, "export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(exportDir);
            AppServiceResult exported = new ExportLedgerService().Export(new ExportLedgerRequest(local.ID, exportDir));
            Assert.True(exported.IsSuccess, exported.Message);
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
            Assert.Equal(local.InspectionPointList.Select(p => p.ID + p.Part), back.InspectionPointList.Select(p => p.ID + p.Part));
        }

        [Fact]
        public void QRCodes_OneImagePerEquipment_InLedgerAndRegionFolders()
        {
            LedgerDTO ledger = SavedLedger("二维码站");
            string dir = Path.Combine(TestSystem.Root, "qr-" + Guid.NewGuid().ToString("N"));
            var reports = new List<ProgressInfo>();
            AppServiceResult result = GenerateQRCodeService.GetInstance().Generate(new GenerateQRCodeRequest(ledger.ID, dir), new TaskProcess(new SyncProgress(reports)));
            Assert.True(result.IsSuccess, result.Message);

            string transformer = Path.Combine(dir, ledger.Name, "1号间隔", "主变.jpg");
            Assert.True(File.Exists(transformer));
            Assert.True(File.Exists(Path.Combine(dir, ledger.Name, "2号间隔", "开关.jpg")));
            using (var image = System.Drawing.Image.FromFile(transformer))
            {
                Assert.Equal(400, image.Width);
            }
            Assert.Equal(2, reports.Count);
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
                reports.Add(value);
            }
        }
    }
}
