/*
 * Presents inspection data for a set of targets as a temperature trend chart with a clickable
 * legend, plus a paged grid of inspection records, for a WPF view. The constructor binds the
 * controller to this view model, and the controller pushes data back by setting TargetList and
 * InspectDataList; most commands simply forward user actions to the controller, which reaches
 * dialogs through the public wrapper methods near the end. Setting TargetList rebuilds the chart
 * in a fixed order: the grid's target models, then the shot-time index map, then the line series
 * that read that map. Paging keeps its state in currentPage, tmpPageSize and maxPageNumber, which
 * GridViewPage and the page commands share.
 */
using NORVAVAN.PdmIR.Application.Localization;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using PelriBex.Navitir.TypeConverter;
using PelriBex.EventBus;
using LiveCharts;
using PelriBex.LanguageUtils;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Event;
using PelriBex.NaviTiR.Overview;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Overview.Model;
using PelriBex.NaviTiR.ViewModel.Overview.Notice;
using PelriBex.Navitir.Controller.Task;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using LiveCharts.Configurations;
using PelriBex.Navitir.Controller.VO.Task;
using LiveCharts.Wpf;
using PelriBex.NaviTiR.ViewModel.Device.Model;
using ImageType = PelriBex.NaviTiR.ViewModel.Overview.Model.ImageType;

namespace PelriBex.NaviTiR.ViewModel.Overview
{
    public class InspectDataViewModel : BaseViewModel
    {
        /// <summary>
        /// Notice interface for every dialog, message box and child form this view model opens.
        /// </summary>
        private IInspectDataNotice view;
        /// <summary>
        /// Receives data-loading, export, edit and delete requests; the constructor calls BindView
        /// on it, so it can call back into this instance.
        /// </summary>
        private InspectTargetBaseController controller;
        /// <summary>
        /// Static, so it is shared by all instances; each constructor replaces it with a new
        /// SystemSettings, and LoadTemperate reads the temperature unit from it.
        /// </summary>
        private static SystemSettings systemSettings;
        private bool isEnableDateTime;
        private string beginDate;
        private string endDate;
        private string bayName;
        private string deviceName;
        private string inspectPointName;
        private string ledgerInfo;
        private int inspectDataCount;
        /// <summary>
        /// Replaced in the constructor by the resource palette; SetChartList picks color i for
        /// target i, so the palette must hold at least as many colors as there are targets.
        /// </summary>
        private List<Color> listColor = new List<Color>();
        /// <summary>
        /// Maps each distinct detail ShotDate string to its position in time order; GetData uses
        /// the position as a point's X value, and SetChartList uses the keys as axis labels.
        /// </summary>
        private Dictionary<string, int> shotTimeList = new Dictionary<string, int>();

        /// <summary>
        /// Default axis caption, shown until LoadTemperate rebuilds it from the configured unit.
        /// </summary>
        private string temperatureInfo = "温度℃";

        /// <summary>
        /// Together with isSelectedTrend, this marks which of the two views is active;
        /// SelectFormCommand keeps exactly one of them true.
        /// </summary>
        private bool isSelectedRecord;

        public string TemperatureInfo
        {
            get { return temperatureInfo; }
            set
            {
                temperatureInfo = value;
                this.OnPropertyChanged("TemperatureInfo");
            }
        }

        /// <summary>
        /// The trend view is active at start, so the first trend selection in SelectFormCommand
        /// returns without reloading.
        /// </summary>
        private bool isSelectedTrend = true;

        private Visibility chartVisibility;

        private Visibility sysVisibility = Visibility.Collapsed;

        private Visibility iconEmptyVisibility = Visibility.Collapsed;

        private Visibility exportReportVisibility;

        private bool exportButtonEnabled;

        private SeriesCollection seriesCollection;

        private DefectStatisticalModel defectStatistical;

        private string[] labels;

        private double maxValueX;

        private double maxValueY;

        private double minValueY;

        private double stepY;

        /// <summary>
        /// One-based page shown in the grid; GridViewPage sets it to 0 when the current slice is
        /// empty.
        /// </summary>
        private int currentPage = 1;
        /// <summary>
        /// Rows per page; 10 matches the first entry of the list LoadCommand builds.
        /// </summary>
        private int tmpPageSize = 10;

        private List<TargetModel> targetModelList;

        private List<InspectDataModel> inspectDataList;

        private List<InspectDataModel> inspectDataPageList;

        /// <summary>
        /// Kept so ViewTypeCommand can rebuild the chart without asking the controller for the data
        /// again.
        /// </summary>
        private List<TargetVO> targetList;

        private TemplateStatus templateStatus;

        private Visibility templateVisibility;

        private List<int> pageSizeList;

        private string totalPage;

        /// <summary>
        /// Legend entries, one per drawn series; SetChartList fills this field directly and
        /// publishes it through Series at the end.
        /// </summary>
        private List<LegendItemModel> _series;

        /// <summary>
        /// When true, SetChartList also draws and lists targets flagged IsDeleted.
        /// </summary>
        private bool isShowHistory; //是否显示历史记录

        #region property
        /// <summary>
        /// The order is required: GetData looks up every detail's ShotDate in shotTimeList, so
        /// GetShotTimeList must run before SetChartList, or the lookup throws KeyNotFoundException.
        /// </summary>
        private void SetChart(List<TargetVO> tList)
        {
            this.SetTargetModelList(tList);
            this.GetShotTimeList(tList);
            this.SetChartList(tList);
        }

        public bool IsEnableDateTime
        {
            get
            {
                return this.isEnableDateTime;
            }
            set
            {
                this.isEnableDateTime = value;
                this.OnPropertyChanged("IsEnableDateTime");
            }
        }

        public string BeginDate
        {
            get
            {
                return this.beginDate;
            }
            set
            {
                this.beginDate = value;
                this.OnPropertyChanged("BeginDate");
            }
        }

        public string EndDate
        {
            get
            {
                return this.endDate;
            }
            set
            {
                this.endDate = value;
                this.OnPropertyChanged("EndDate");
            }
        }

        public string BayName
        {
            get
            {
                return this.bayName;
            }
            set
            {
                this.bayName = value;
                this.OnPropertyChanged("BayName");
            }
        }

        public string DeviceName
        {
            get
            {
                return this.deviceName;
            }
            set
            {
                this.deviceName = value;
                this.OnPropertyChanged("DeviceName");
            }
        }

        public string InspectPointName
        {
            get
            {
                return this.inspectPointName;
            }
            set
            {
                this.inspectPointName = value;
                this.OnPropertyChanged("InspectPointName");
            }
        }

        public string LedgerInfo
        {
            get
            {
                return this.ledgerInfo;
            }
            set
            {
                this.ledgerInfo = value;
                this.OnPropertyChanged("LedgerInfo");
            }
        }

        public int InspectDataCount
        {
            get
            {
                return this.inspectDataCount;
            }
            set
            {
                this.inspectDataCount = value;
                this.OnPropertyChanged("InspectDataCount");
            }
        }

        public bool IsSelectedTrend
        {
            get
            {
                return this.isSelectedTrend;
            }
            set
            {
                this.isSelectedTrend = value;
                this.OnPropertyChanged("IsSelectedTrend");
            }
        }

        public bool IsSelectedRecord
        {
            get
            {
                return this.isSelectedRecord;
            }
            set
            {
                this.isSelectedRecord = value;
                this.OnPropertyChanged("IsSelectedRecord");
            }
        }

        public Visibility ChartVisibility
        {
            get
            {
                return this.chartVisibility;
            }
            set
            {
                this.chartVisibility = value;
                this.OnPropertyChanged("ChartVisibility");
            }
        }

        public Visibility SysVisibility
        {
            get
            {
                return this.sysVisibility;
            }
            set
            {
                this.sysVisibility = value;
                this.OnPropertyChanged("SysVisibility");
            }
        }

        public Visibility IconEmptyVisibility
        {
            get
            {
                return this.iconEmptyVisibility;
            }
            set
            {
                this.iconEmptyVisibility = value;
                // The export button follows the empty-data icon: it is enabled only while the icon
                // is collapsed, and this setter also raises ExportButtonEnabled's notification.
                if (value == Visibility.Collapsed)
                    this.ExportButtonEnabled = true;
                else
                    this.ExportButtonEnabled = false;
                this.OnPropertyChanged("IconEmptyVisibility");
            }
        }

        public Visibility ExportReportVisibility
        {
            get
            {
                return this.exportReportVisibility;
            }
            set
            {
                this.exportReportVisibility = value;
                this.OnPropertyChanged("ExportReportVisibility");
            }
        }

        public bool ExportButtonEnabled
        {
            get
            {
                return this.exportButtonEnabled;
            }
            set
            {
                this.exportButtonEnabled = value;
                this.OnPropertyChanged("ExportButtonEnabled");
            }
        }

        public SeriesCollection SeriesCollection
        {
            get
            {
                return this.seriesCollection;
            }
            set
            {
                this.seriesCollection = value;
                this.OnPropertyChanged("SeriesCollection");
            }
        }

        public DefectStatisticalModel DefectStatistical
        {
            get
            {
                return this.defectStatistical;
            }
            set
            {
                this.defectStatistical = value;
                this.OnPropertyChanged("DefectStatistical");
            }
        }

        public string[] Labels
        {
            get
            {
                return this.labels;
            }
            set
            {
                this.labels = value;
                this.OnPropertyChanged("Labels");
            }
        }

        public double MaxValueX
        {
            get
            {
                return this.maxValueX;
            }
            set
            {
                this.maxValueX = value;
                this.OnPropertyChanged("MaxValueX");
            }
        }

        public double MaxValueY
        {
            get
            {
                return this.maxValueY;
            }
            set
            {
                this.maxValueY = value;
                this.OnPropertyChanged("MaxValueY");
            }
        }

        public double MinValueY
        {
            get
            {
                return this.minValueY;
            }
            set
            {
                this.minValueY = value;
                this.OnPropertyChanged("MinValueY");
            }
        }

        public double StepY
        {
            get
            {
                return this.stepY;
            }
            set
            {
                this.stepY = value;
                this.OnPropertyChanged("StepY");
            }
        }

        public List<TargetModel> TargetModelList
        {
            get
            {
                return this.targetModelList;
            }
            set
            {
                this.targetModelList = value;
                this.OnPropertyChanged("TargetModelList");
            }
        }

        public List<InspectDataModel> InspectDataList
        {
            get
            {
                return this.inspectDataList;
            }
            set
            {
                // No notification is raised for this property itself; GridViewPage re-slices the
                // list and publishes InspectDataPageList and TotalPage instead. GridViewPage reads
                // Count, so the list must not be null.
                this.inspectDataList = value;
                this.GridViewPage();
            }
        }

        public List<InspectDataModel> InspectDataPageList
        {
            get
            {
                return this.inspectDataPageList;
            }
            set
            {
                this.inspectDataPageList = value;
                this.OnPropertyChanged("InspectDataPageList");
            }
        }

        /// <summary>
        /// Write-only; assigning it stores the list for later rebuilds and redraws the chart at
        /// once.
        /// </summary>
        public List<TargetVO> TargetList
        {
            set
            {
                this.targetList = value;
                this.SetChart(value);
            }
        }

        public string Filter
        {
            get
            {
                // Builds a file-dialog filter with one "*.name|*.name" pair per ImageType name,
                // then drops the trailing pipe; names X and Y give "*.X|*.X|*.Y|*.Y". The enum
                // needs at least one name, because the trim takes the length minus one.
                Array array = Enum.GetNames(typeof(ImageType));
                string filter = "";
                foreach (string type in array)
                {
                    filter += "*." + type + "|*." + type + "|";
                }
                filter = filter.Substring(0, filter.Length - 1);
                return filter;
            }
        }

        public TemplateStatus TemplateStatus
        {
            get
            {
                return this.templateStatus;
            }
            set
            {
                this.templateStatus = value;
                this.OnPropertyChanged("TemplateStatus");
                // TemplateVisibility is derived here: collapsed only for NoTemplate, visible for
                // every other status.
                if (value == TemplateStatus.NoTemplate)
                {
                    this.TemplateVisibility = Visibility.Collapsed;
                }
                else
                {
                    this.TemplateVisibility = Visibility.Visible;
                }
            }
        }

        public Visibility TemplateVisibility
        {
            get
            {
                return this.templateVisibility;
            }
            set
            {
                this.templateVisibility = value;
                this.OnPropertyChanged("TemplateVisibility");
            }
        }

        public List<int> PageSizeList
        {
            get
            {
                return this.pageSizeList;
            }
            set
            {
                this.pageSizeList = value;
                this.OnPropertyChanged("PageSizeList");
            }
        }

        public string TotalPage
        {
            get
            {
                return this.totalPage;
            }
            set
            {
                this.totalPage = value;
                this.OnPropertyChanged("TotalPage");
            }
        }

        public int CurrentPage
        {
            get
            {
                return this.currentPage;
            }
            set
            {
                this.currentPage = value;
                this.OnPropertyChanged("CurrentPage");
            }
        }

        /// <summary>
        /// Computed by GridViewPage as the ceiling of rows divided by page size; 0 means there are
        /// no rows, and every page command checks it before moving.
        /// </summary>
        private int maxPageNumber;

        public List<LegendItemModel> Series
        {
            get
            {
                return _series;
            }
            set
            {
                _series = value;
                this.OnPropertyChanged("Series");
            }
        }

        #region Command
        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Sets the date range to the six months ending today, in yyyy-MM-dd form,
                    // because the date commands parse these strings back.
                    var now = DateTime.Now;
                    now = now.AddMonths(-6);
                    BeginDate = now.ToString("yyyy-MM-dd");
                    now = DateTime.Now;
                    EndDate = now.ToString("yyyy-MM-dd");
                    // The loop yields 10, 20, 30, 40 and 50; assigning the property afterwards
                    // raises the notification for the list filled in place.
                    this.pageSizeList = new List<int>();
                    for (int i = 1; i < 6; i++)
                    {
                        this.pageSizeList.Add(i * 10);
                    }
                    this.PageSizeList = this.pageSizeList;
                    this.controller.LoadData();
                });
            }
        }

        public ICommand SynCommond
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Only a DeviceInspectTargetController supports ledger sync; with any other
                    // controller type the command does nothing.
                    DeviceInspectTargetController deviceController = this.controller as DeviceInspectTargetController;
                    if (deviceController != null)
                    {
                        deviceController.SysLedgerDaily();
                    }
                });
            }
        }

        public ICommand SelectFormCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The parameter is compared with the localized trend caption, and any other
                    // value selects the record view. Re-selecting the active view returns early,
                    // so no reload occurs.
                    if (Equals(obj, LanguageUtil.GetLanguageStr("ResTrendGraph")))
                    {
                        if (this.IsSelectedTrend == true)
                        {
                            return;
                        }
                        this.IsSelectedTrend = true;
                        this.IsSelectedRecord = false;
                    }
                    else
                    {
                        if (this.IsSelectedRecord == true)
                        {
                            return;
                        }
                        this.IsSelectedRecord = true;
                        this.IsSelectedTrend = false;
                    }
                    this.controller.LoadData();
                });
            }
        }

        public ICommand CheckDateChangedCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    this.controller.LoadData();
                });
            }
        }

        public ICommand BeginSelectedDateChangedCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Both strings must parse as dates. A begin date after the end date is
                    // reported and clamped to the end date, and the data reloads in either case.
                    if (Convert.ToDateTime(BeginDate) > Convert.ToDateTime(EndDate))
                    {
                        this.view.ShowError(LanguageUtil.GetLanguageStr("ResStartEarlierEndTime"));
                        this.BeginDate = this.EndDate;
                    }
                    this.controller.LoadData();
                });
            }
        }

        public ICommand EndSelectedDateChangedCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Mirrors the begin-date check: an end date before the begin date is reported
                    // and clamped to the begin date before reloading.
                    if (Convert.ToDateTime(BeginDate) > Convert.ToDateTime(EndDate))
                    {
                        this.view.ShowError(LanguageUtil.GetLanguageStr("ResEndEarlierStartTime"));
                        this.EndDate = this.BeginDate;
                    }
                    this.controller.LoadData();
                });
            }
        }

        public ICommand ExportCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    this.controller.ExportExcel();
                });
            }
        }

        public ICommand ExportImageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    this.controller.ExportChart();
                });
            }
        }

        public ICommand ExportDataCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    this.controller.ExportTargetData();
                });
            }
        }

        public ICommand ExportImageAndDataCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    this.controller.ExportChartAndData();
                });
            }
        }

        public ICommand LegendClickCmd
        {
            get
            {
                return new DelegateCommand(l =>
                {
                    // GetData titles each line with its target ID, so the legend ID finds its
                    // series. The first match toggles between visible and collapsed, and the loop
                    // stops there.
                    var l1 = l as LegendItemModel;
                    LineSeries line = null;
                    foreach (var item in this.SeriesCollection)
                    {
                        line = item as LineSeries;
                        if (line.Title == l1.ID)
                        {
                            if (line.Visibility == Visibility.Visible)
                            {
                                line.Visibility = System.Windows.Visibility.Collapsed;
                            }
                            else
                            {
                                line.Visibility = System.Windows.Visibility.Visible;
                            }
                            break;
                        }
                    }

                    // The legend text of the clicked item shows the new state: ThemeColor1 when
                    // its line is visible, ThemeColor201 when it is hidden.
                    foreach (var item in Series)
                    {
                        if (item.ID == l1.ID)
                        {
                            if (line.Visibility == Visibility.Visible)
                            {
                                item.ForgroudColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor1");
                            }
                            else
                            {
                                item.ForgroudColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor201");
                            }
                        }
                    }
                });
            }
        }

        public ICommand GenerateCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    this.view.OpenReportManagerForm(this.controller.CreateReportManagerController());
                });
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Rows are matched by ID equality with the command parameter; Find gives null
                    // when no row matches, and that value goes to controller.Delete as is.
                    InspectDataModel entity = this.InspectDataList.Find(a => Equals(a.ID, obj));
                    this.controller.Delete(entity);
                });
            }
        }

        public ICommand TemplateCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The local variable hides the field of the same name; the point-template
                    // controller comes from the bound controller and is handed to the view's
                    // template form.
                    PointTemplateController controller = this.controller.CreatePointTemplateController();
                    this.view.OpenDeviceTemplateForm(controller);
                });
            }
        }

        public ICommand EditCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The parameter's string form is used as the record ID, whereas
                    // MouseDoubleClickCommand passes an ID only when it receives an
                    // InspectDataModel.
                    this.controller.Edit(obj.ToString());
                });
            }
        }

        public ICommand MouseDoubleClickCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    InspectDataModel entity = obj as InspectDataModel;
                    if (entity != null)
                    {
                        this.controller.Edit(entity.ID);
                    }
                });
            }
        }
        public ICommand PageSizeSelectCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The parameter must parse as an int. GridViewPage recomputes maxPageNumber
                    // and TotalPage from the new size, so the values set here last only until that
                    // call; with 23 rows and size 20 it ends at 2 pages.
                    this.tmpPageSize = int.Parse(obj.ToString());
                    if (this.maxPageNumber == 0)
                    {
                        this.maxPageNumber = 1;
                    }
                    this.TotalPage = string.Format("{0}" + LanguageUtil.GetLanguageStr("ResPage"), this.maxPageNumber);
                    this.GridViewPage();
                });
            }
        }
        public ICommand ToFirstPageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Does nothing when there are no rows or page 1 is already shown; otherwise
                    // jumps to page 1 and re-slices.
                    if (this.maxPageNumber > 0 && this.CurrentPage != 1)
                    {
                        this.CurrentPage = 1;
                        this.GridViewPage();
                    }
                });
            }
        }
        public ICommand ToLastPageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Jumps to the last page and re-slices, unless there are no rows or the last
                    // page is already shown.
                    if (this.maxPageNumber > 0 && this.CurrentPage < this.maxPageNumber)
                    {
                        this.CurrentPage = this.maxPageNumber;
                        this.GridViewPage();
                    }
                });
            }
        }
        public ICommand ToPrePageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Steps back one page only when not on page 1 and rows exist.
                    if (this.CurrentPage > 1 && this.maxPageNumber > 0)
                    {
                        this.CurrentPage = this.CurrentPage - 1;
                        this.GridViewPage();
                    }
                });
            }
        }
        public ICommand ToNextPageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Steps forward one page only when there is a later page.
                    if (this.CurrentPage < this.maxPageNumber && this.maxPageNumber > 0)
                    {
                        this.CurrentPage = this.CurrentPage + 1;
                        this.GridViewPage();
                    }
                });
            }
        }

        public ICommand ToCurentPageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // CurrentPage holds the page the user typed. A page within 1..max is simply
                    // shown; one outside is clamped, so with 3 pages, 7 becomes 3 and 0 or -2
                    // becomes 1. With no rows the page is set to 1 without re-slicing.
                    int currentPage = this.CurrentPage;
                    if (this.maxPageNumber > 0)
                    {
                        if (currentPage > 0 && currentPage <= this.maxPageNumber)
                        {
                            this.GridViewPage();
                        }
                        else
                        {
                            currentPage = currentPage > this.maxPageNumber ? this.maxPageNumber : 1;
                            this.CurrentPage = currentPage;
                            this.GridViewPage();
                        }
                    }
                    else
                    {
                        currentPage = 1;
                    }
                    this.CurrentPage = currentPage;
                });
            }
        }

        public ICommand ViewTypeCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // A parameter of "1" includes deleted targets and any other value hides them;
                    // the chart is rebuilt from the stored targetList, so TargetList must have
                    // been set first.
                    if (obj != null && obj.ToString() == "1")
                    {
                        this.isShowHistory = true;
                        this.SetChart(this.targetList);
                    }
                    else
                    {
                        this.isShowHistory = false;
                        this.SetChart(this.targetList);
                    }
                });
            }
        }

        #endregion

        /// <summary>
        /// This method and the four after it let the bound controller reach the view's dialogs
        /// through this view model.
        /// </summary>
        public string ShowSaveFileDialog(string fileName, string title, string filter)
        {
            return this.view.ShowSaveFileDialog(fileName, title, filter);
        }

        public string ShowFolderBrowserDialog(string fileName, string title)
        {
            return this.view.ShowFolderBrowserDialog(fileName, title);
        }

        public void SaveImage(string fileName)
        {
            this.view.SaveImage(fileName);
        }

        public void ShowMessage(string message)
        {
            this.view.ShowInformation(message);
        }

        public PelriBex.NaviTiR.Base.MessageBoxResult ShowQuestion(string message)
        {
            // The question always offers OK and Cancel buttons.
            return this.view.ShowQuestion(message, MessageBoxButtonType.OKCancel);
        }

        private void SetTargetModelList(List<TargetVO> targetList)
        {
            // Index is the count before the add plus one, giving 1, 2, 3 for three targets. A null
            // detail list yields an empty one, but every detail must carry a non-null
            // targetEnvironment.
            List<TargetModel> targetModelList = new List<TargetModel>();
            targetList.ForEach(target =>
            {
                TargetModel targetModel = new TargetModel
                {
                    Index = targetModelList.Count + 1,
                    ID = target.ID,
                    Name = target.Name,
                    AttentionCount = target.AttentionCount,
                    CriticalDefectCount = target.CriticalDefectCount,
                    EmergencyDefectCount = target.EmergencyDefectCount,
                    GeneralDefectCount = target.GeneralDefectCount,
                    NormalCount = target.NormalCount,
                    SumCount = target.SumCount,
                    TargetDetailVOs = new List<TargetDetailModel>()
                };
                if (target.targetDetailVOs != null)
                {
                    target.targetDetailVOs.ForEach(targetDetail =>
                    {
                        targetModel.TargetDetailVOs.Add(new TargetDetailModel
                        {
                            InspectDataID = targetDetail.InspectDataID,
                            ID = targetDetail.ID,
                            Name = targetDetail.Name,
                            Min = targetDetail.Min,
                            Max = targetDetail.Max,
                            SystemDefectText = targetDetail.SystemDefectText,
                            SystemDefectType = targetDetail.SystemDefectType,
                            TargetEnvironment = new TargetEnvironmentModel
                            {
                                Distance = targetDetail.targetEnvironment.Distance,
                                Humidity = targetDetail.targetEnvironment.Humidity,
                                ShotDate = targetDetail.targetEnvironment.ShotDate,
                                Temperature = targetDetail.targetEnvironment.Temperature,
                                Weather = targetDetail.targetEnvironment.Weather,
                                WindSpeed = targetDetail.targetEnvironment.WindSpeed
                            },
                            UserDefectText = targetDetail.UserDefectText,
                            UserDefectType = targetDetail.UserDefectType
                        });
                    });
                }
                targetModelList.Add(targetModel);
            });
            this.TargetModelList = targetModelList;
        }

        private void SetChartListOld(List<TargetVO> targetList)
        {
            // Starting from the float extremes lets the first detail replace both bounds; with no
            // targets both are set to 0 before conversion.
            float maxTemperature = float.MinValue;
            float minTemperature = float.MaxValue;
            if (targetList.Count <= 0)
            {
                maxTemperature = 0;
                minTemperature = 0;
            }
            var seriesCollection = new SeriesCollection();
            int xLableNumber = 13;

            for (int i = 0; i < targetList.Count; i++)
            {
                var item = targetList[i];
                // Series colors come from the palette by target position. The X label count is at
                // least 13 and grows to the longest detail list.
                seriesCollection.Add(this.GetData(new SolidColorBrush(this.listColor[i]), item));
                if (item.targetDetailVOs.Count > xLableNumber)
                {
                    xLableNumber = item.targetDetailVOs.Count;
                }

                foreach (var detail in item.targetDetailVOs)
                {
                    if (detail.Max > maxTemperature)
                    {
                        maxTemperature = detail.Max;
                    }
                    if (detail.Max < minTemperature)
                    {
                        minTemperature = detail.Max;
                    }
                }
            }
            //获取温度转换展示值
            maxTemperature = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(maxTemperature);
            minTemperature = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(minTemperature);
            // Both bounds are cut down to multiples of 10, and a span under 100 is widened to 100
            // around its midpoint; max 73.4 and min 21.9 become 70 and 20, with midpoint 45,
            // giving 95 and -5. For negatives the C# remainder keeps its sign, so -7 becomes 0.
            int array = 10;
            int maxValue = (int)maxTemperature;
            maxValue = maxValue - ((maxValue + array) % 10);
            int minValue = (int)minTemperature;
            minValue = minValue - (minValue % 10);
            int dValue = 10;
            if ((maxValue - minValue) / array < dValue)
            {
                int x = (maxValue + minValue) / 2;
                maxValue = x + dValue * array / 2;
                minValue = x - dValue * array / 2;
            }
            this.MaxValueY = maxValue;
            this.MinValueY = minValue;
            this.StepY = 10;
            // Labels here are plain point indices, "0" to "n-1".
            this.MaxValueX = xLableNumber - 1;
            this.labels = new string[xLableNumber];
            for (int i = 0; i < xLableNumber; i++)
            {
                this.labels[i] = i.ToString();
            }
            this.Labels = this.labels;
            // Charting.For registers the mapper globally for TargetTooltipModel; this one places
            // points by their index within the series, while SetChartList registers one that uses
            // CountIndex, so the most recent call decides placement.
            Charting.For<TargetTooltipModel>(Mappers.Xy<TargetTooltipModel>().X((value, index) => { return index; }).Y(value => { return value.TemperatureMax; }));
            this.SeriesCollection = seriesCollection;
        }

        private void GetShotTimeList(List<TargetVO> targetList)
        {
            this.shotTimeList = new Dictionary<string, int>();
            var shotTimeListTemp = new List<string>();
            // Collects distinct ShotDate strings across all targets, compared as exact strings, so
            // one instant written two ways gives two keys. Every detail list must be non-null, and
            // every string must parse with DateTime.Parse.
            targetList.ForEach(a =>
            {
                a.targetDetailVOs.ForEach(b =>
                {
                    if (!shotTimeListTemp.Exists(c => { return string.Equals(c, b.ShotDate); }))
                    {
                        shotTimeListTemp.Add(b.ShotDate);
                    }
                });
            });
            //对时间排序，防止数据错乱
            var li = shotTimeListTemp.OrderBy(a => DateTime.Parse(a)).ToList();
            // Positions follow the sorted order: if s2 < s1 < s3 as times, the map is s2→0, s1→1,
            // s3→2.
            for (int i = 0; i < li.Count; i++)
            {
                this.shotTimeList[li[i]] = i;
            }
        }

        private void SetChartList(List<TargetVO> targetList)
        {
            // With no targets both bounds start at 0; otherwise the float extremes are replaced by
            // the first detail.
            float maxTemperature = float.MinValue;
            float minTemperature = float.MaxValue;
            if (targetList.Count <= 0)
            {
                maxTemperature = 0;
                minTemperature = 0;
            }
            _series = new List<LegendItemModel>();
            var seriesCollection = new SeriesCollection();
            int xLableNumber = 13;
            for (int i = 0; i < targetList.Count; i++)
            {
                var item = targetList[i];
                // The color index counts every target, so a hidden deleted target still uses its
                // palette slot and the remaining colors stay stable between modes.
                var brush = new SolidColorBrush(this.listColor[i]);

                if (this.isShowHistory)//显示历史记录
                {
                    seriesCollection.Add(this.GetData(brush, item));
                    _series.Add(new LegendItemModel
                    {
                        ID = item.ID,
                        Title = $"{item.Name}({item.ID})",
                        IsDeleted = item.IsDeleted,
                        ForgroudColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor1"),
                        BackgroudColor = brush
                    });
                }
                else
                {
                    // Outside history mode, deleted targets get no series and no legend item.
                    if (!item.IsDeleted)
                    {
                        seriesCollection.Add(this.GetData(brush, item));
                        _series.Add(new LegendItemModel
                        {
                            ID = item.ID,
                            Title = $"{item.Name}({item.ID})",
                            IsDeleted = item.IsDeleted,
                            ForgroudColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor1"),
                            BackgroudColor = brush
                        });
                    }
                }


                // This scan sits outside the deleted check, so details of hidden deleted targets
                // still widen the X axis and the Y range.
                if (item.targetDetailVOs.Count > xLableNumber)
                {
                    xLableNumber = item.targetDetailVOs.Count;
                }

                foreach (var detail in item.targetDetailVOs)
                {
                    if (detail.Max > maxTemperature)
                    {
                        maxTemperature = detail.Max;
                    }
                    if (detail.Max < minTemperature)
                    {
                        minTemperature = detail.Max;
                    }
                }
            }
            maxTemperature = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(maxTemperature);
            minTemperature = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(minTemperature);

            // The step is the span divided into 10 and rounded up, with a minimum of 1, and the
            // axis is padded by 5 on each side. With max 73.6 and min 21.2 (cut to 73 and 21), the
            // span is 52, so the step is 6, MaxValueY is 78 and MinValueY is 16.
            int array = 10;
            int maxValue = (int)maxTemperature;
            int minValue = (int)minTemperature;
            int stepY = (maxValue - minValue) / array;
            if ((maxValue - minValue) % array > 0)
            {
                stepY++;
            }
            if (stepY == 0)
            {
                stepY = 1;
            }
            this.StepY = stepY;
            this.MaxValueY = maxValue + 5;
            this.MinValueY = minValue - 5;

            // The label count is the largest of 13, the longest detail list and the number of
            // distinct shot times, so every CountIndex has a slot.
            if (this.shotTimeList.Count > xLableNumber)
            {
                xLableNumber = this.shotTimeList.Count;
            }
            this.MaxValueX = xLableNumber - 1;
            this.labels = new string[xLableNumber];
            int j = 0;
            string lastTime = string.Empty;
            // The keys go in the dictionary's enumeration order, which GetShotTimeList filled in
            // time order, so label k matches CountIndex k.
            foreach (var item in this.shotTimeList)
            {
                lastTime = item.Key;
                this.labels[j] = item.Key;
                j++;
            }

            DateTime thisDay = DateTime.Now;
            DateTime.TryParse(lastTime, out thisDay);
            // Each empty slot adds one space to itself and to every earlier label. With 13 slots
            // and 3 dates, slots 3 to 12 end as runs of 10 down to 1 spaces, and each date gets 10
            // trailing spaces, so no two labels are equal.
            for (int i = 0; i < labels.Length; i++)
            {
                if (string.IsNullOrEmpty(labels[i]))
                {
                    thisDay = thisDay.AddDays(1);
                    for (int j2 = 0; j2 < i + 1; j2++)
                    {
                        labels[j2] += " ";
                    }
                }
            }

            this.Labels = this.labels;
            // Points are placed at their shot-time position rather than their order in the series,
            // so targets shot on different dates line up on a shared time axis.
            Charting.For<TargetTooltipModel>(Mappers.Xy<TargetTooltipModel>().X((value, index) => { return value.CountIndex; }).Y(value => { return value.TemperatureMax; }));
            this.SeriesCollection = seriesCollection;
            // Assigning the property raises the Series notification for the list this method
            // built.
            this.Series = _series;
        }

        private LineSeries GetData(SolidColorBrush brush, TargetVO targetVO)
        {
            LineSeries line = new LineSeries();
            line.Values = new ChartValues<TargetTooltipModel>();
            line.DataLabels = true;
            line.LabelPoint = point => point.Y.ToString();
            // LegendClickCmd finds this series by that title, so it must stay the target ID.
            line.Title = targetVO.ID;
            line.Fill = new SolidColorBrush(Colors.Transparent);
            line.LineSmoothness = 0;
            line.Stroke = brush;
            line.Foreground = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor1");
            line.FontSize = ResourceUtil.GetResource<double>("Generic.xaml", "ThemeFontSize_SmallX");
            line.FontFamily = ResourceUtil.GetResource<FontFamily>("Generic.xaml", "ThemeFont");

            // Points are added in shot-date order; ShotDate must convert with Convert.ToDateTime,
            // and it must be a key of shotTimeList.
            targetVO.targetDetailVOs.OrderBy(a => Convert.ToDateTime(a.ShotDate)).ToList().ForEach(taskItem =>
            {
                DateTime showDateTime;
                // The tooltip date comes from the environment's ShotDate; a failed parse leaves
                // DateTime.MinValue, which is what then gets formatted.
                DateTime.TryParse(taskItem.targetEnvironment.ShotDate, out showDateTime);
                TargetTooltipModel v = new TargetTooltipModel
                {
                    InspectDataID = taskItem.InspectDataID,
                    Result = LanguageUtil.GetLanguageStr("ResGeneralDefect"),
                    ShotDate = showDateTime.ToString("yyyy.MM.dd HH:mm"),
                    Weather = WeatherConverter.GetCurentLanWeather(taskItem.targetEnvironment.Weather),
                    WindSpeed = taskItem.targetEnvironment.WindSpeed.ToString() + "m/s",
                    Temperature = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(taskItem.targetEnvironment.Temperature).ToString("F1") + "℃",
                    TemperatureMax = Convert.ToDouble(LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(taskItem.Max).ToString("F1")),
                    Humidity = taskItem.targetEnvironment.Humidity.ToString("0.00"),
                    Distance = taskItem.targetEnvironment.Distance.ToString() + "m",
                    CountIndex = this.shotTimeList[taskItem.ShotDate]
                };
                // A user-assigned defect type takes precedence; the system type is used only when
                // the user type is Unknown, and the final Result comes from that choice.
                DefectType dt = taskItem.UserDefectType;
                if (dt == DefectType.Unknown)
                {
                    dt = taskItem.SystemDefectType;
                }
                v.Result = DefectTypeConvert.GetDefectDescribe(dt);
                line.Values.Add(v);
            });
            return line;
        }

        #endregion property

        #region 构造方法

        public InspectDataViewModel(IInspectDataNotice view, InspectTargetBaseController controller)
        {
            // The subscription keeps the axis caption in step with unit changes.
            PelriBex.EventBus.EventBus.Current.Subscribe<PelriBex.NaviTiR.Event.ChangeTemperateEvent>(this.ChangeTemperateEventEventHandler);
            InspectDataViewModel.systemSettings = new SystemSettings();
            this.view = view;
            this.controller = controller;
            // BindView runs before the palette is loaded, so chart building must not be triggered
            // during binding.
            this.controller.BindView(this);
            this.listColor = ResourceUtil.GetColors();
        }
        private void ChangeTemperateEventEventHandler(ChangeTemperateEvent e)
        {
            // LoadTemperate is called only from here, so TemperatureInfo keeps its default until
            // the first ChangeTemperateEvent arrives.
            LoadTemperate();
        }

        public DataItemDetailController CreateDataItemDetailController(string inspectDataID)
        {
            // Delegates to the controller's ledger-daily factory for the given inspection record.
            return this.controller.CreateLedgerDailyDataItemEditController(inspectDataID);
        }

        #endregion 构造方法

        #region 页码
        /// <summary>
        /// 切换每页数量
        /// </summary>
        private void GridViewPage()
        {
            // Pages are the ceiling of rows over page size: 23 rows at 10 per page give 2 + 1 = 3.
            // A page of 0, left by an earlier empty slice, is reset to 1, and a page past the end
            // is clamped to the last page.
            this.maxPageNumber = (this.inspectDataList.Count / this.tmpPageSize) + ((this.inspectDataList.Count % this.tmpPageSize == 0) ? 0 : 1);
            this.TotalPage = string.Format("{0}" + LanguageUtil.GetLanguageStr("ResPage"), this.maxPageNumber);
            if (this.CurrentPage == 0 && maxPageNumber >= 0)
            {
                this.CurrentPage = 1;
            }
            if (this.maxPageNumber > 0 && this.CurrentPage > this.maxPageNumber)
            {
                this.CurrentPage = this.maxPageNumber;
            }
            // Page 3 of 23 rows at size 10 gives begin 20, with end 30 cut to 23, so 3 rows are
            // shown.
            int begin = (this.CurrentPage - 1) * this.tmpPageSize;
            int end = this.CurrentPage * this.tmpPageSize;
            if (end > this.inspectDataList.Count)
            {
                end = this.inspectDataList.Count;
            }
            List<InspectDataModel> temporaryRecordModel = new List<InspectDataModel>();
            for (int i = begin; (i < end && i < this.inspectDataList.Count); i++)
            {
                temporaryRecordModel.Add(this.inspectDataList[i]);
            }
            this.InspectDataPageList = temporaryRecordModel;
            // An empty slice, for example from an empty list, sets the page to 0, which the next
            // call turns back into 1.
            if (temporaryRecordModel.Count <= 0)
            {
                this.CurrentPage = 0;
            }
        }
        #endregion 页码

        #region 初始化温度单位和读取所有巡检项数据

        private void LoadTemperate()
        {
            // The localized caption gets a unit suffix for C, F or K; any other unit leaves the
            // bare caption.
            SystemTemperatureUnit tempUnit = systemSettings.GetSystemTemperatureUnit();
            string resTemperature = LanguageUtil.GetLanguageStr("ResTemperature"); ;
            if (tempUnit == SystemTemperatureUnit.C)
            {
                resTemperature += "℃";
            }
            else if (tempUnit == SystemTemperatureUnit.F)
            {
                resTemperature += "F";
            }
            else if (tempUnit == SystemTemperatureUnit.K)
            {
                resTemperature += "K";
            }
            this.TemperatureInfo = resTemperature;
        }

        #endregion 初始化温度单位和读取所有巡检项数据

        public bool ShowSelectLedgerDeviceForm(SelectLedgerDeviceViewModel viewModel)
        {
            return this.view.ShowSelectLedgerDeviceForm(viewModel);
        }

        public void OpenSynDailyForm(SynDeviceDailyBaseController controller)
        {
            this.view.OpenSynDailyForm(controller);
        }

        public void ShowWaitForm(Action action, string title)
        {
            // Forwards the action and title with a fixed third argument of 260.
            this.view.ShowWaitForm(action,title,260);
        }

        public bool OpenDataItemDetailForm(DataItemDetailController templateController)
        {
            return this.view.OpenDataItemDetailForm(templateController);
        }
    }
}
