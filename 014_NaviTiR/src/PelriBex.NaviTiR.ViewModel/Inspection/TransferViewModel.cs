/*
 * Backs one transfer window that is shared by four controllers: task upload, task download, daily
 * upload and daily download. Each constructor binds its controller, then Init stores that
 * controller's load and transfer methods and looks up a localized title from a resource key. The
 * list setters turn the incoming items into SynStatusModel rows held in StatusList. The OnSuccess
 * and OnFailed overloads then rewrite one row's Status, finding task rows by ID and daily rows by
 * position. TransferCommand runs the transfer on a thread-pool task and keeps the button disabled
 * until it returns.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.ViewModel.Daily;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.NaviTiR.Base;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Inspection
{
    /// <summary>
    /// 上传、下载视图模型（任务上传、任务下载、日常巡检上传、日常巡检下载共用的列表与状态）
    /// </summary>
    public class TransferViewModel : BaseViewModel, ITaskUploadViewModel, ITaskDownloadViewModel, IDailyUploadViewModel, IDailyDownloadViewModel
    {
        private Action load;
        private Action transfer;
        /// <summary>
        /// Starts empty, so bindings and row updates have a list before any setter runs; each
        /// setter replaces the whole list.
        /// </summary>
        private List<SynStatusModel> statusList = new List<SynStatusModel>();
        private string titleContent;
        /// <summary>
        /// Starts true, so the transfer button can be used before any transfer has run.
        /// </summary>
        private bool btnEnable = true;

        public TransferViewModel(TaskUploadController controller)
        {
            controller.BindView(this);
            Init(controller.LoadData, controller.Upload, "ResUploadTaskToCloud");
        }

        public TransferViewModel(TaskDownloadController controller)
        {
            controller.BindView(this);
            Init(controller.LoadData, controller.Download, "ResDownloadTaskFromCloud");
        }

        public TransferViewModel(DailyUploadController controller)
        {
            controller.BindView(this);
            Init(controller.LoadData, controller.Upload, "ResUploadDaily");
        }

        public TransferViewModel(DailyDownloadController controller)
        {
            controller.BindView(this);
            Init(controller.LoadData, controller.Download, "ResDownloadDailyFromCloud");
        }

        #region 任务
        public List<UploadTaskVO> UploadTaskList
        {
            // Each task becomes a row keyed by its ID, and the OnSuccess and OnFailed overloads
            // for tasks later find the row by that ID.
            set { StatusList = value.ConvertAll(p => new SynStatusModel(p.ID, p.Name, p.LedgerName, p.Status)); }
        }

        public List<DownloadTaskVO> DownloadTaskList
        {
            set { StatusList = value.ConvertAll(p => new SynStatusModel(p.ID, p.Name, p.LedgerName, p.Status)); }
        }

        public void OnSuccess(UploadTaskVO uploadTaskVO)
        {
            // SynStatusModel.Find locates the row whose key equals the task ID, and only that
            // row's Status text changes.
            SynStatusModel.Find(statusList, uploadTaskVO.ID).Status = LanguageUtil.GetLanguageStr("ResUploadSuccess");
        }

        public void OnFailed(UploadTaskVO uploadTaskVO, string message)
        {
            SynStatusModel.Find(statusList, uploadTaskVO.ID).Status = message;
        }

        public void OnSuccess(DownloadTaskVO downloadTaskVO)
        {
            SynStatusModel.Find(statusList, downloadTaskVO.ID).Status = LanguageUtil.GetLanguageStr("ResDownloadComplete");
        }

        public void OnFailed(DownloadTaskVO downloadTaskVO)
        {
            // For downloads, the failure text comes from the VO's ErrorMessage; for uploads, it
            // arrives as a separate parameter.
            SynStatusModel.Find(statusList, downloadTaskVO.ID).Status = downloadTaskVO.ErrorMessage;
        }
        #endregion

        #region 日常巡检
        public List<DailyLedgerVO> UploadList
        {
            // Daily upload rows are keyed by SiteUUID, use SiteName for both text columns, and
            // start with the localized "to be uploaded" status.
            set { StatusList = value.ConvertAll(p => new SynStatusModel(p.SiteUUID, p.SiteName, p.SiteName, LanguageUtil.GetLanguageStr("ResToBeUploaded"))); }
        }

        public List<DownloadDailyVO> DownloadList
        {
            set { StatusList = value.ConvertAll(p => new SynStatusModel(p.ID, p.LedgerName, p.LedgerName, LanguageUtil.GetLanguageStr("ResToBeDownload"))); }
        }

        public void OnSuccess(UploadShowVO vo)
        {
            // Daily results address rows by position, so vo.Index must match the order of the list
            // set through UploadList or DownloadList; an index out of range throws
            // ArgumentOutOfRangeException.
            statusList[vo.Index].Status = LanguageUtil.GetLanguageStr("ResUploadSuccess");
        }

        public void OnFailed(UploadShowVO vo)
        {
            statusList[vo.Index].Status = vo.Message;
        }

        public void OnSuccess(DownloadShowVO vo)
        {
            statusList[vo.Index].Status = LanguageUtil.GetLanguageStr("ResDownloadComplete");
        }

        public void OnFailed(DownloadShowVO vo)
        {
            statusList[vo.Index].Status = vo.Message;
        }
        #endregion

        #region 绑定属性
        /// <summary>
        /// Only replacing the whole list raises a StatusList change; the OnSuccess and OnFailed
        /// methods edit rows in place and raise nothing here.
        /// </summary>
        public List<SynStatusModel> StatusList
        {
            get { return statusList; }
            set { statusList = value; OnPropertyChanged("StatusList"); }
        }

        public string TitleContent
        {
            get { return titleContent; }
            set { titleContent = value; OnPropertyChanged("TitleContent"); }
        }

        public bool BtnEnable
        {
            get { return btnEnable; }
            set { btnEnable = value; OnPropertyChanged("BtnEnable"); }
        }
        #endregion

        public ICommand LoadCommand { get { return new DelegateCommand(obj => load()); } }

        public ICommand TransferCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The button is disabled before the task starts, so a second click cannot
                    // start another transfer while one is running.
                    BtnEnable = false;
                    // The transfer runs off the calling thread, and BtnEnable is set back to true
                    // from the pool thread once transfer() returns.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        transfer();
                        BtnEnable = true;
                    });
                });
            }
        }

        /// <summary>
        /// The title is resolved once here, through LanguageUtil, from a resource key such as
        /// "ResUploadDaily".
        /// </summary>
        private void Init(Action load, Action transfer, string titleKey)
        {
            this.load = load;
            this.transfer = transfer;
            this.TitleContent = LanguageUtil.GetLanguageStr(titleKey);
        }
    }
}
