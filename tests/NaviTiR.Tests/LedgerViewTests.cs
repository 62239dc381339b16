/*
 * Drives the ledger screens end to end through their controllers. Each window is replaced by a
 * small class that records what the controller writes to it and answers prompts with fixed values.
 * A controller opens a child window by calling a Show or Open method on its view; the tests set
 * delegates on the view, or capture the child controller, and then bind, load and act on it
 * themselves. One top-level call can therefore walk through a whole chain of forms. The tests
 * cover adding a local ledger and refusing a duplicate name, upload to the cloud and download
 * back, import from an Excel template and from an exported zip, and the home page statistics with
 * a point's records.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.Main;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Main;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using OfficeOpenXml;
using Xunit;
using LedgerTestPointVO = PelriBex.Navitir.Controller.VO.Ledger.LedgerTestPointVO;

namespace NaviTiR.Tests
{
    /// <summary>
    /// The ledger-management and home jobs through their root controllers (LedgerLocalController,
    /// LedgerCloudController, MainLedgerController), each view a small recording implementation of its interface.
    /// </summary>
    public class LedgerViewTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so TestSystem.Start runs before
        /// every test here.
        /// </summary>
        public LedgerViewTests()
        {
            TestSystem.Start();
        }

        /// <summary>
        /// Stands in for both the local and the cloud ledger list. The child-form delegates default
        /// to declining or doing nothing, so a test sets only those for the forms it walks through.
        /// Confirmations always answer yes, and the cloud login form always reports false.
        /// </summary>
        class LedgerListView : ILedgerLocalViewModel, ILedgerCloudViewModel
        {
            public List<LedgerVO> Ledgers;
            public List<string> Messages = new List<string>();
            public Func<SiteBaseController, bool> SiteForm = c => false;
            public Func<LedgerDetailBaseController, bool> LedgerForm = c => false;
            public Action<LedgeUploadController> UploadForm = c => { };
            public Action<LedgerDownloadController> DownloadForm = c => { };
            public List<LedgerVO> LedgerVOs { set { Ledgers = value; } }
            public List<LedgerVO> CheckedLedgerVOs { get; set; } = new List<LedgerVO>();
            public LedgerVO SelectLedgerVO { get; set; }
            public string SearchText { get; set; } = "";
            public bool LoginStatus { get; set; }
            public void ShowMessage(string message) { Messages.Add(message); }
            public bool AskYesORNo(string message) { return true; }
            public bool AskOKORCancel(string message) { return true; }
            public bool ShowCloudLoginForm() { return false; }
            public bool ShowAddSiteForm(SiteBaseController controller) { return SiteForm(controller); }
            public bool ShowAddLedgerForm(LedgerDetailBaseController controller) { return LedgerForm(controller); }
            /// <summary>
            /// Implemented explicitly because the cloud interface's method takes the same parameter
            /// but returns void, and C# cannot overload on return type alone; both versions run the
            /// same LedgerForm delegate.
            /// </summary>
            void ILedgerCloudViewModel.ShowAddLedgerForm(LedgerDetailBaseController controller) { LedgerForm(controller); }
            public void ShowLedgerUploadForm(LedgeUploadController controller) { UploadForm(controller); }
            public void ShowSynLedgerResultForm(UploadLedgerController controller) { }
            /// <summary>
            /// Runs the action at once on the calling thread, so any synchronisation has finished
            /// when the controller's call returns.
            /// </summary>
            public void ShowSynForm(Action<TaskProcess> action, TaskProcess taskProcess, string title) { action(taskProcess); }
            public void ShowLedgerDownLoadForm(LedgerDownloadController controller) { DownloadForm(controller); }
            public void OpenSynLedgerResultForm(SynLedgerBaseController controller) { }
        }

        /// <summary>
        /// Collects every error the site controller reports, so a test can assert the exact list.
        /// </summary>
        class SiteView : IAddSiteViewModel
        {
            public List<string> Errors = new List<string>();
            public string Title { set { } }
            public AddSiteVO AddSite { get; set; }
            public void ShowErrorMessage(string message) { Errors.Add(message); }
        }

        /// <summary>
        /// Stands in for the ledger detail window. Saved turns true only through OnSucceed, and
        /// Closed only through CloseForm. The equipment form is the only child form it walks
        /// through; the other bool-returning child forms report false.
        /// </summary>
        class LedgerDetailView : IAddLedgerViewModel
        {
            public LedgerTreeVO Tree;
            public List<string> Messages = new List<string>();
            public bool Saved;
            public bool Closed;
            public LedgerTreeVO LedgerTreeData { set { Tree = value; } }
            public TreeNodeTag SelectedTreeNodeTag { get; set; }
            public SelectLedgerTreeVO SelectLedgerTree { get; set; } = new SelectLedgerTreeVO { Type = TreeNodeType.Site };
            public List<LedgerTestPointVO> TestPointList { set { } }
            public LedgerTestPointVO SelectTestPoint { get; set; }
            public void SetSelectedTreeItem(LedgerTreeItemVO selectedItem) { }
            public string SearchText { get; set; } = "";
            public string MenuTitle { set { } }
            public string BtnSaveTitle { set { } }
            public bool PnlOptionBtn { get; set; } = true;
            public bool IsReadonly { set { } }
            public bool TemplateEnable { set { } }
            public void ShowMessage(string message) { Messages.Add(message); }
            public void ShowSuccessMessage(string message) { Messages.Add(message); }
            public bool AskYesORNo(string message) { return true; }
            public EnumAsk AskOKCancel(string message) { return EnumAsk.Yes; }
            public void OnSucceed(string message) { Saved = true; }
            public void TreeCollapse() { }
            public void CloseForm() { Closed = true; }
            public bool ShowAddTestPointForm(TestPointAddBaseController controller) { return false; }
            public bool ShowAddSiteForm(SiteBaseController controller) { return false; }
            public bool ShowEditBayForm(BayEditController controller) { return false; }
            public bool ShowEditTestPointNameForm(TestPointEditNameController controller) { return false; }
            /// <summary>
            /// The work runs inline, so its results are in place when the call returns.
            /// </summary>
            public void ShowWaitForm(Action action, string title) { action(); }
            public bool ShowPointTemplateBulkForm(PointTemplateController controller) { return false; }
            public void ShowSynDeviceLedgerForm(SynDeviceLedgerBaseController controller) { }
            public void ShowSynLedgerForm(SynLedgerBaseController controller) { }

            /// <summary>
            /// The equipment window: region, equipment and one pair of points (upper/lower), then save.
            /// </summary>
            public bool ShowAddEquipmentForm(EquipmentBaseController controller)
            {
                var form = new EquipmentView();
                controller.BindView(form);
                controller.LoadData();
                // Filled after LoadData has run against the bound form and before Add; the test
                // later expects these names back in the tree and in the saved ledger.
                form.AddEquipmentVO = new AddEquipmentVO { Bay = "1号间隔", EquipmentName = "1号主变", EquipmentNo = "T1" };
                controller.Add();
                controller.Save();
                return true;
            }
        }

        /// <summary>
        /// One object serves as both the equipment window and the test-point window it opens. The
        /// UpDown template on AddTestPoint is what makes one equipment yield the two points the
        /// local-ledger test counts.
        /// </summary>
        class EquipmentView : IAddEquipmentViewModel, IAddTestPointViewModel
        {
            public string Title { set { } }
            public List<LedgerVO> PortDtoList { set { } }
            public List<object> BayList { set { } }
            public string SelectTestPointName { get; set; }
            public AddEquipmentVO AddEquipmentVO { get; set; }
            public bool BayEnabled { set { } }
            public AddTestPointVO AddTestPoint { get; set; } = new AddTestPointVO { PointTemplateType = EnumPortTemplateType.UpDown };
            public void ShowMessage(string message) { }
            public bool AskYesORNo(string message) { return true; }
            public EnumAsk AskOKCancel(string message) { return EnumAsk.Yes; }
            public bool ShowAddTestPointForm(TestPointAddController controller)
            {
                // Binds this same object as the test-point view, so the template set above is what
                // Save reads; the form's answer is whatever Save returns.
                controller.BindView(this);
                return controller.Save();
            }
        }

        /// <summary>
        /// The site form names the new ledger; the ledger form adds a region with its equipment and points, and saves.
        /// </summary>
        static void SiteFormNaming(LedgerListView view, SiteView site, string name)
        {
            view.SiteForm = controller =>
            {
                controller.BindView(site);
                controller.LoadData();
                site.AddSite = new AddSiteVO { SiteName = name };
                // AddSite is set after LoadData, and Save's result is what ShowAddSiteForm hands
                // back to the list controller; a false result stops the add before the ledger form
                // saves.
                return controller.Save();
            };
        }

        [Fact]
        public void LocalLedger_AddedThroughItsSiteAndLedgerForms_Listed_ThenASecondOfTheSameNameRefused()
        {
            // The first 6 hex digits of a new Guid make the name unique per run, so the duplicate
            // check fires only on the second Add below.
            string name = "台账" + Guid.NewGuid().ToString("N").Substring(0, 6);
            var view = new LedgerListView();
            var site = new SiteView();
            var detail = new LedgerDetailView();
            SiteFormNaming(view, site, name);
            // Add comes from the add/edit controller type, hence the cast. The form reports
            // success only if saving reached OnSucceed, the sole setter of Saved.
            view.LedgerForm = controller =>
            {
                controller.BindView(detail);
                controller.LoadData();
                ((LedgerDetailAddEditBaseController)controller).Add();
                controller.Save2();
                return detail.Saved;
            };
            var ledgerList = new LedgerLocalController(view);
            ledgerList.LoadData();
            // One Add walks the whole chain: the site form, then the ledger form, then inside it
            // the equipment form and its test-point form.
            ledgerList.Add();

            Assert.Equal(new[] { "1号间隔" }, detail.Tree.Items.Select(i => i.Name));
            LedgerVO added = view.Ledgers.Single(l => l.Name == name);
            // Two points come from the one equipment saved with the UpDown template.
            Assert.Equal(2, added.InspectPointCount);
            LedgerDTO saved = new QueryLocalLedgerService().GetLedger(new LedgerID(added.ID)).Data;
            Assert.Equal(new[] { "1号主变" }, saved.DeviceList.Select(d => d.Name));

            // Reset so that the next assertion reflects only the second attempt.
            detail.Saved = false;
            ledgerList.Add();
            // For the same name again, the site form's Save fails with exactly one error, and the
            // ledger form does not save.
            Assert.Equal(new[] { LanguageUtil.GetLanguageStr("ResSiteNameExist") }, site.Errors);
            Assert.False(detail.Saved);
            // The filter matches the unique name, so exactly one ledger remains listed.
            view.SearchText = name;
            ledgerList.Filter();
            Assert.Single(view.Ledgers);

            // a ledger gone from the database: its edit form says so and closes
            var gone = new LedgerDetailView();
            // A fresh random ID that no saved ledger has.
            var edit = new LedgerDetailEditController(new LedgerInfoDTO { ID = Guid.NewGuid().ToString("N") });
            edit.BindView(gone);
            edit.LoadData();
            Assert.Equal(new[] { LanguageUtil.GetLanguageStr("ResSiteNoFound") }, gone.Messages);
            Assert.True(gone.Closed);
        }

        /// <summary>
        /// Stands in for both the upload and the download grid. Names keeps only the row names, and
        /// Texts and Colors are keyed by row index. ShowMessage files its text under -1, a key no
        /// row uses.
        /// </summary>
        class RowsView : ILedgerUpLoadViewModel, ILedgerDownLoadViewModel
        {
            public List<string> Names;
            public Dictionary<int, string> Texts = new Dictionary<int, string>();
            public Dictionary<int, Color> Colors = new Dictionary<int, Color>();
            public List<LedgerUpLoadVO> LedgerUpLoadVOs { set { Names = value.Select(a => a.Name).ToList(); } }
            public List<LedgerDownLoadVO> LedgerDownLoadVOs { set { Names = value.Select(a => a.Name).ToList(); } }
            public string BtnText { get; set; } = LanguageUtil.GetLanguageStr("ResUpload");
            public bool BtnEnable { set { } }
            public void SetColumnText(int rowIndex, string content) { Texts[rowIndex] = content; }
            public void SetColumnTipText(int rowIndex, string content) { Texts[rowIndex] += content; }
            public void SetColumnColor(int rowIndex, Color color) { Colors[rowIndex] = color; }
            public bool AskYesORNo(string message) { return true; }
            public bool AskOKORCancel(string message) { return true; }
            public void ShowMessage(string message) { Texts[-1] = message; }
        }

        [Fact]
        public void CloudLedger_UploadedFromTheLocalList_ListedOnTheCloud_AndDownloadedBack()
        {
            CloudTests.LoggedIn();
            LedgerDTO ledger = ApplicationTests.SavedLedger("云端站");
            var localView = new LedgerListView();
            var local = new LedgerLocalController(localView);
            local.LoadData();
            // Only this ledger is checked, so the upload grid shows exactly one row, and row 0
            // holds its result.
            localView.CheckedLedgerVOs = localView.Ledgers.FindAll(l => l.ID == ledger.ID);
            var upload = new RowsView();
            localView.UploadForm = controller =>
            {
                controller.BindView(upload);
                controller.LoadData();
                controller.UpLoad();
            };
            local.Upload();
            Assert.Equal(new[] { ledger.Name }, upload.Names);
            Assert.Equal(LanguageUtil.GetLanguageStr("ResUploadSuccess"), upload.Texts[0]);

            // The local copy is deleted so the later lookup can only find the ledger through the
            // download.
            Assert.True(new DeleteLocalLedgerService().Delete(new DeleteLedgerRequest(ledger.ID)).IsSuccess);
            var cloudView = new LedgerListView();
            var cloud = new LedgerCloudController(cloudView);
            cloud.LoadData();
            Assert.True(cloudView.LoginStatus);
            cloudView.CheckedLedgerVOs = cloudView.Ledgers.FindAll(l => l.ID == ledger.ID);
            // The cloud list carries the point count of the uploaded ledger.
            Assert.Equal(3, cloudView.CheckedLedgerVOs.Single().InspectPointCount);
            var download = new RowsView();
            cloudView.DownloadForm = controller =>
            {
                controller.BindView(download);
                controller.LoadData();
                controller.Down();
            };
            cloud.Download();

            // Values holds a single entry: row 0's success text, with no general message under -1.
            Assert.Equal(new[] { LanguageUtil.GetLanguageStr("ResDownloadSuccess") }, download.Texts.Values);
            Assert.Equal(Color.Green, download.Colors[0]);
            LedgerDTO back = new QueryLocalLedgerService().GetLedger(new LedgerID(ledger.ID)).Data;
            // Points are compared by name and in order, so the download must rebuild them in the
            // saved order.
            Assert.Equal(ledger.InspectionPointList.Select(p => p.GetPointName()), back.InspectionPointList.Select(p => p.GetPointName()));
        }

        /// <summary>
        /// Stands in for the import window. Whatever import type is asked for, the file path comes
        /// from File. The opened detail controller is kept in Detail for Imported, and import work
        /// runs inline.
        /// </summary>
        class ImportView : ILedgerImportViewModel
        {
            public string File;
            public List<string> Messages = new List<string>();
            public LedgerDetailBaseController Detail;
            public string TemplateSaveFilePath { get; set; }
            public string GetImportFilePath(EnumLedgerImportType type) { return File; }
            public void ShowMessage(string message) { Messages.Add(message); }
            public void ShowInfoMessage(string message) { Messages.Add(message); }
            public void OpenAddLedgerForm(LedgerDetailBaseController controller) { Detail = controller; }
            public void OnImportStart(Action action) { action(); }
            public void OnImportFinish() { }
        }

        /// <summary>
        /// The import window's ledger form (LedgerImportDetailController): the ledger as imported, then saved.
        /// </summary>
        static LedgerDetailView Imported(ImportView view)
        {
            // Each call binds a fresh detail view, so Saved reflects only this import's save.
            var detail = new LedgerDetailView();
            view.Detail.BindView(detail);
            view.Detail.LoadData();
            view.Detail.Save();
            return detail;
        }

        /// <summary>
        /// Ledger Management's import (LedgerImportController): the Excel template downloaded from Template/, a row with
        /// an empty cell refused, the template filled in imported into the default ledger; a ledger exported, deleted and
        /// its zip imported back as a new ledger.
        /// </summary>
        [Fact]
        public void LedgerImport_TemplateFilledInIntoTheDefaultLedger_EmptyCellRefused_ExportedZipBackAsANewLedger()
        {
            // The path has no extension; the template is expected at this path plus .xlsx, which
            // is where the next steps read it.
            var view = new ImportView { TemplateSaveFilePath = Path.Combine(TestSystem.Root, "template-" + Guid.NewGuid().ToString("N")) };
            var controller = new LedgerImportController();
            controller.BindView(view);
            controller.DownloadTemplate(LanguageUtil.GetLanguageStr("ResLedgerImportTemplateDevice"));
            Assert.Equal(new[] { LanguageUtil.GetLanguageStr("ResDownloadSuccess") }, view.Messages);
            view.File = view.TemplateSaveFilePath + ".xlsx";
            // Fills columns A to C of rows 3 and 4 and leaves D empty, so the first import must be
            // refused.
            using (var package = new ExcelPackage(new FileInfo(view.File)))
            {
                package.Workbook.Worksheets.First().Cells["A3:C4"].LoadFromArrays(new[] { new object[] { "1号间隔", "主变", "T1" }, new object[] { "2号间隔", "开关", "K2" } });
                package.Save();
            }
            controller.ImportFromExcel();
            // The message's placeholder takes 3, the first data row, whose D cell is empty.
            Assert.Equal(LanguageUtil.GetLanguageStr("ResDataNotWhole").Replace("{0}", "3"), view.Messages.Last());

            // Column D now holds each row's part, which completes both rows.
            using (var package = new ExcelPackage(new FileInfo(view.File)))
            {
                package.Workbook.Worksheets.First().Cells["D3:D4"].LoadFromArrays(new[] { new object[] { "套管" }, new object[] { "触头" } });
                package.Save();
            }
            controller.ImportFromExcel();
            // The second import opens the detail form, which saves into the default ledger.
            Assert.True(Imported(view).Saved);
            LedgerDTO defaultLedger = new QueryLocalLedgerService().GetLedger(new LedgerID(Guid.Empty.ToString("N"))).Data;
            // Each filled row becomes one location, with its column D value as the point's part.
            Assert.Equal(new[] { "1号间隔", "2号间隔" }, defaultLedger.LocationList.Select(l => l.Name));
            Assert.Equal(new[] { "套管", "触头" }, defaultLedger.InspectionPointList.Select(p => p.Part));
            // saved with its folder under the storage root (the schema's row has none)
            Assert.True(Path.IsPathRooted(NORVAVAN.PdmIR.Domain.IoCHelper.GetInstance<ILedgerRepository>().GetLedger(new LedgerID(defaultLedger.ID)).StorageDirectory));

            LedgerDTO ledger = ApplicationTests.SavedLedger("导入站");
            string dir = Path.Combine(TestSystem.Root, "export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The ledger is exported to a fresh folder and then deleted locally, so the zip named
            // after the ledger is the only source for the import that follows.
            Assert.True(new ExportLedgerService().Export(new ExportLedgerRequest(ledger.ID, dir)).IsSuccess);
            Assert.True(new DeleteLocalLedgerService().Delete(new DeleteLedgerRequest(ledger.ID)).IsSuccess);
            view.File = Path.Combine(dir, ledger.Name + ".zip");
            controller.ImportFromZip();
            Assert.True(Imported(view).Saved);
            // The import keeps the ledger's ID, so the ledger is found under the old one.
            LedgerDTO back = new QueryLocalLedgerService().GetLedger(new LedgerID(ledger.ID)).Data;
            Assert.Equal(ledger.Name, back.Name);
            Assert.Equal(ledger.InspectionPointList.Select(p => p.GetPointName()), back.InspectionPointList.Select(p => p.GetPointName()));
        }

        /// <summary>
        /// Stands in for both the home window and the point-record window it opens.
        /// OpenTaskItemRecordForm only captures the controller, which the test then binds to this
        /// same object.
        /// </summary>
        class HomeView : IMainViewModel, ITaskItemRecordViewModel
        {
            public List<LedgerTreeVO> Trees;
            public List<PelriBex.Navitir.Controller.VO.Main.LedgerTestPointVO> Points;
            public StatisticalDataVO Statistics;
            public TaskItemRecord2Controller RecordController;
            public List<LedgerTreeVO> LegerTreeList { set { Trees = value; } }
            public List<PelriBex.Navitir.Controller.VO.Main.LedgerTestPointVO> LedgerTaskItemList { set { Points = value; } }
            public PelriBex.Navitir.Controller.VO.Main.LedgerTestPointVO SelectLedgerTestPoint { get; set; }
            public bool IsEnableDate { get; set; }
            public string BeginTime { get; set; }
            public string EndTime { get; set; }
            public string SearchContext { get; set; } = "";
            public StatisticalDataVO StatisticalData { set { Statistics = value; } }
            public TreeNodeTag SelectedTreeNodeTag { get; set; }
            public SelectLedgerTreeVO SelectLedgerTree { get; set; }
            public void ShowSuccedMessage(string message) { }
            public string ShowSaveFileDialog(string path) { return ""; }
            public void ShowWaitForm(Action action, string title) { action(); }
            public void OpenTargetTrendForm(Target2Controller controller) { }
            public void OpenTaskItemRecordForm(TaskItemRecord2Controller controller) { RecordController = controller; }
            public TaskPartRecordVO SelectTaskPartRecordVO { get; set; }
            public string SiteName { get; set; }
            public string Bay { get; set; }
            public string Equipment { get; set; }
            public string TestPoint { get; set; }
            public TaskPartRecordGroupListVO TaskPartRecordGroup { get; set; }
            public void ExportSucceed() { }
            public void ExportFailed(string message) { }
            public bool IsReadOnly { set { } }
        }

        [Fact]
        public void Home_LedgerStatistics_ByPointAndByDate_AndAPointsRecords()
        {
            LedgerDTO ledger = ApplicationTests.SavedLedger("首页站");
            var daily = new SaveLedgerDailyService();
            // Two records are saved: a critical one inside the year the date filter below selects,
            // and an attention one in the year before.
            Assert.True(daily.UpdateItemData(ledger, ApplicationTests.DailyRecord(ledger, 1, DefectType.Critical, new DateTime(2024, 5, 7))).IsSuccess);
            Assert.True(daily.UpdateItemData(ledger, ApplicationTests.DailyRecord(ledger, 1, DefectType.Attention, new DateTime(2023, 1, 1))).IsSuccess);
            var view = new HomeView();
            var controller = new MainLedgerController(new LedgerID(ledger.ID));
            controller.BindView(view);
            controller.LoadData();

            LedgerTreeVO tree = view.Trees.Single();
            Assert.Equal(ledger.LocationList.Select(l => l.Name), tree.Items.Select(i => i.Name));
            // Selecting the site node makes the statistics cover the whole ledger.
            view.SelectedTreeNodeTag = new TreeNodeTag { LedgerTreeVO = tree, TreeNode = ledger.Name, Type = TreeNodeType.Site };
            controller.LoadTestPointStatisticsData();
            Assert.Equal(3, view.Points.Count);
            // With no date limit both records count: 1 critical + 1 attention = 2 in total.
            Assert.Equal(new[] { 1, 1, 2 }, new[] { view.Statistics.CriticalDefectCount, view.Statistics.AttentionCount, view.Statistics.TotalCount });

            // The range keeps only the critical record, so the attention count drops to 0.
            view.IsEnableDate = true;
            view.BeginTime = "2024-01-01";
            view.EndTime = "2024-12-31";
            controller.LoadTestPointStatisticsData();
            Assert.Equal(new[] { 1, 0 }, new[] { view.Statistics.CriticalDefectCount, view.Statistics.AttentionCount });

            // The point is chosen by its ledger ID, and the record window must name it in
            // TestPoint.
            view.SelectLedgerTestPoint = view.Points.Single(p => p.PointID == ledger.InspectionPointList[1].ID);
            controller.ShowTaskItemRecord();
            // The captured controller is bound and loaded by hand, since the view only stores it.
            view.RecordController.BindView(view);
            view.RecordController.LoadData();
            Assert.Equal(ledger.InspectionPointList[1].GetPointName(), view.TestPoint);
            // SelectMany flattens the groups, so exactly one record must be listed for this point
            // across all of them.
            Assert.Single(view.TaskPartRecordGroup.SelectMany(g => g));
        }
    }
}
