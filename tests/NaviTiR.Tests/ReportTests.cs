/*
 * Generates Word reports from the shipped templates and reads the .docx back with OpenXml to check
 * its text and pictures. Join starts the program and copies the templates once into the test's own
 * folder. Each test saves a ledger and its task or daily records through the repositories, writes
 * real JPEGs where the records' IR paths point, and drives a report controller through a minimal
 * report window. ReadReport gathers text and picture counts from the report and from every
 * document merged into it. A last test imports a template zip and checks the rules for duplicate
 * names and a missing manifest.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Report.Request;
using NORVAVAN.PdmIR.Application.Report.Service;
using NORVAVAN.PdmIR.Application.Service.Report;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Cache;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Report.Repository;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Report;
using PelriBex.Navitir.Controller.ViewModel.Report;
using PelriBex.Navitir.Controller.VO.Report;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.XCloud.Report;
using PelriBex.XCloud.Report.DataBase.Model;
using Xunit;

// The program's container and database connections are process-wide: test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NaviTiR.Tests
{
    /// <summary>
    /// Word reports (010) from the templates shipped in Template/, filled through the DocX stand-in; the .docx read back with OpenXml.
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// Under TestSystem.Root, so the generated documents and imported zips stay with the test
        /// system's files.
        /// </summary>
        static readonly string Root = Path.Combine(TestSystem.Root, "report");

        /// <summary>
        /// The program's start (TestSystem), with the shipped templates copied to a folder of the test's own.
        /// </summary>
        internal static void Join()
        {
            TestSystem.Start();
            // The templates are copied only the first time; later calls in the same run reuse the
            // folder.
            if (!Directory.Exists(Root))
            {
                Directory.CreateDirectory(Path.Combine(Root, "Template"));
                foreach (var file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template")))
                {
                    File.Copy(file, Path.Combine(Root, "Template", Path.GetFileName(file)));
                }
                Consts.ReportTemplate = Path.Combine(Root, "Template");
            }
        }

        /// <summary>
        /// A ledger with one region, one equipment and two points, saved as the program saves it.
        /// </summary>
        static Ledger SavedLedger()
        {
            // Saved through the ledger's own Save, so the report reads it from the same storage
            // the program uses. The part names of points A and B let a point report show one and
            // not the other.
            var ledger = new Ledger { ID = Guid.NewGuid().ToString("N"), Name = "110kV东郊变电站", ModifiedDate = "2024-05-01 08:00:00" };
            ledger.LocationList.Add(new Location { ID = "R1", Name = "1号主变间隔", LedgerID = ledger.ID });
            ledger.DeviceList.Add(new Device { ID = "E1", Name = "1号主变", DeviceNo = "T1", LocationID = "R1" });
            ledger.InspectionPointList.Add(new InspectionPoint { ID = Guid.NewGuid().ToString("N"), Part = "高压套管", Phase = "A", DeviceID = "E1", LocationID = "R1" });
            ledger.InspectionPointList.Add(new InspectionPoint { ID = Guid.NewGuid().ToString("N"), Part = "低压套管", Phase = "B", DeviceID = "E1", LocationID = "R1" });
            Assert.True(ledger.Save().IsSuccess);
            return ledger;
        }

        /// <summary>
        /// The IR file of a record, where the storage keeps it.
        /// </summary>
        internal static void IRImage(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // A blank 64×48 bitmap saved as JPEG gives the report a real image file to embed.
            using (var bitmap = new Bitmap(64, 48))
            {
                bitmap.Save(path, ImageFormat.Jpeg);
            }
        }

        static List<TargetData> Targets(string itemID, float maxKelvin)
        {
            // Temperatures are in kelvin and the minimum is fixed at 293.15 K; a maximum of 308.4
            // K prints as 35.25 °C.
            return new List<TargetData> { new TargetData { ID = "1", TaskItemID = itemID, Name = "R1", MaxTemperature = maxKelvin, MinTemperature = 293.15f } };
        }

        /// <summary>
        /// The text of the report and of the documents merged into it (altChunks), and the number of pictures in them.
        /// </summary>
        internal static string ReadReport(string path, out int pictures)
        {
            // Opened read-only; the text of the whole body is taken at once with InnerText.
            using (var doc = WordprocessingDocument.Open(path, false))
            {
                var main = doc.MainDocumentPart;
                var text = new StringBuilder(main.Document.Body.InnerText);
                pictures = main.Document.Body.Descendants<Drawing>().Count();
                foreach (var chunk in main.Document.Body.Descendants<AltChunk>())
                {
                    // Each merged part is copied to its own file under Root and read recursively,
                    // so chunks inside chunks count too, and their pictures add to the total.
                    var chunkPath = Path.Combine(Root, Guid.NewGuid().ToString("N") + ".docx");
                    using (var source = main.GetPartById(chunk.Id).GetStream())
                    using (var target = File.Create(chunkPath))
                    {
                        source.CopyTo(target);
                    }
                    text.Append(ReadReport(chunkPath, out int chunkPictures));
                    pictures += chunkPictures;
                }
                return text.ToString();
            }
        }

        /// <summary>
        /// The report window (ReportManagerForm) as it serves the controllers: the templates loaded, one chosen, the .docx chosen in its save dialog.
        /// </summary>
        class ReportWindow : IReportManagerViewModel
        {
            public List<ReportTemplateVO> Templates;
            public string Key;
            public string Message;

            /// <summary>
            /// Write-only, as the controller only sets it; LoadData must run first, since the
            /// selected template is looked up in this list by Key.
            /// </summary>
            public List<ReportTemplateVO> ReportTemplateList { set { Templates = value; } }
            /// <summary>
            /// Null when no loaded template has the key.
            /// </summary>
            public ReportTemplateVO SelectReportTemplateVO => Templates.Find(t => t.Key == Key);
            public string SelectedPath { get; set; }
            public void ShowMessage(string message) { Message = message; }
        }

        static void Generate(ReportManagerBaseController controller, string template, string saveFilePath)
        {
            var window = new ReportWindow { Key = template, SelectedPath = saveFilePath };
            controller.BindView(window);
            controller.LoadData();
            controller.GerenateReport();
            // A message shown means the controller reported a failure, even if some file was
            // written.
            Assert.Null(window.Message);
            Assert.True(File.Exists(saveFilePath));
        }

        [Fact]
        public void TaskReport_FromShippedTemplate_HoldsLedgerPointsTemperaturesAndImages()
        {
            Join();
            var ledger = SavedLedger();
            var shot = new DateTime(2024, 5, 2, 9, 0, 0);
            var task = new TaskData { ID = Guid.NewGuid().ToString("N"), Name = "五月例行检测", LedgerID = ledger.ID, CreatedDate = shot, TaskItemDataList = new List<TaskItemData>() };
            // Two records with maxima of 308.4 and 314.9 K, which print as 35.25 and 41.75 °C.
            for (int i = 0; i < 2; i++)
            {
                var id = Guid.NewGuid().ToString("N");
                task.TaskItemDataList.Add(new TaskItemData
                {
                    ID = id, TaskID = task.ID, PointID = ledger.InspectionPointList[i].ID, IRPath = "I" + i + "-IR.jpg", DCPath = "I" + i + "-DC.jpg",
                    ShotDate = shot, ModifiedDate = shot, TargetList = Targets(id, 308.4f + 6.5f * i), AttachmentList = new List<AttachData>()
                });
            }
            Assert.True(IoCHelper.GetInstance<ITaskRepository>().Save(task).IsSuccess);
            // The cache is cleared so GetTask reads the stored paths, which is where the IR files
            // must go.
            IoCHelper.GetInstance<ICacheProvider>().Remove<TaskData>(new CacheDataKey(task.ID));

            // The camera's IR files, where the task's records name them.
            IoCHelper.GetInstance<ITaskRepository>().GetTask(new TaskID(task.ID)).TaskItemDataList.ForEach(item => IRImage(item.IRPath));
            string saveFilePath = Path.Combine(Root, "task.docx");

            Generate(new ReportManagerTaskController(new List<string> { task.ID }), "ResTaskReport", saveFilePath);

            var text = ReadReport(saveFilePath, out int pictures);
            Assert.Contains("五月例行检测", text);
            Assert.Contains("110kV东郊变电站", text);
            Assert.Contains("高压套管", text);
            Assert.Contains("低压套管", text);
            Assert.Contains("35.25", text);
            Assert.Contains("41.75", text);
            // One picture for each of the two records.
            Assert.Equal(2, pictures);
        }

        [Fact]
        public void TaskReport_WithARecordThatHasNoTargets_IsStillMade()
        {
            Join();
            var ledger = SavedLedger();
            var shot = new DateTime(2024, 5, 2, 9, 0, 0);
            var task = new TaskData { ID = Guid.NewGuid().ToString("N"), Name = "无区域检测", LedgerID = ledger.ID, CreatedDate = shot, TaskItemDataList = new List<TaskItemData>() };
            // A record whose target list is empty; the report must still be made and still name
            // the point.
            task.TaskItemDataList.Add(new TaskItemData
            {
                ID = Guid.NewGuid().ToString("N"), TaskID = task.ID, PointID = ledger.InspectionPointList[0].ID, IRPath = "N-IR.jpg", DCPath = "N-DC.jpg",
                ShotDate = shot, ModifiedDate = shot, TargetList = new List<TargetData>(), AttachmentList = new List<AttachData>()
            });
            Assert.True(IoCHelper.GetInstance<ITaskRepository>().Save(task).IsSuccess);
            IoCHelper.GetInstance<ICacheProvider>().Remove<TaskData>(new CacheDataKey(task.ID));
            IoCHelper.GetInstance<ITaskRepository>().GetTask(new TaskID(task.ID)).TaskItemDataList.ForEach(i => IRImage(i.IRPath));
            string saveFilePath = Path.Combine(Root, "task-no-targets.docx");

            Generate(new ReportManagerTaskController(new List<string> { task.ID }), "ResTaskReport", saveFilePath);

            Assert.Contains("高压套管", ReadReport(saveFilePath, out _));
        }

        [Fact]
        public void PointInspectionReport_FromShippedTemplate_HoldsLedgerPointTemperaturesAndImages()
        {
            Join();
            var ledger = SavedLedger();
            var point = ledger.InspectionPointList[1];
            // Two daily records for point B, shot on consecutive days and given the same
            // temperatures as the task report's records.
            for (int i = 0; i < 2; i++)
            {
                var id = Guid.NewGuid().ToString("N");
                Assert.True(IoCHelper.GetInstance<ILedgerDailyRepository>().Save(ledger, new DailyInspectData
                {
                    ID = id, PointID = point.ID, IRPath = "D" + i + "-IR.jpg", DCPath = "D" + i + "-DC.jpg",
                    ShotDateTime = new DateTime(2024, 5, 3 + i, 9, 0, 0), TargetList = Targets(id, 308.4f + 6.5f * i), AttachmentList = new List<AttachData>()
                }));
            }

            // The camera's IR files, where the records name them.
            var queryTime = new QueryTime(DateTime.MinValue, DateTime.MaxValue);
            // The records are read through the report's own data repository, whose IR paths are
            // the ones the report will load.
            IoCHelper.GetInstance<IReportDataRepository>().GetInspectionData(new PointID(point.ID), queryTime).ForEach(data => IRImage(data.IRPath));
            string saveFilePath = Path.Combine(Root, "point.docx");

            Generate(new ReportManagerController(ledger.ID, point.ID, queryTime), "ResPointInspectionReport", saveFilePath);

            var text = ReadReport(saveFilePath, out int pictures);
            Assert.Contains("110kV东郊变电站", text);
            Assert.Contains("低压套管", text);
            Assert.DoesNotContain("高压套管", text);
            // The second record's shot time (i = 1), printed to the second.
            Assert.Contains("2024-05-04 09:00:00", text);
            Assert.Contains("35.25", text);
            Assert.Contains("41.75", text);
            Assert.Equal(2, pictures);
        }

        /// <summary>
        /// A zip holding a template manifest (and the file it names), as a user imports it.
        /// </summary>
        static string TemplateZip(string name, string manifest)
        {
            // Each zip gets its own folder, named after the zip, for its contents.
            var folder = Path.Combine(Root, Path.GetFileNameWithoutExtension(name));
            Directory.CreateDirectory(folder);
            var files = new List<string> { Path.Combine(folder, "Cover.docx") };
            // An empty Cover.docx is enough, as the import only checks that the manifest and its
            // named files are present.
            File.WriteAllText(files[0], "");
            // With a null manifest the zip holds only the cover, which the import must refuse.
            if (manifest != null)
            {
                files.Add(Path.Combine(folder, "template.json"));
                File.WriteAllText(files[1], manifest);
            }
            var path = Path.Combine(Root, name);
            Assert.True(ZipHelper.Zip(files, path));
            return path;
        }

        [Fact]
        public void ImportTemplate_AddsItToTheList_ThenRefusesTheSameNameAndAZipWithoutManifest()
        {
            Join();
            var query = new QueryReportTemplateService();
            // Counts the task templates (type 1) first, so the check does not depend on how many
            // are already in the shared database.
            int before = query.QueryList(new ReportType(1)).Count;
            var zip = TemplateZip("自定义任务报告.zip", "{\"Name\":\"自定义任务报告.zip\",\"ReportType\":1,\"Images\":[],\"CoverTemplates\":[\"Cover.docx\"],\"DataTemplates\":[],\"LastTemplates\":[]}");

            AppServiceResult imported = new ImportReportTemplateService().Import(zip);

            Assert.True(imported.IsSuccess, imported.Message);
            Assert.True(File.Exists(Path.Combine(Consts.ReportTemplate, "自定义任务报告.zip")));
            var list = query.QueryList(new ReportType(1));
            Assert.Equal(before + 1, list.Count);
            // Every task template, the new one included, is expected to carry the ResTaskReport
            // key as its name.
            Assert.All(list, t => Assert.Equal("ResTaskReport", t.Name));
            // A second import of the same zip is refused with ResFileExist, and a zip without a
            // manifest with ResFileFormatError; neither one adds a row.
            Assert.Equal(LanguageUtil.GetLanguageStr("ResFileExist"), new ImportReportTemplateService().Import(zip).Message);
            Assert.Equal(LanguageUtil.GetLanguageStr("ResFileFormatError"), new ImportReportTemplateService().Import(TemplateZip("empty.zip", null)).Message);
            Assert.Equal(before + 1, query.QueryList(new ReportType(1)).Count);
            // The test database is shared with DataLayerTests, which counts the seeded rows.
            DAOFactory<ReportTemplateModel>.CreateDAO().Delete(new ReportTemplateModel { Name = "自定义任务报告.zip" });
        }
    }
}
