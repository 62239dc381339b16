/*
 * Shows per-row progress while tasks or daily inspections sync with the cloud. Either constructor
 * binds this view model to the controller and keeps the controller's Load and Syn as the actions
 * behind the two commands. The controller first fills the rows through SynTaskVOList or
 * SynDailyVOList, then reports each item by ID through the ledger and data callbacks. Every
 * callback looks up its row by ID and updates it. SynCommand disables the button and
 * SynComplateAll enables it again, and the button state also decides whether the window may close.
 */
using NaviTiR.ViewModel.Device.Model;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.ViewModel.Daily;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;

namespace PelriBex.NaviTiR.ViewModel.Inspection
{
    /// <summary>
    /// 任务、日常巡检与云端同步（上传、下载）视图模型：先同步台账模板，再同步任务或巡检数据
    /// </summary>
    public class SynCloudViewModel : BaseViewModel, ISynTaskViewModel, ISynDailyViewModel
    {
        private Action load;
        private Action syn;
        private ISynLedgerNotice viewNotice;
        /// <summary>
        /// Holds one row per task or ledger in the current sync, looked up by ID.
        /// </summary>
        private List<SynLedgerModel> synModelList = new List<SynLedgerModel>();
        private string titleContent;
        private string btnContent;
        private bool btnEnable = true;
        /// <summary>
        /// Holds the message of the most recently finished row, handed to the view when the whole
        /// sync ends.
        /// </summary>
        private string lastMessage;

        public SynCloudViewModel(SynTaskBaseController controller, ISynLedgerNotice viewNotice)
        {
            controller.BindView(this);
            this.load = controller.Load;
            this.syn = controller.Syn;
            this.viewNotice = viewNotice;
        }

        public SynCloudViewModel(SynDailyBaseController controller, ISynLedgerNotice viewNotice)
        {
            controller.BindView(this);
            this.load = controller.Load;
            this.syn = controller.Syn;
            this.viewNotice = viewNotice;
        }

        #region ISynTaskViewModel
        public List<SynTaskVO> SynTaskVOList
        {
            // Only ID and name are kept; row numbers and the waiting text come from SetList.
            set { SetList(value.ConvertAll(p => new KeyValuePair<string, string>(p.ID, p.Name))); }
        }

        /// <summary>
        /// Title and BtnText are write-only entry points to the bound TitleContent and BtnContent.
        /// </summary>
        public string Title { set { TitleContent = value; } }

        public string BtnText { set { BtnContent = value; } }

        public void Begin(TaskID taskID)
        {
            Begin(taskID.ID, "ResSyncTask");
        }

        public void TaskBegin(TaskID taskID, List<InspectDataID> inspectDataIDList)
        {
            // The data phase starts at zero out of the number of records.
            Process(taskID.ID, 0, inspectDataIDList.Count);
        }

        public void Failed(TaskID taskID, string message)
        {
            // Failure colours the row with ThemeColor32 and completion with ThemeColor30; both
            // mark the row complete.
            SetResult(taskID.ID, LanguageUtil.GetLanguageStr("ResSynFailed"), message, "ThemeColor32");
        }

        public void Process(TaskID taskID, int value, int totalValue)
        {
            Process(taskID.ID, value, totalValue);
        }

        public void Complate(TaskID taskID, List<InspectDataID> successList, List<InspectDataID> failedList)
        {
            Complate(taskID.ID, successList.Count, failedList.Count);
        }

        public void LedgerBegin(TaskID taskID)
        {
            Begin(taskID.ID, "ResSyningLedger");
        }

        /// <summary>
        /// The template phase and the data phase share the same progress fields, so each phase's
        /// counts replace the previous ones.
        /// </summary>
        public void TemplateBegin(TaskID taskID, List<PointID> pointIDList)
        {
            Process(taskID.ID, 0, pointIDList.Count);
        }

        /// <summary>
        /// A ledger failure finishes the row the same way a data failure does.
        /// </summary>
        public void LedgerFailed(TaskID taskID, string message)
        {
            Failed(taskID, message);
        }

        public void LedgerProcess(TaskID taskID, int value, int totalValue)
        {
            Process(taskID.ID, value, totalValue);
        }

        public void LedgerComplate(TaskID taskID, List<PointID> successList, List<PointID> failedList)
        {
            // Ledger completion only sets the tip text, so the row stays open for the data phase.
            LedgerComplate(taskID.ID, successList.Count, failedList.Count);
        }

        #endregion

        #region ISynDailyViewModel
        public List<SynDailyVO> SynDailyVOList
        {
            set { SetList(value.ConvertAll(p => new KeyValuePair<string, string>(p.ID, p.Name))); }
        }

        public void DailyBegin(LedgerID ledgerID)
        {
            Begin(ledgerID.ID, "ResUploadDaily");
        }

        public void DailyBegin(LedgerID ledgerID, List<InspectDataID> inspectDataIDList)
        {
            Process(ledgerID.ID, 0, inspectDataIDList.Count);
        }

        public void Failed(LedgerID ledgerID, string message)
        {
            SetResult(ledgerID.ID, LanguageUtil.GetLanguageStr("ResSynFailed"), message, "ThemeColor32");
        }

        public void Process(LedgerID ledgerID, int value, int totalValue)
        {
            Process(ledgerID.ID, value, totalValue);
        }

        public void Complate(LedgerID ledgerID, List<InspectDataID> successList, List<InspectDataID> failedList)
        {
            Complate(ledgerID.ID, successList.Count, failedList.Count);
        }

        public void LedgerBegin(LedgerID ledgerID)
        {
            Begin(ledgerID.ID, "ResSyningLedger");
        }

        public void TemplateBegin(LedgerID ledgerID, List<PointID> pointIDList)
        {
            Process(ledgerID.ID, 0, pointIDList.Count);
        }

        public void LedgerFailed(LedgerID ledgerID, string message)
        {
            Failed(ledgerID, message);
        }

        public void LedgerProcess(LedgerID ledgerID, int value, int totalValue)
        {
            Process(ledgerID.ID, value, totalValue);
        }

        public void LedgerComplate(LedgerID ledgerID, List<PointID> successList, List<PointID> failedList)
        {
            LedgerComplate(ledgerID.ID, successList.Count, failedList.Count);
        }
        #endregion

        /// <summary>
        /// Called once all items finish. Enabling the button again also lets the window close.
        /// </summary>
        public void SynComplateAll()
        {
            BtnEnable = true;
            viewNotice.SynComplate(lastMessage);
        }

        #region 绑定属性
        public List<SynLedgerModel> SynModelList
        {
            get { return synModelList; }
            set { synModelList = value; OnPropertyChanged("SynModelList"); }
        }

        public bool BtnEnable
        {
            get { return btnEnable; }
            set { btnEnable = value; OnPropertyChanged("BtnEnable"); }
        }

        public string TitleContent
        {
            get { return titleContent; }
            set { titleContent = value; OnPropertyChanged("TitleContent"); }
        }

        public string BtnContent
        {
            get { return btnContent; }
            set { btnContent = value; OnPropertyChanged("BtnContent"); }
        }
        #endregion

        public ICommand LoadCommand { get { return new DelegateCommand(obj => load()); } }

        public ICommand SynCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The button is disabled before syn runs, so a second click cannot start
                    // another sync and closing stays blocked.
                    BtnEnable = false;
                    syn();
                });
            }
        }

        public void Form_Closing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled while the button is disabled, that is, while a sync runs.
            e.Cancel = !BtnEnable;
        }

        private void SetList(List<KeyValuePair<string, string>> list)
        {
            List<SynLedgerModel> modelList = new List<SynLedgerModel>();
            // Index is taken from the count before each Add, so rows are numbered 1, 2, 3 in input
            // order. The waiting text appends the current btnContent, so BtnText has to be set
            // before the list for it to appear.
            list.ForEach(p => modelList.Add(new SynLedgerModel()
            {
                Index = modelList.Count + 1,
                ID = p.Key,
                Name = p.Value,
                Message = LanguageUtil.GetLanguageStr("ResWaiting") + this.btnContent
            }));
            SynModelList = modelList;
        }

        private SynLedgerModel GetModel(string id)
        {
            return synModelList.Find(p => string.Equals(p.ID, id));
        }

        private void Begin(string id, string tipKey)
        {
            SynLedgerModel model = GetModel(id);
            // Marks the row as started and not complete, with the localized tip for the current
            // phase.
            model.IsBegin = true;
            model.IsComplate = false;
            model.ProcessTipMessage = LanguageUtil.GetLanguageStr(tipKey);
        }

        private void Process(string id, int value, int totalValue)
        {
            SynLedgerModel model = GetModel(id);
            model.ComplateValue = value;
            model.TotalValue = totalValue;
        }

        private void Complate(string id, int successCount, int failedCount)
        {
            // The header is ResSynSuccess when failedCount is 0 and ResSynComplate otherwise. The
            // detail fills {0} with the success count and {1} with the failure count; for example,
            // 8 successes and 2 failures give ResSynComplate with 8 and 2.
            SetResult(id, LanguageUtil.GetLanguageStr(failedCount == 0 ? "ResSynSuccess" : "ResSynComplate"),
                LanguageUtil.GetLanguageStr("ResSynLedgerResult").Replace("{0}", successCount.ToString()).Replace("{1}", failedCount.ToString()), "ThemeColor30");
        }

        private void LedgerComplate(string id, int successCount, int failedCount)
        {
            GetModel(id).TipMessage = LanguageUtil.GetLanguageStr("ResSynLedgerResult").Replace("{0}", successCount.ToString()).Replace("{1}", failedCount.ToString());
        }

        private void SetResult(string id, string message, string tipMessage, string colorKey)
        {
            SynLedgerModel model = GetModel(id);
            model.IsComplate = true;
            model.Message = message;
            model.TipMessage = tipMessage;
            // Every result, success or failure, overwrites lastMessage, so SynComplateAll reports
            // whichever row finished last.
            lastMessage = message;
            // Only the brush assignment runs on the UI thread. The brush is fetched from
            // Generic.xaml by its key.
            Execute.OnUIThread(() => model.StatusColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", colorKey));
        }
    }
}
