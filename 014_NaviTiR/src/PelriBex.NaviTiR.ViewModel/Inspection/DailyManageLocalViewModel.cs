using PelriBex.Navitir.Controller.Controller.Daily;
using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.ViewModel.Daily;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Inspection.Notice;
using System.Collections.Generic;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Inspection
{
    /// <summary>
    /// 本地日常巡检管理视图模型
    /// </summary>
    public class DailyManageLocalViewModel : DailyListViewModel, IDailyManageViewModel
    {
        private DailyManageLocalController controller;

        public DailyManageLocalViewModel(IInspectionNotice view) : base(view)
        {
            this.controller = new DailyManageLocalController();
            this.controller.BindView(this);
            this.controller.Register();
        }

        public DailyLedgerVO SelectDaily { get { return SelectedDaily; } }

        public List<DailyLedgerVO> SelectDailyLedgerList { get { return CheckedDailyList; } }

        public void ShowUploadForm(DailyUploadController controller)
        {
            view.OpenDailyUploadForm(controller);
        }

        public void ShowSynDailyForm(UploadDailyController controller)
        {
            view.OpenSynDailyForm(controller);
        }

        public void Relase()
        {
            controller.Relase();
        }

        public ICommand LoadCommand { get { return new DelegateCommand(obj => controller.LoadData()); } }

        public ICommand SearchCommand { get { return new DelegateCommand(obj => controller.Search()); } }

        public ICommand DeleteCommand { get { return new DelegateCommand(obj => controller.Delete()); } }

        public ICommand UploadCommand { get { return new DelegateCommand(obj => controller.Upload()); } }

        public ICommand SynUploadCommand { get { return new DelegateCommand(obj => controller.Upload2()); } }

        public ICommand DetailCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    if (SelectDaily != null)
                    {
                        view.OpenDailyMainForm(controller.CreateDailyMainController());
                    }
                });
            }
        }

        /// <summary>
        /// 查看所选台账的任务
        /// </summary>
        public ICommand TaskCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    if (SelectDaily != null)
                    {
                        view.OpenTaskMainForm(new TaskMainController(new LedgerID(SelectDaily.SiteUUID)));
                    }
                });
            }
        }
    }
}
