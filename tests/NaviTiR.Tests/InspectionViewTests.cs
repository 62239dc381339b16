/*
 * Drives the task, daily-inspection and report jobs through their controllers, the way the
 * program's windows drive them. One RecordingView class plays every window: it stores the lists
 * and selections the controllers set, answers each question with yes and declines each login form,
 * and keeps the last error or notice in Failure. Each test builds its data through the
 * repositories and writes the IR and visible files where the storage keeps them. It then runs the
 * controllers in the order a window would: bind the view, load, select, and only then act. Cloud
 * tests join the cloud server and log in first. Sync completion is awaited through the view's
 * SynDone event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Service;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using PelriBex.Navitir.Controller.Controller.Daily;
using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.Report;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.ViewModel.Daily;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.ViewModel.Report;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Controller.VO.IR;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.VO.Report;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.Navitir.Types;
using Xunit;
using LedgerTestPointVO = PelriBex.Navitir.Controller.VO.Ledger.LedgerTestPointVO;

namespace NaviTiR.Tests
{
    /// <summary>
    /// The task and daily-inspection jobs (020 controllers) through their root controllers, as the program's views
    /// (014 View/Inspection) drive them, with a recording view; cloud jobs against the cloud stand-in (CloudTests.Join).
    /// </summary>
    public class InspectionViewTests
    {
        /// <summary>
        /// A task of the ledger with one record per point (IR and visible files written where the storage keeps them).
        /// </summary>
        static TaskData SavedTask(Ledger ledger)
        {
            // Every item is stamped with the same shot and modified time, and every target is
            // given General as its system defect, so later assertions can count on known values;
            // the name gets a random four-character suffix so runs sharing one database do not
            // collide.
            var task = new TaskData { ID = Guid.NewGuid().ToString("N"), Name = "巡检任务" + Guid.NewGuid().ToString("N").Substring(0, 4), CreatedDate = new DateTime(2024, 6, 2, 9, 0, 0), LedgerID = ledger.ID, TaskItemDataList = new List<TaskItemData>() };
            // One record per ledger point, so the task's completed count equals the ledger's point
            // count (two for the ledgers the tests build).
            foreach (InspectionPoint point in ledger.InspectionPointList)
            {
                string itemID = Guid.NewGuid().ToString("N");
                task.TaskItemDataList.Add(new TaskItemData
                {
                    ID = itemID, TaskID = task.ID, PointID = point.ID, IRPath = point.Phase + "-IR.jpg", DCPath = point.Phase + "-DC.jpg",
                    ShotDate = new DateTime(2024, 6, 2, 9, 30, 0), ModifiedDate = new DateTime(2024, 6, 2, 9, 30, 0),
                    TargetList = new List<TargetData> { new TargetData { ID = "1", TaskItemID = itemID, Name = "R1", MaxTemperature = 330f, MinTemperature = 290f, SystemDefectType = DefectType.General } },
                    AttachmentList = new List<AttachData>()
                });
            }
            // The task is read back after saving because the repository fills in DataDirectory and
            // the stored IR and visible paths; the files must be written to those paths, not to
            // the bare names given above.
            var repository = IoCHelper.GetInstance<ITaskRepository>();
            Assert.True(repository.Save(task).IsSuccess);
            TaskData saved = repository.GetTask(new TaskID(task.ID));
            // The data directory may not exist yet, and File.WriteAllText does not create folders.
            Directory.CreateDirectory(saved.DataDirectory);
            saved.TaskItemDataList.ForEach(item =>
            {
                // Each file's content names its point, so a download test can later check that
                // each record got its own file back.
                File.WriteAllText(item.IRPath, "IR " + item.PointID);
                File.WriteAllText(item.DCPath, "DC " + item.PointID);
            });
            return saved;
        }

        /// <summary>
        /// SingleOrDefault gives null when the task is not listed, which is how the delete test
        /// checks that the task is gone.
        /// </summary>
        static TaskVO Listed(RecordingView view, string taskID)
        {
            return view.TaskList.SingleOrDefault(t => t.ID == taskID);
        }

        /// <summary>
        /// Runs a sync form's controller to its end. BindView and Load must come first so the view
        /// holds exactly one sync row. Syn then runs asynchronously, and the wait ends when the
        /// view's SynComplateAll sets SynDone.
        /// </summary>
        static void Syn(SynTaskBaseController controller, RecordingView view)
        {
            controller.BindView(view);
            controller.Load();
            Assert.Single(view.SynTaskVOList);
            controller.Syn();
            // Up to 60 seconds for the whole sync; a timeout fails the test instead of hanging it.
            Assert.True(view.SynDone.Wait(TimeSpan.FromSeconds(60)));
            // Any error, notice or failed item reported through the view lands in Failure, so a
            // sync that completed with failures still fails here.
            Assert.Null(view.Failure);
        }

        [Fact]
        public void LocalTask_Listed_Opened_RecordDefectEditedAndSaved_ThenDeleted()
        {
            TestSystem.Start();
            Ledger ledger = CloudTests.SavedLedger("任务站");
            TaskData task = SavedTask(ledger);
            var view = new RecordingView();
            TaskManageLocalController controller = TaskManageLocalController.BindView(view);

            // LoadData fills view.TaskList; the saved task must be in it for Listed to find it.
            controller.LoadData();
            TaskVO listed = Listed(view, task.ID);
            Assert.Equal(ledger.Name, listed.LedgerName);
            // Two because SavedTask wrote one record for each of the ledger's two points.
            Assert.Equal(2, listed.ComplatedCount);

            // opened: the task's ledger tree, and its points with their records
            view.SelectedTaskItem = listed;
            // Each child controller gets its own view, as each window does; the parent's view must
            // hold the selection before the child is created and loaded.
            var detailView = new RecordingView();
            TaskDetailController detail = controller.CreateTaskDetailController();
            detail.BindView(detailView);
            detail.LoadData();
            Assert.Equal(task.Name, detailView.TaskName);
            Assert.Equal("1号间隔", detailView.LedgerTreeData.Items.Single().Name);
            // A Site node selects the whole ledger, so LoadPointList lists both points.
            detailView.SelectedTreeNodeTag = new TreeNodeTag { Type = TreeNodeType.Site };
            detail.LoadPointList();
            Assert.Equal(2, detailView.TestPointList.Count);

            // a record's defect edited and saved
            detailView.SelectedTestPoint = detailView.TestPointList.Single(p => p.Phase == "A");
            var itemView = new RecordingView();
            DataItemDetailController item = detail.CreateDataItemDetailController();
            item.BindView(itemView);
            item.LoadData();
            Assert.Equal("A-套管", itemView.TaskDataItem.PointName);
            // The record view's target objects are edited in place, and Save writes them back.
            itemView.TaskDataItem.TargetDatas.Single().UserDefectType = DefectType.Critical;
            itemView.TaskDataItem.TargetDatas.Single().UserDefectText = "接头过热";
            item.Save();
            Assert.True(itemView.Saved);
            // The task is evicted from the cache so the next GetTask reads what Save stored, not
            // the cached object.
            IoCHelper.GetInstance<NORVAVAN.PdmIR.Domain.Cache.ICacheProvider>().Remove<TaskData>(new NORVAVAN.PdmIR.Domain.Cache.CacheDataKey(task.ID));
            // The record is found by the selected point's ID, because the task's items are not
            // kept in list order.
            TargetData target = IoCHelper.GetInstance<ITaskRepository>().GetTask(new TaskID(task.ID)).TaskItemDataList.Single(i => i.PointID == detailView.SelectedTestPoint.TestPointID).TargetList.Single();
            Assert.Equal(DefectType.Critical, target.UserDefectType);
            Assert.Equal("接头过热", target.UserDefectText);

            // deleted after the question, and gone from the list
            view.CheckedTaskList = new List<TaskVO> { listed };
            controller.Delete();
            Assert.Null(Listed(view, task.ID));
            // The task must be gone from storage too, not just from the list.
            Assert.False(new QueryLocalTaskService().GetTask(new TaskID(task.ID)).IsSuccess);
        }

        [Fact]
        public void Task_UploadedWithItsLedger_ListedOnTheCloud_AndDownloadedBack()
        {
            // Join starts the program against the cloud server; LoggedIn supplies the session that
            // the cloud controller checks.
            CloudTests.Join();
            CloudTests.LoggedIn();
            Ledger ledger = CloudTests.SavedLedger("云任务站");
            TaskData task = SavedTask(ledger);
            // a point of the ledger that the task has not inspected
            ledger.InspectionPointList.Add(new InspectionPoint { ID = Guid.NewGuid().ToString("N"), Part = "套管", Phase = "C", LocationID = ledger.LocationList[0].ID, DeviceID = ledger.DeviceList[0].ID });
            Assert.True(ledger.Save().IsSuccess);
            var view = new RecordingView();
            TaskManageLocalController local = TaskManageLocalController.BindView(view);
            local.LoadData();
            view.CheckedTaskList = new List<TaskVO> { Listed(view, task.ID) };

            // Upload2 does not sync itself. It opens a sync form through ShowSynTaskForm, which
            // hands the view the controller that Syn then runs.
            local.Upload2();
            Syn(view.SynTaskController, new RecordingView());

            var cloudView = new RecordingView();
            TaskManageCloudController cloud = TaskManageCloudController.BindView(cloudView);
            cloud.LoadData();
            Assert.True(cloudView.LoginState);
            TaskVO onCloud = Listed(cloudView, task.ID);
            Assert.Equal(ledger.Name, onCloud.LedgerName);
            // Three points from the ledger, two completed records from the task.
            Assert.Equal(new[] { 3, 2 }, new[] { onCloud.InspectPointCount, onCloud.ComplatedCount });

            // downloaded back from the cloud task's detail into a database without it
            Assert.True(new DeleteLocalTaskService().DeleteTask(new TaskID(task.ID)).IsSuccess);
            cloudView.SelectedTaskItem = onCloud;
            CloudTaskDetailController detail = cloud.CreateCloudTaskDetailController();
            var detailView = new RecordingView();
            detail.BindView(detailView);
            detail.LoadData();
            Assert.Equal(task.Name, detailView.TaskName);
            // CheckData must pass before the download controller is created from the detail.
            Assert.True(detail.CheckData());
            Syn(detail.CreateDownloadTaskController(), new RecordingView());

            // The local list is reloaded after the download, with the search set to the task's
            // name, so the downloaded task can be found again.
            view.SearchText = task.Name;
            local.LoadData();
            Assert.Equal(2, Listed(view, task.ID).ComplatedCount);
            TaskData back = IoCHelper.GetInstance<ITaskRepository>().GetTask(new TaskID(task.ID));
            // The file contents written before upload (IR plus the point ID) must come back at the
            // paths the repository now names.
            Assert.All(back.TaskItemDataList, i => Assert.Equal("IR " + i.PointID, File.ReadAllText(i.IRPath)));
        }

        [Fact]
        public void TaskSyn_ATaskLedgerFailing_TheTaskIsNotUploaded_AndTheSyncCompletes_RunAfterRun()
        {
            TestSystem.Start();
            var controller = new UploadTaskController(new List<TaskInfoDTO> { new TaskInfoDTO { ID = "t1", Name = "t1" }, new TaskInfoDTO { ID = "t2", Name = "t2" } });
            var view = new RecordingView();
            controller.BindView(view);
            var templates = new List<PointID> { new PointID("p1") };
            var none = new List<PointID>();
            var items = new List<InspectDataID>();

            // the first task's ledger fails to upload, the second's and its task upload
            controller.OnFailed(new LedgerID("l1"), "offline");
            Assert.False(controller.SynLedgerHaveSuccess());
            controller.OnComplate(new LedgerID("l2"), templates, none);
            Assert.True(controller.SynLedgerHaveSuccess());
            // Done after t2 alone: t1's ledger failed, so t1 is not uploaded and nothing else is
            // outstanding.
            controller.OnComplate(new TaskID("t2"), items, items);
            Assert.True(view.SynDone.IsSet);

            // synced again: now the second task's ledger fails, after the first task was uploaded
            view.SynDone.Reset();
            controller.OnComplate(new LedgerID("l1"), templates, none);
            controller.OnComplate(new TaskID("t1"), items, items);
            // t1 and its ledger are complete, but l2 has not reported, so the sync is not yet
            // done.
            Assert.False(view.SynDone.IsSet);
            controller.OnFailed(new LedgerID("l2"), "offline");
            // The test expects this to read false once l2 fails in this run, and the sync to
            // finish because t2 cannot upload.
            Assert.False(controller.SynLedgerHaveSuccess());
            Assert.True(view.SynDone.IsSet);
        }

        [Fact]
        public void Daily_Listed_Uploaded_ListedOnTheCloud_AndDownloadedBack()
        {
            CloudTests.Join();
            CloudTests.LoggedIn();
            Ledger ledger = CloudTests.SavedLedger("日常站");
            var dailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();
            // The target's 348.65 K maximum reads as 75.5 °C. Its system defect is Critical, which
            // is what the listing's CriticalDefectCount counts.
            var daily = new DailyInspectData
            {
                ID = Guid.NewGuid().ToString("N"), PointID = ledger.InspectionPointList[0].ID, IRPath = "daily-IR.jpg", DCPath = "daily-DC.jpg", Weather = "晴",
                ShotDateTime = new DateTime(2024, 6, 3, 10, 0, 0), UpdateTicks = 1000,
                TargetList = new List<TargetData> { new TargetData { ID = "1", Name = "R1", MaxTemperature = 348.65f, MinTemperature = 294.15f, SystemDefectType = DefectType.Critical } },
                AttachmentList = new List<AttachData>()
            };
            // The record is read back for its stored IR and visible paths, as with tasks; the
            // files go where the repository put them.
            Assert.True(dailyRepository.Save(ledger, daily));
            DailyInspectData saved = dailyRepository.GetLedgerDailyData(ledger).PointDailyDataList.Single(p => p.PointID == daily.PointID).InspectDataList.Single();
            Directory.CreateDirectory(Path.GetDirectoryName(saved.IRPath));
            File.WriteAllText(saved.IRPath, "IR daily");
            File.WriteAllText(saved.DCPath, "DC daily");

            var view = new RecordingView();
            var local = new DailyManageLocalController();
            local.BindView(view);
            local.LoadData();
            DailyLedgerVO listed = view.DailyLedgerList.Single(l => l.SiteUUID == ledger.ID);
            Assert.Equal(1, listed.CriticalDefectCount);
            view.SelectDailyLedgerList = new List<DailyLedgerVO> { listed };
            // Upload opens the upload form through ShowUploadForm; the view keeps that controller,
            // and the test runs it as the form would.
            local.Upload();
            view.DailyUploadController.BindView(view);
            view.DailyUploadController.LoadData();
            view.DailyUploadController.Upload();
            // Index 0 is the only row in the upload list; a failure would instead land in Failure
            // and leave Succeeded empty.
            Assert.Equal(new[] { 0 }, view.Succeeded);

            var cloudView = new RecordingView();
            var cloud = new DailyManageCloudController(cloudView);
            cloud.LoadData();
            Assert.True(cloudView.LoginState);
            DailyLedgerVO onCloud = cloudView.DailyLedgerList.Single(l => l.SiteUUID == ledger.ID);
            Assert.Equal(1, onCloud.CriticalDefectCount);

            // downloaded back into a database that no longer holds the ledger nor its record
            Assert.True(dailyRepository.Delete(dailyRepository.GetLedgerDailyData(ledger)).IsSuccess);
            Assert.True(IoCHelper.GetInstance<ILedgerRepository>().Delete(ledger).IsSuccess);
            Directory.Delete(Path.GetDirectoryName(saved.IRPath), true);
            cloudView.SelectCheckCloudSites = new List<DailyLedgerVO> { onCloud };
            // Download opens the download form the same way, through ShowDownloadForm.
            cloud.Download();
            cloudView.DailyDownloadController.BindView(cloudView);
            cloudView.DailyDownloadController.LoadData();
            cloudView.DailyDownloadController.Download();
            Assert.Equal(new[] { 0 }, cloudView.Succeeded);
            local.LoadData();
            // The critical count survives the round trip, so the target's defect type came back
            // with the record.
            Assert.Equal(1, view.DailyLedgerList.Single(l => l.SiteUUID == ledger.ID).CriticalDefectCount);
        }

        [Fact]
        public void TaskReport_StartedFromTheCheckedTasks_WritesTheDocument()
        {
            // ReportTests.Join starts the program and points the report templates at the test's
            // own copy.
            ReportTests.Join();
            Ledger ledger = CloudTests.SavedLedger("报告站");
            TaskData task = SavedTask(ledger);
            // The report embeds the IR images, so real JPEG files replace the text files SavedTask
            // wrote.
            task.TaskItemDataList.ForEach(item => ReportTests.IRImage(item.IRPath));
            var view = new RecordingView();
            TaskManageLocalController controller = TaskManageLocalController.BindView(view);
            controller.LoadData();
            view.CheckedTaskList = new List<TaskVO> { Listed(view, task.ID) };

            ReportManagerBaseController report = controller.CreateReportManagerController();
            report.BindView(view);
            report.LoadData();
            // Picks the shipped task template by its resource key.
            view.SelectReportTemplateVO = view.ReportTemplateList.First(t => t.Key == "ResTaskReport");
            view.SelectedPath = Path.Combine(TestSystem.Root, "report-" + task.ID + ".docx");
            report.GerenateReport();
            Assert.Contains(task.Name, ReportTests.ReadReport(view.SelectedPath, out int pictures));
            // One picture for each of the task's two records.
            Assert.Equal(2, pictures);
        }

        /// <summary>
        /// Records what the controllers show, and answers their questions with yes.
        /// </summary>
        class RecordingView : ITaskManageLocalViewModel, ITaskManageCloudViewModel, ITaskDetailViewModel, IDataItemDetaillViewModel, ISynTaskViewModel,
            IDailyManageViewModel, IDailyManageCloudViewModel, IDailyUploadViewModel, IDailyDownloadViewModel, IReportManagerViewModel
        {
            /// <summary>
            /// Set by the list controllers. CheckedTaskList and SearchText start filled so a
            /// controller reading them before a test sets them sees an empty selection and an empty
            /// search.
            /// </summary>
            public List<TaskVO> TaskList { get; set; }
            public List<TaskVO> CheckedTaskList { get; set; } = new List<TaskVO>();
            public TaskVO SelectedTaskItem { get; set; }
            public string SearchText { get; set; } = "";
            public bool LoginState { get; set; }
            public SynTaskBaseController SynTaskController;
            public string Failure;
            public ManualResetEventSlim SynDone = new ManualResetEventSlim();
            /// <summary>
            /// Confirmations, yes/no and OK/cancel prompts all answer yes; login forms return
            /// false, so no test stops at a login dialog.
            /// </summary>
            public bool ShowUnLoginNotify() { return true; }
            public bool ShowLoginForm() { return false; }
            public bool ShowConfirmDialog(string confirmText) { return true; }
            public void ShowTaskUploadForm(TaskUploadController controller) { }
            /// <summary>
            /// The sync controller a local controller hands over is kept, so the test can run the
            /// sync the form would.
            /// </summary>
            public void ShowSynTaskForm(SynTaskBaseController controller) { SynTaskController = controller; }
            public void ShowErrorMessage(string message) { Failure = message; }
            /// <summary>
            /// Notices go to Failure too, so any message shown during a sync makes Syn fail.
            /// </summary>
            public void ShowNotifyMessage(string message) { Failure = message; }
            public void ShowDownloadForm(TaskDownloadController taskDownloadController) { }

            // task detail and record detail
            public bool FunctionBarVisible { get; set; }
            public string TaskName { get; set; }
            public bool ReadOnly { get; set; }
            public LedgerTreeVO LedgerTreeData { get; set; }
            public TreeNodeTag SelectedTreeNodeTag { get; set; }
            public List<LedgerTestPointVO> TestPointList { get; set; }
            public bool OKButtonEnable { get; set; }
            public string OKButtonText { get; set; }
            public bool CancelButtonEnable { get; set; }
            public LedgerTestPointVO SelectedTestPoint { get; set; }
            public TaskDataItemVO TaskDataItem { get; set; }
            public bool DetailDiagnosisVisble { get; set; }
            public IRMode IRFileMode { get; set; }
            public TemplateStatus TemplateState { get; set; }
            public bool Saved;
            public void ShowMessage(string message) { Failure = message; }
            public bool AskYesORNo(string message) { return true; }
            public void OnSucceed(string message) { }
            public void CloseForm() { }
            /// <summary>
            /// The only signal the record-save assertion checks.
            /// </summary>
            public void OnSaveSuccessed() { Saved = true; }
            public void OnSaveFailed(string message) { Failure = message; }
            public EnumAsk AskOKCancel(string message) { return EnumAsk.Yes; }
            /// <summary>
            /// An empty verification message lets the record detail save.
            /// </summary>
            public string VerifyDataItem() { return ""; }
            public void ShowInfoMessage(string message) { }

            // sync with the cloud
            public List<SynTaskVO> SynTaskVOList { get; set; }
            public string Title { get; set; }
            public string BtnText { get; set; }
            public void Begin(TaskID taskID) { }
            public void TaskBegin(TaskID taskID, List<InspectDataID> inspectDataIDList) { }
            public void Failed(TaskID taskID, string message) { Failure = message; }
            public void Process(TaskID taskID, int value, int totalValue) { }
            /// <summary>
            /// A completed task with failed items still counts as a failure, because the test
            /// cannot see the per-item list otherwise.
            /// </summary>
            public void Complate(TaskID taskID, List<InspectDataID> successList, List<InspectDataID> failedList) { if (failedList.Count > 0) Failure = "failed items"; }
            public void LedgerBegin(TaskID taskID) { }
            public void TemplateBegin(TaskID taskID, List<PointID> pointIDList) { }
            public void LedgerFailed(TaskID taskID, string message) { Failure = message; }
            public void LedgerProcess(TaskID taskID, int value, int totalValue) { }
            public void LedgerComplate(TaskID taskID, List<PointID> successList, List<PointID> failedList) { }
            /// <summary>
            /// The one place SynDone is set; Syn waits on it.
            /// </summary>
            public void SynComplateAll() { SynDone.Set(); }

            // daily inspections
            public List<DailyLedgerVO> DailyLedgerList { get; set; }
            public string SearchContext { get; set; } = "";
            public DailyLedgerVO SelectDaily { get; set; }
            public List<DailyLedgerVO> SelectDailyLedgerList { get; set; }
            public DailyLedgerVO SelectCloud { get; set; }
            public List<DailyLedgerVO> SelectCheckCloudSites { get; set; }
            /// <summary>
            /// Filled by ShowUploadForm and ShowDownloadForm, so the test can run those forms'
            /// controllers itself.
            /// </summary>
            public DailyUploadController DailyUploadController;
            public DailyDownloadController DailyDownloadController;
            public List<int> Succeeded = new List<int>();
            public void ShowInformation(string message) { Failure = message; }
            public bool ShowCloudLoginForm() { return false; }
            public void ShowUploadForm(DailyUploadController controller) { DailyUploadController = controller; }
            public void ShowSynDailyForm(UploadDailyController controller) { }
            public void ShowSynDailyForm(SynDailyBaseController controller) { }
            public void ShowDownloadForm(DailyDownloadController controller) { DailyDownloadController = controller; }
            public List<DailyLedgerVO> UploadList { get; set; }
            public List<DownloadDailyVO> DownloadList { get; set; }
            /// <summary>
            /// Keeps the row index of each successful upload or download; the tests expect exactly
            /// index 0.
            /// </summary>
            public void OnSuccess(UploadShowVO vo) { Succeeded.Add(vo.Index); }
            public void OnFailed(UploadShowVO vo) { Failure = vo.Message; }
            public void OnSuccess(DownloadShowVO vo) { Succeeded.Add(vo.Index); }
            public void OnFailed(DownloadShowVO vo) { Failure = vo.Message; }

            // report
            public List<ReportTemplateVO> ReportTemplateList { get; set; }
            public ReportTemplateVO SelectReportTemplateVO { get; set; }
            public string SelectedPath { get; set; }
        }
    }
}
