/*
 * Backs the daily inspection main view. The controller is bound in the constructor and fills the
 * ledger tree, test-point list and statistics through the IDailyMainViewModel members. The view
 * model turns tree selection and commands into controller calls. Selecting a tree node builds a
 * fresh DailyMainSelectVO before asking the controller to load test-point data. Dialogs and
 * messages go through IInspectionNotice.
 */
using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.Types;
using PelriBex.Navitir.Controller.ViewModel.Daily;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.NaviTiR.Base;
using PelriBex.LanguageUtils;
using PelriBex.NaviTiR.ViewModel.Inspection.Notice;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Inspection
{
    /// <summary>
    /// 日常巡检台账主视图模型：台账树、测温点巡检统计
    /// </summary>
    public class DailyMainViewModel : BaseViewModel, IDailyMainViewModel
    {
        private DailyMainBaseController controller;
        private IInspectionNotice view;

        private List<LedgerTreeVO> legerTreeList;
        private List<DailyTestPointVO> dailyTestPointList;
        private StatisticalDataVO statisticalData;
        /// <summary>
        /// The default range runs from one year before today up to today, as yyyy-MM-dd strings.
        /// </summary>
        private string beginTime = DateTime.Today.AddYears(-1).ToString("yyyy-MM-dd");
        private string endTime = DateTime.Today.ToString("yyyy-MM-dd");
        private string searchContext = string.Empty;
        private DailyTestPointVO selectDailyTestPoint;
        private bool isReadOnly;
        private Visibility dateVisibility;

        public DailyMainViewModel(DailyMainBaseController controller, IInspectionNotice view)
        {
            this.controller = controller;
            this.view = view;
            // Set before BindView, so the selection object is not null when the controller is
            // bound.
            this.DailyMainSelectData = new DailyMainSelectVO();
            this.controller.BindView(this);
        }

        #region IDailyMainViewModel
        public List<LedgerTreeVO> LegerTreeList
        {
            get { return legerTreeList; }
            set { legerTreeList = value; OnPropertyChanged("LegerTreeList"); }
        }

        public List<DailyTestPointVO> DailyTestPointList
        {
            get { return dailyTestPointList; }
            set { dailyTestPointList = value; OnPropertyChanged("DailyTestPointList"); }
        }

        public StatisticalDataVO StatisticalData
        {
            get { return statisticalData; }
            set { statisticalData = value; OnPropertyChanged("StatisticalData"); }
        }

        public string BeginTime
        {
            get { return beginTime; }
            set { beginTime = value; OnPropertyChanged("BeginTime"); }
        }

        public string EndTime
        {
            get { return endTime; }
            set { endTime = value; OnPropertyChanged("EndTime"); }
        }

        public string SearchContext
        {
            // Never returns null.
            get { return searchContext ?? string.Empty; }
            set { searchContext = value; OnPropertyChanged("SearchContext"); }
        }

        public DailyMainSelectVO DailyMainSelectData { get; set; }

        public DailyTestPointVO SelectDailyTestPoint
        {
            get { return selectDailyTestPoint; }
            set { selectDailyTestPoint = value; OnPropertyChanged("SelectDailyTestPoint"); }
        }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; OnPropertyChanged("IsReadOnly"); }
        }

        /// <summary>
        /// Write-only switch: true shows the date fields and false collapses them, through
        /// DateVisibility.
        /// </summary>
        public bool DateIsVisible { set { DateVisibility = value ? Visibility.Visible : Visibility.Collapsed; } }

        public void ExportSucceed()
        {
            view.ShowInformation(LanguageUtil.GetLanguageStr("ResExportSucess"));
        }

        public void ExportFailed(string message)
        {
            // The {0} placeholder in the localized template is replaced by the failure message.
            view.ShowError(LanguageUtil.GetLanguageStr("ResExportError").Replace("{0}", message));
        }

        public string ShowSaveFileDialog(string fileName)
        {
            // Passes the proposed file name with localized title and filter texts, and returns
            // whatever the view's dialog returns.
            return view.ShowSaveFileDialog(fileName, LanguageUtil.GetLanguageStr("ResExport"), LanguageUtil.GetLanguageStr("ResSelectExcel"));
        }
        #endregion

        public Visibility DateVisibility
        {
            get { return dateVisibility; }
            set { dateVisibility = value; OnPropertyChanged("DateVisibility"); }
        }

        /// <summary>
        /// 选中台账树节点（站点、间隔或设备）
        /// </summary>
        public void SelectTreeNode(object node)
        {
            LedgerTreeItemVO item = node as LedgerTreeItemVO;
            // Defaults to the voltage-level level, which is used when node is null or not a
            // LedgerTreeItemVO. A Bay node sets the bay name; any other item type is treated as
            // equipment.
            DailyMainSelectVO select = new DailyMainSelectVO() { SelectTreeLevel = EquipmentLedgerItemType.BayVoltageLevel };
            if (item != null && item.Type == LedgerTreeItemType.Bay)
            {
                select.SelectTreeLevel = EquipmentLedgerItemType.Bay;
                select.SelectBay = item.Name;
            }
            else if (item != null)
            {
                select.SelectTreeLevel = EquipmentLedgerItemType.Equipment;
                select.SelectEquipment = item.Name;
            }
            // A fresh object replaces the old one, so no bay or equipment name from an earlier
            // selection remains when the controller reloads.
            DailyMainSelectData = select;
            controller.LoadTestPointDailyData();
        }

        /// <summary>
        /// Each read of a command property creates a new DelegateCommand.
        /// </summary>
        public ICommand LoadCommand { get { return new DelegateCommand(obj => controller.LoadData()); } }

        public ICommand SearchCommand { get { return new DelegateCommand(obj => controller.FilterData()); } }

        public ICommand ExportCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Export exists only on DailyMainLocalController; with any other controller
                    // the command does nothing.
                    DailyMainLocalController localController = controller as DailyMainLocalController;
                    if (localController != null)
                    {
                        localController.Export();
                    }
                });
            }
        }

        public ICommand TargetCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Both the trend and the record command require a selected test point. The
                    // controller creates a new child controller for each form it opens.
                    if (SelectDailyTestPoint != null)
                    {
                        view.OpenTargetTrendForm(controller.CreateTargetController());
                    }
                });
            }
        }

        public ICommand RecordCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    if (SelectDailyTestPoint != null)
                    {
                        view.OpenTaskItemRecordForm(controller.CreateTaskItemRecordController());
                    }
                });
            }
        }
    }
}
