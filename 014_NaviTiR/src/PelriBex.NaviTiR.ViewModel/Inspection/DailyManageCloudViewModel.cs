/*
 * Provides the cloud version of the daily ledger list. The constructor creates its own
 * DailyManageCloudController bound to this instance and registers it. Commands forward load,
 * refresh, login, delete and the two download actions to that controller. The controller reads the
 * selection and checked sites through SelectCloud and SelectCheckCloudSites, and asks this view
 * model to open the download and sync forms.
 */
using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.ViewModel.Daily;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Inspection.Notice;
using System.Collections.Generic;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Inspection
{
    /// <summary>
    /// 云端日常巡检管理视图模型
    /// </summary>
    public class DailyManageCloudViewModel : DailyListViewModel, IDailyManageCloudViewModel
    {
        private DailyManageCloudController controller;
        private bool loginState;

        public DailyManageCloudViewModel(IInspectionNotice view) : base(view)
        {
            // Register runs once the base constructor has stored the view, so prompts are
            // available to the controller.
            this.controller = new DailyManageCloudController(this);
            this.controller.Register();
        }

        public bool LoginState
        {
            get { return loginState; }
            set { loginState = value; OnPropertyChanged("LoginState"); }
        }

        /// <summary>
        /// Both wrap base members, so they always reflect the current row selection and checks.
        /// </summary>
        public DailyLedgerVO SelectCloud { get { return SelectedDaily; } }

        public List<DailyLedgerVO> SelectCheckCloudSites { get { return CheckedDailyList; } }

        public void ShowDownloadForm(DailyDownloadController controller)
        {
            view.OpenDailyDownloadForm(controller);
        }

        public void ShowSynDailyForm(SynDailyBaseController controller)
        {
            view.OpenSynDailyForm(controller);
        }

        public void Relase()
        {
            controller.Relase();
        }

        public ICommand LoadCommand { get { return new DelegateCommand(obj => controller.LoadData()); } }

        /// <summary>
        /// Search asks the controller to refresh rather than filtering locally.
        /// </summary>
        public ICommand SearchCommand { get { return new DelegateCommand(obj => controller.Refresh()); } }

        public ICommand LoginCommand { get { return new DelegateCommand(obj => controller.Login()); } }

        public ICommand DeleteCommand { get { return new DelegateCommand(obj => controller.DelCheckedSite()); } }

        public ICommand DownloadCommand { get { return new DelegateCommand(obj => controller.Download()); } }

        /// <summary>
        /// This command calls the controller's Download2, while DownloadCommand calls Download.
        /// </summary>
        public ICommand SynDownloadCommand { get { return new DelegateCommand(obj => controller.Download2()); } }

        public ICommand DetailCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The detail form opens only when a cloud ledger row is selected.
                    if (SelectCloud != null)
                    {
                        view.OpenDailyMainForm(controller.CreateCloudDailyDetailController());
                    }
                });
            }
        }
    }
}
