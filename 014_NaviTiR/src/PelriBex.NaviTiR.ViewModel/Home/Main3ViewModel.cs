/*
 * Home page statistics: overall defect figures, the per-ledger list and the current date text, all
 * filled by the Main3Controller it creates with itself. Loading runs the controller on a
 * thread-pool task, and the command returns at once. Three open commands each show a modal window
 * with a controller made by Main3Controller, owned by the host control's window, and only when a
 * ledger is selected.
 */
using PelriBex.Navitir.Controller.Main;
using PelriBex.Navitir.Controller.ViewModel.Main;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.View.Home;
using PelriBex.NaviTiR.View.Inspection;
using System.Collections.Generic;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Home
{
    /// <summary>
    /// 首页：全部台账的缺陷统计与各台账统计
    /// </summary>
    public class Main3ViewModel : BaseViewModel, IMainViewModel3
    {
        private Main3Controller controller;
        private BaseUserControl view;
        /// <summary>
        /// Starts as an empty VO so bindings have an object before loading fills it; the ledger
        /// list starts null.
        /// </summary>
        private MainStatisticalDataVO mainStatisticalData = new MainStatisticalDataVO();
        private List<LedgerStatisticalDataVO> ledgerStatisticalDataList;
        private string curentDate;

        public Main3ViewModel(BaseUserControl view)
        {
            this.view = view;
            this.controller = new Main3Controller(this);
        }

        public MainStatisticalDataVO MainStatisticalDataVO
        {
            get { return mainStatisticalData; }
            set { mainStatisticalData = value; OnPropertyChanged("MainStatisticalDataVO"); }
        }

        public List<LedgerStatisticalDataVO> LedgerStatisticalDataList
        {
            get { return ledgerStatisticalDataList; }
            set { ledgerStatisticalDataList = value; OnPropertyChanged("LedgerStatisticalDataList"); }
        }

        public LedgerStatisticalDataVO SelectLedgerStatisticalDataVO { get; set; }

        public string CurentDate
        {
            get { return curentDate; }
            set { curentDate = value; OnPropertyChanged("CurentDate"); }
        }

        public ICommand LoadCommand
        {
            // LoadData runs on a thread-pool thread that is not awaited, so any properties it sets
            // here are set from that thread.
            get { return new DelegateCommand(obj => System.Threading.Tasks.Task.Run(() => this.controller.LoadData())); }
        }

        public ICommand OpenLedgerCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // With no ledger selected, nothing opens and no controller is created.
                    if (this.SelectLedgerStatisticalDataVO != null)
                    {
                        // ShowDialog blocks until the form closes; the form's owner is the window
                        // that holds the view.
                        new MainLedgerForm(this.controller.CreateMainLedgerController()) { Owner = this.view.PWindow }.ShowDialog();
                    }
                });
            }
        }

        /// <summary>
        /// 所选台账的任务
        /// </summary>
        public ICommand OpenTaskCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    if (this.SelectLedgerStatisticalDataVO != null)
                    {
                        // Same pattern as the ledger command: a modal window for the selection, or
                        // nothing when no ledger is selected.
                        new TaskMainForm(this.controller.CreateTaskMainController()) { Owner = this.view.PWindow }.ShowDialog();
                    }
                });
            }
        }

        /// <summary>
        /// 所选台账的日常巡检
        /// </summary>
        public ICommand OpenDailyCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    if (this.SelectLedgerStatisticalDataVO != null)
                    {
                        // Same pattern for daily inspections; no form is created without a
                        // selected ledger.
                        new DailyMainForm(this.controller.CreateDailyMainBaseController()) { Owner = this.view.PWindow }.ShowDialog();
                    }
                });
            }
        }
    }
}
