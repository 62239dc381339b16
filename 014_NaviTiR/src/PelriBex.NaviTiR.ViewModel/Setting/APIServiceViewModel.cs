/*
 * View model for the local web service window, with an APIServiceController bound to it and
 * dialogs and prompts going through IAPIServiceNotice. The controller loads the service URLs and
 * configuration, and it runs start, stop and auto-start. It pushes state in through ServiceUrlList
 * and the write-only ServiceConfig, and it asks for confirmation or shows errors and notices
 * through the public Show methods. The commands only forward to the controller or the notice, and
 * the port dialog triggers a reload when it reports a save.
 */
using PelriBex.Navitir.Controller.Service;
using PelriBex.Navitir.Controller.ViewModel.Service;
using PelriBex.Navitir.Controller.VO.Service;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Setting.Notice;
using System.Collections.Generic;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Setting
{
    /// <summary>
    /// 本地Web服务（API服务和网站）窗口视图模型
    /// </summary>
    public class APIServiceViewModel : BaseViewModel, IAPIServiceViewModel
    {
        private APIServiceController controller;
        private IAPIServiceNotice viewNotice;

        public APIServiceViewModel(IAPIServiceNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            controller = new APIServiceController();
            controller.BindView(this);
        }

        private List<ServiceUrlVO> serviceUrlList;
        public List<ServiceUrlVO> ServiceUrlList
        {
            get { return serviceUrlList; }
            set
            {
                serviceUrlList = value;
                OnPropertyChanged("ServiceUrlList");
            }
        }

        private bool autoStart;
        public bool AutoStart
        {
            get { return autoStart; }
            set
            {
                autoStart = value;
                OnPropertyChanged("AutoStart");
            }
        }

        private bool isRunning;
        public bool IsRunning
        {
            get { return isRunning; }
            set
            {
                isRunning = value;
                OnPropertyChanged("IsRunning");
                // IsStopped is derived from isRunning and has no setter, so its notification must
                // be raised here or bindings to it would go stale.
                OnPropertyChanged("IsStopped");
            }
        }

        /// <summary>
        /// 服务未运行（可启动）
        /// </summary>
        public bool IsStopped
        {
            get { return !isRunning; }
        }

        private string startDateTime;
        public string StartDateTime
        {
            get { return startDateTime; }
            set
            {
                startDateTime = value;
                OnPropertyChanged("StartDateTime");
            }
        }

        /// <summary>
        /// This property is write-only and unpacks a config into the three bound properties, each
        /// of which notifies on its own; a null config throws.
        /// </summary>
        public APIServiceConfigVO ServiceConfig
        {
            set
            {
                IsRunning = value.IsRunning;
                // The start time is shown only while the service runs, formatted with the current
                // culture's general date and long time pattern "G"; otherwise it is cleared to an
                // empty string.
                StartDateTime = value.IsRunning ? value.StartDateTime.ToString("G") : string.Empty;
                AutoStart = value.AutoStartEnable;
            }
        }

        public ICommand LoadCommand
        {
            get { return new DelegateCommand(obj => controller.LoadData()); }
        }

        public ICommand StartCommand
        {
            get { return new DelegateCommand(obj => controller.Start()); }
        }

        public ICommand StopCommand
        {
            get { return new DelegateCommand(obj => controller.Stop()); }
        }

        public ICommand AutoStartCommand
        {
            get { return new DelegateCommand(obj => controller.SetAutoStart()); }
        }

        public ICommand PortCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The data reloads only when the port dialog returns true, so the window
                    // refreshes after a save, while a cancelled dialog leaves the view untouched.
                    if (viewNotice.ShowAPIServicePortForm())
                    {
                        controller.LoadData();
                    }
                });
            }
        }

        public ICommand AppManageCommand
        {
            // The button opens the window with false, unlike ShowAppManageForm below, which passes
            // true so the add dialog opens at once.
            get { return new DelegateCommand(obj => viewNotice.ShowAppManageForm(false)); }
        }

        public bool ShowConfirmDialog(string confirmText)
        {
            // Returns true only for OK; any other result counts as refusal.
            return viewNotice.ShowQuestion(confirmText, MessageBoxButtonType.OKCancel) == MessageBoxResult.OK;
        }

        public void ShowErrorMessage(string message)
        {
            viewNotice.ShowError(message);
        }

        public void ShowNotifyMessage(string message)
        {
            viewNotice.ShowInformation(message);
        }

        /// <summary>
        /// 服务因没有应用程序无法启动时打开应用程序管理窗口，并弹出添加窗口
        /// </summary>
        public void ShowAppManageForm()
        {
            viewNotice.ShowAppManageForm(true);
        }
    }
}
