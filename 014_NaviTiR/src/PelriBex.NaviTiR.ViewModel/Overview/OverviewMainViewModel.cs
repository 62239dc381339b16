/*
 * Drives the overview screen: a ledger tree shown in two forms, a date range with preset types,
 * defect-level checkboxes, search text, and a client-side paged list of device statistics. The
 * constructor creates a MainController with this instance and subscribes to deletion events, which
 * reload everything until CloseCommand unsubscribes. Data arrives through the setter-only
 * LegerTreeList, which fills TreeNodes and through it TreeNodes2, and through
 * DeviceStatisticalDataList. Every assignment to DeviceStatisticalDataList re-runs GridViewPage.
 * GridViewPage shares currentPage, tmpPageSize and maxPageNumber with the paging commands: it
 * recomputes the page count, clamps the current page, slices the visible rows and asks the view to
 * select the grid.
 */
using PelriBex.Navitir.BaseUIV2.Controls;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller.Main;
using PelriBex.NaviTiR.Event;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.ViewModel.Overview.Model;
using PelriBex.NaviTiR.ViewModel.Overview.Notice;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Overview
{
    /// <summary>
    /// 概览界面数据层
    /// </summary>
    public class OverviewMainViewModel : BaseViewModel
    {
        #region 属性

        /// <summary>
        /// 主界面控制器
        /// </summary>
        private MainController controller;
        /// <summary>
        /// 概览界面接口的实例
        /// </summary>
        private IOverviewMainNotice view;
        /// <summary>
        /// 画像タグ情報
        /// </summary>
        private TreeNodeTag selectedTreeNodeTag;
        /// <summary>
        /// 台帐树下拉框值集合
        /// </summary>
        private List<TreeNodeModel> treeNodes;
        /// <summary>
        /// 设置路径选择器的树节点
        /// </summary>
        private List<TreeItemModel> treeNodes2;
        /// <summary>
        /// 设备主统计数据实体
        /// </summary>
        private MainStatisticalDataModel mainStatisticalData;
        /// <summary>
        /// 设备详细统计数据
        /// </summary>
        private List<DeviceStatisticalDataModel> deviceStatisticalDataTempList;
        /// <summary>
        /// 设备详细统计数据
        /// </summary>
        private List<DeviceStatisticalDataModel> deviceStatisticalDataPageList;
        /// <summary>
        /// 当前页
        /// </summary>
        private int currentPage = 1;
        /// <summary>
        /// 临时的页面尺寸
        /// </summary>
        private int tmpPageSize = 10;
        /// <summary>
        /// 判断数据是否为空时显示的图标
        /// </summary>
        private Visibility iconEmptyVisibility;
        /// <summary>
        /// 页面尺寸选项列表
        /// </summary>
        private List<int> pageSizeList;
        /// <summary>
        /// 总页数
        /// </summary>
        private string totalPage;
        /// <summary>
        /// 搜索内容
        /// </summary>
        private string searchContent;
        /// <summary>
        /// 开始日期
        /// </summary>
        private string beginDate;
        /// <summary>
        /// 结束日期
        /// </summary>
        private string endDate;
        /// <summary>
        /// 日期类型
        /// </summary>
        private DateType dateType;
        /// <summary>
        /// 是否勾选紧急
        /// </summary>
        private bool isCheckedCritical;
        /// <summary>
        /// 是否勾选严重
        /// </summary>
        private bool isCheckedSevere;
        /// <summary>
        /// 是否勾选判定
        /// </summary>
        private bool isCheckedGeneral;
        /// <summary>
        /// 是否勾选注意
        /// </summary>
        private bool isCheckedAttention;
        /// <summary>
        /// 是否勾选正常
        /// </summary>
        private bool isCheckedNormal;
        /// <summary>
        /// 是否正在选择日期类型并设置开始、结束日期值
        /// </summary>
        private bool isSelectingDateType;
        /// <summary>
        /// 最大页数
        /// </summary>
        private int maxPageNumber;
        /// <summary>
        /// 概览界面数据层基础构造器
        /// </summary>
        /// <param name="view">概览界面的接口</param>
        public OverviewMainViewModel(IOverviewMainNotice view)
        {
            this.view = view;
            // The controller is handed this instance; the setter-only LegerTreeList and the list
            // setters are how loaded data reaches this class from outside.
            this.controller = new MainController(this);

            // The subscription lasts until CloseCommand unsubscribes the same handler; until then
            // each deletion event triggers a full reload.
            PelriBex.EventBus.EventBus.Current.Subscribe<DeleteInspectDataEvent>(DeleteInspectDataEventHandler);
        }

        private void DeleteInspectDataEventHandler(DeleteInspectDataEvent e)
        {
            // The event's contents are not read; any deletion reloads all data rather than
            // removing one row.
            controller.LoadData();
        }

        /// <summary>
        /// 画像タグ情報のゲッタ
        /// </summary>
        /// <returns>画像タグ情報のオブジェクト</returns>
        public TreeNodeTag SelectedTreeNodeTag
        {
            // Read-only from outside; it stays null until SelectedItemChangedCommand builds a tag
            // from a tree selection.
            get { return this.selectedTreeNodeTag; }
        }

        public List<LedgerTreeVO> LegerTreeList
        {
            set
            {
                // The order matters: LedgerTreeViewUtil builds the node list and ExpandedTree runs
                // before TreeNodes is assigned. The TreeNodes setter copies each node's IsOpen
                // into TreeNodes2, so expansion done after assignment would not reach the second
                // tree.
                Execute.OnUIThread(() =>
                {
                    List<TreeNodeModel> treeNodeModelList = LedgerTreeViewUtil.GetTreeNodeModelList(value);
                    LedgerTreeViewUtil.ExpandedTree(treeNodeModelList, 0);
                    this.TreeNodes = treeNodeModelList;
                }, false);
            }
        }

        /// <summary>
        /// 台帐树下拉框值集合
        /// </summary>
        /// <returns>台帐树下拉框值集合的对象</returns>
        public List<TreeNodeModel> TreeNodes
        {
            get { return treeNodes; }
            set
            {
                treeNodes = value;
                OnPropertyChanged("TreeNodes");
                // Every assignment to TreeNodes also rebuilds TreeNodes2, so the two tree views
                // always come from the same node list.
                SetComboxTreeData(value);
            }
        }
        /// <summary>
        /// Copies exactly three levels: roots, their children and grandchildren; nodes deeper than
        /// that are not copied. Each root and child must have a non-null Items, since both are
        /// enumerated. For example, one root with two children holding one grandchild each yields
        /// one TreeItemModel with two items, each with one item. A null argument leaves TreeNodes2
        /// as an empty list rather than null.
        /// </summary>
        private void SetComboxTreeData(List<TreeNodeModel> treeNodeModels)
        {
            treeNodes2 = new List<TreeItemModel>();
            if (treeNodeModels != null)
            {
                foreach (var item in treeNodeModels)
                {
                    TreeItemModel treeItemModel = GetTreeItemModel(item);
                    treeNodes2.Add(treeItemModel);
                    foreach (var item2 in item.Items)
                    {
                        TreeItemModel treeItemModel2 = GetTreeItemModel(item2);
                        treeItemModel.Items.Add(treeItemModel2);
                        foreach (var item3 in item2.Items)
                        {
                            TreeItemModel treeItemModel3 = GetTreeItemModel(item3);
                            treeItemModel2.Items.Add(treeItemModel3);
                        }
                    }
                }
            }

            // The field was already replaced at the start, so this assignment only raises the
            // TreeNodes2 notification for the finished tree.
            this.TreeNodes2 = treeNodes2;
        }

        /// <summary>
        /// 设置路径选择器的树节点
        /// </summary>
        /// <returns>设置路径选择器的树节点的对象</returns>
        public List<TreeItemModel> TreeNodes2
        {
            get { return treeNodes2; }
            set
            {
                treeNodes2 = value;
                OnPropertyChanged("TreeNodes2");
            }
        }

        /// <summary>
        /// 设备主统计数据实体
        /// </summary>
        /// <returns>设备主统计数据实体的对象</returns>
        public MainStatisticalDataModel MainStatisticalData
        {
            get { return mainStatisticalData; }
            set
            {
                mainStatisticalData = value;
                OnPropertyChanged("MainStatisticalData");
            }
        }

        /// <summary>
        /// 设备详细统计数据
        /// </summary>
        /// <returns>设备详细统计数据的对象</returns>
        public List<DeviceStatisticalDataModel> DeviceStatisticalDataList
        {
            // The getter returns the full unpaged list; the visible rows are in
            // DeviceStatisticalDataPageList.
            get { return deviceStatisticalDataTempList; }
            set
            {
                deviceStatisticalDataTempList = value;
                // No notification is raised for this property itself; re-paging through
                // GridViewPage updates the page list, the counters and the total. The value must
                // not be null, because GridViewPage reads its Count.
                GridViewPage();
            }
        }

        /// <summary>
        /// 设备详细统计数据
        /// </summary>
        /// <returns>设备详细统计数据的对象</returns>
        public List<DeviceStatisticalDataModel> DeviceStatisticalDataPageList
        {
            get { return deviceStatisticalDataPageList; }
            set
            {
                deviceStatisticalDataPageList = value;
                // The empty-data icon follows the current page, not the full list: an empty page
                // shows it, any row hides it. The value must not be null because its Count is read
                // here.
                this.IconEmptyVisibility = (this.deviceStatisticalDataPageList.Count == 0) ? Visibility.Visible : Visibility.Collapsed;
                OnPropertyChanged("DeviceStatisticalDataPageList");
            }
        }

        /// <summary>
        /// 判断数据是否为空时显示的图标
        /// </summary>
        /// <returns>判断数据是否为空时显示的图标的对象</returns>
        public Visibility IconEmptyVisibility
        {
            get { return iconEmptyVisibility; }
            set
            {
                iconEmptyVisibility = value;
                OnPropertyChanged("IconEmptyVisibility");
            }
        }

        /// <summary>
        /// 页面尺寸选项列表
        /// </summary>
        /// <returns>页面尺寸选项列表的对象</returns>
        public List<int> PageSizeList
        {
            get { return pageSizeList; }
            set
            {
                pageSizeList = value;
                OnPropertyChanged("PageSizeList");
            }
        }

        /// <summary>
        /// 总页数
        /// </summary>
        public string TotalPage
        {
            get { return totalPage; }
            set
            {
                totalPage = value;
                OnPropertyChanged("TotalPage");
            }
        }
        /// <summary>
        /// 当前页
        /// </summary>
        public int CurrentPage
        {
            get { return currentPage; }
            set
            {
                // No range check happens here; ToCurentPageCommand and GridViewPage clamp the
                // value when they run.
                currentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }

        /// <summary>
        /// 搜索内容
        /// </summary>
        public string SearchContent
        {
            get { return searchContent; }
            set
            {
                searchContent = value;
                OnPropertyChanged("SearchContent");
            }
        }

        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate
        {
            get { return beginDate; }
            set
            {
                beginDate = value;
                OnPropertyChanged("BeginDate");
            }
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate
        {
            get { return endDate; }
            set
            {
                endDate = value;
                OnPropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// 日期类型
        /// </summary>
        public DateType DateType
        {
            get { return dateType; }
            set
            {
                dateType = value;
                OnPropertyChanged("DateType");
            }
        }

        /// <summary>
        /// 是否勾选紧急
        /// </summary>
        public bool IsCheckedCritical
        {
            get { return isCheckedCritical; }
            set
            {
                isCheckedCritical = value;
                OnPropertyChanged("IsCheckedCritical");
            }
        }

        /// <summary>
        /// 是否勾选严重
        /// </summary>
        public bool IsCheckedSevere
        {
            get { return isCheckedSevere; }
            set
            {
                isCheckedSevere = value;
                OnPropertyChanged("IsCheckedSevere");
            }
        }

        /// <summary>
        /// 是否勾选判定
        /// </summary>
        public bool IsCheckedGeneral
        {
            get { return isCheckedGeneral; }
            set
            {
                isCheckedGeneral = value;
                OnPropertyChanged("IsCheckedGeneral");
            }
        }

        /// <summary>
        /// 是否勾选注意
        /// </summary>
        public bool IsCheckedAttention
        {
            get { return isCheckedAttention; }
            set
            {
                isCheckedAttention = value;
                OnPropertyChanged("IsCheckedAttention");
            }
        }

        /// <summary>
        /// 是否勾选正常
        /// </summary>
        public bool IsCheckedNormal
        {
            get { return isCheckedNormal; }
            set
            {
                isCheckedNormal = value;
                OnPropertyChanged("IsCheckedNormal");
            }
        }
        #endregion

        #region 命令定义

        /// <summary>
        /// 关闭界面命令
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                // Each read of this property creates a new command; running it only removes the
                // deletion-event subscription made in the constructor.
                return new DelegateCommand(obj =>
                {
                    PelriBex.EventBus.EventBus.Current.Unsubscribe<DeleteInspectDataEvent>(DeleteInspectDataEventHandler);
                });
            }
        }

        /// <summary>
        /// 加载界面命令
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                // Page-size options become 10, 20, 30, 40 and 50 (i from 1 to 5, times 10),
                // matching the initial tmpPageSize of 10.
                return new DelegateCommand(obj =>
                {
                    //设置页面尺寸选项列表值
                    pageSizeList = new List<int>();
                    for (int i = 1; i < 6; i++)
                    {
                        pageSizeList.Add(i * 10);
                    }
                    this.PageSizeList = pageSizeList;

                    //设置日期开始值和结束值
                    DateTime dateTime = DateTime.Now;
                    // The initial range starts exactly one month back, one day earlier than the
                    // ThisMonth branch of SelectDateTypeCommand gives, although DateType is set to
                    // ThisMonth.
                    dateTime = dateTime.AddMonths(-1);//获取一个月前的日期
                    this.BeginDate = dateTime.ToString("yyyy-MM-dd");
                    dateTime = DateTime.Now;
                    this.EndDate = dateTime.ToString("yyyy-MM-dd");
                    this.DateType = Model.DateType.ThisMonth;

                    // The date strings and DateType are in place before LoadData runs, and both
                    // dates use the yyyy-MM-dd form that the date-change commands parse.
                    controller.LoadData();

                });
            }
        }

        /// <summary>
        /// 选择日期类型命令
        /// </summary>
        public ICommand SelectDateTypeCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // While this flag is true, the begin and end date-change commands, if raised
                    // by the assignments below, keep the chosen DateType instead of switching to
                    // UnAll.
                    this.isSelectingDateType = true;
                    DateTime dateTime;
                    //如果选择今天
                    if (dateType == DateType.Today)
                    {
                        dateTime = DateTime.Now;
                        this.BeginDate = dateTime.ToString("yyyy-MM-dd");
                        dateTime = DateTime.Now;
                        this.EndDate = dateTime.ToString("yyyy-MM-dd");
                    }
                    //如果选择一周
                    else if (dateType == DateType.ThisWeek)
                    {
                        dateTime = DateTime.Now;
                        // The week preset covers seven calendar days including today: today minus
                        // six days through today.
                        dateTime = dateTime.AddDays(-6);
                        this.BeginDate = dateTime.ToString("yyyy-MM-dd");
                        dateTime = DateTime.Now;
                        this.EndDate = dateTime.ToString("yyyy-MM-dd");
                    }
                    //如果选择一个月
                    else if (dateType == DateType.ThisMonth)
                    {
                        dateTime = DateTime.Now;
                        dateTime = dateTime.AddMonths(-1);
                        // Going back one month and forward one day makes the range end on today
                        // without repeating today's day-of-month at the start.
                        dateTime = dateTime.AddDays(1);
                        this.BeginDate = dateTime.ToString("yyyy-MM-dd");
                        dateTime = DateTime.Now;
                        this.EndDate = dateTime.ToString("yyyy-MM-dd");
                    }
                    //如果选择一年
                    else if (dateType == DateType.ThisYear)
                    {
                        dateTime = DateTime.Now;
                        dateTime = dateTime.AddYears(-1);
                        // The same rule as the month preset, one year back plus one day. Any other
                        // DateType, such as UnAll, leaves both dates as they were but still
                        // reloads below.
                        dateTime = dateTime.AddDays(1);
                        this.BeginDate = dateTime.ToString("yyyy-MM-dd");
                        dateTime = DateTime.Now;
                        this.EndDate = dateTime.ToString("yyyy-MM-dd");
                    }
                    // The flag is cleared before reloading, so later manual date edits reset
                    // DateType to UnAll again.
                    this.isSelectingDateType = false;
                    this.controller.LoadInspectPointData();
                });
            }
        }

        /// <summary>
        /// 设置开始日期选择器的值发生改变命令
        /// </summary>
        public ICommand BeginSelectedDateChangedCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // A manual edit of the begin date switches the preset off; a change caused by
                    // SelectDateTypeCommand keeps it.
                    if (!isSelectingDateType)
                    {
                        this.DateType = DateType.UnAll;
                    }

                    // Both strings must parse as dates. When begin is later than end, the user is
                    // told, and begin is moved to end, leaving a one-day range.
                    if (Convert.ToDateTime(this.BeginDate) > Convert.ToDateTime(this.EndDate))
                    {
                        view.ShowInformation(LanguageUtil.GetLanguageStr("ResStartEarlierEndTime"));
                        this.BeginDate = this.EndDate;
                    }

                    controller.LoadInspectPointData();
                });
            }
        }

        /// <summary>
        /// 设置结束日期选择器的值发生改变命令
        /// </summary>
        public ICommand EndSelectedDateChangedCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    if (!isSelectingDateType)
                    {
                        this.DateType = DateType.UnAll;
                    }

                    // Mirror of the begin-date rule: an end earlier than begin is moved up to
                    // begin, so end is never before begin after this runs.
                    if (Convert.ToDateTime(this.BeginDate) > Convert.ToDateTime(this.EndDate))
                    {
                        view.ShowInformation(LanguageUtil.GetLanguageStr("ResEndEarlierStartTime"));
                        this.EndDate = this.BeginDate;
                    }

                    controller.LoadInspectPointData();
                });
            }
        }

        /// <summary>
        /// 路径树选择器值发生改变命令
        /// </summary>
        /// <value>值发生改变命令实体</value>
        public ICommand SelectedItemChangedCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    var treeItemModel = obj as TreeItemModel;
                    // Any parameter that is not a TreeItemModel, including null, is ignored and
                    // nothing reloads.
                    if (treeItemModel == null)
                    {
                        return;
                    }

                    // The TreeItemModel is converted back to a childless TreeNodeModel.
                    // GetLedgerNode then finds the ledger owning it by NodeID within TreeNodes and
                    // must return a node, because its UUID and Name are read.
                    TreeNodeModel treeNodeModel = GetTreeNodeModel(treeItemModel);
                    //台帐名称
                    TreeNodeModel ledgerTreeNodeModel = LedgerTreeViewUtil.GetLedgerNode(treeNodeModel.NodeID, this.TreeNodes);
                    LedgerTreeVO ledgerTreeVO = new LedgerTreeVO(ledgerTreeNodeModel.UUID, ledgerTreeNodeModel.Name);
                    // A new tag is built on each selection. It holds the path name, the converted
                    // type, the ledger name as parent, and both ledger objects, and it replaces
                    // the one exposed by SelectedTreeNodeTag before the reload.
                    selectedTreeNodeTag = new TreeNodeTag()
                    {
                        TreeNode = treeNodeModel.Name, //路径名称
                        Type = LedgerTreeViewUtil.TreeNodeType(treeNodeModel.Type),//类型
                        ParentTreeNode = ledgerTreeVO.Name,
                        LedgerTreeVO = ledgerTreeVO,
                        LedgerTreeItemVO = new LedgerTreeItemVO(treeNodeModel.UUID, treeNodeModel.ID, treeNodeModel.Name, LedgerTreeViewUtil.GetTreeItemType(treeNodeModel.Type), ledgerTreeVO)
                    };

                    this.controller.LoadInspectPointData();

                });
            }
        }

        /// <summary>
        /// 查询命令
        /// </summary>
        /// <value>查询命令实体</value>
        public ICommand SearchCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    this.controller.Filter();
                });
            }
        }

        /// <summary>
        /// 鼠标双击命令
        /// </summary>
        /// <value>鼠标双击命令实体</value>
        public ICommand MouseDoubleClickCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // A parameter of another type becomes null and is still passed to
                    // CreateInspectTargetController.
                    DeviceStatisticalDataModel deviceStatisticalData = obj as DeviceStatisticalDataModel;
                    view.OpenInspectDataForm(controller.CreateInspectTargetController(deviceStatisticalData));
                });
            }
        }

        /// <summary>
        /// 查看趋势图命令
        /// </summary>
        public ICommand ViewTrendChardCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The row is looked up by ID in the full list, not the current page, so a row
                    // on any page matches. Object.Equals compares the ID with the possibly boxed
                    // parameter by value, and no match passes null on.
                    DeviceStatisticalDataModel deviceStatisticalData = this.deviceStatisticalDataTempList.Find(a => Object.Equals(a.ID, obj));
                    view.OpenInspectDataForm(controller.CreateInspectTargetController(deviceStatisticalData));
                });
            }
        }

        /// <summary>
        /// 页面尺寸选项改变命令
        /// </summary>
        public ICommand PageSizeSelectCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The parameter must be one of the numeric page-size options; int.Parse throws
                    // on anything else.
                    this.tmpPageSize = int.Parse(obj.ToString());
                    if (this.maxPageNumber == 0)
                    {
                        this.maxPageNumber = 1;
                    }
                    // This shows the old page count, never 0; GridViewPage then recomputes
                    // maxPageNumber for the new size and overwrites TotalPage.
                    this.TotalPage = string.Format("{0}" + LanguageUtil.GetLanguageStr("ResPage"), maxPageNumber);
                    GridViewPage();
                });
            }
        }

        /// <summary>
        /// 去第一页命令
        /// </summary>
        public ICommand ToFirstPageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Nothing happens when there are no pages or the first page is already shown,
                    // so no needless re-slice occurs.
                    if (this.maxPageNumber > 0 && this.CurrentPage != 1)
                    {
                        this.CurrentPage = 1;
                        GridViewPage();
                    }
                });
            }
        }

        /// <summary>
        /// 去最后一页命令
        /// </summary>
        public ICommand ToLastPageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Runs only when a later page exists; CurrentPage jumps to maxPageNumber and
                    // the rows are sliced again.
                    if (this.maxPageNumber > 0 && this.CurrentPage < this.maxPageNumber)
                    {
                        this.CurrentPage = this.maxPageNumber;
                        GridViewPage();
                    }
                });
            }
        }

        /// <summary>
        /// 上一页命令
        /// </summary>
        public ICommand ToPrePageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Steps back one page only from page 2 or later; on page 1 or with no data it
                    // does nothing.
                    if (this.CurrentPage > 1 && this.maxPageNumber > 0)
                    {
                        this.CurrentPage -= 1;
                        GridViewPage();
                    }
                });
            }
        }

        /// <summary>
        /// 下一页命令
        /// </summary>
        public ICommand ToNextPageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Steps forward one page only while a later page exists.
                    if (this.CurrentPage < this.maxPageNumber && this.maxPageNumber > 0)
                    {
                        this.CurrentPage += 1;
                        GridViewPage();
                    }
                });
            }
        }

        /// <summary>
        /// 去指定页命令
        /// </summary>
        public ICommand ToCurentPageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // CurrentPage holds whatever the user typed. An in-range value is simply
                    // re-sliced. Otherwise it is clamped: with 4 pages, 9 becomes 4, and 0 or a
                    // negative number becomes 1.
                    int currentPage = this.CurrentPage;
                    if (this.maxPageNumber > 0)
                    {
                        if (currentPage > 0 && currentPage <= this.maxPageNumber)
                        {
                            GridViewPage();
                        }
                        else
                        {
                            currentPage = currentPage > this.maxPageNumber ? this.maxPageNumber : 1;
                            this.CurrentPage = currentPage;
                            GridViewPage();
                        }
                    }
                    else
                    {
                        // With no pages nothing is sliced, and the page number shown is reset to
                        // 1.
                        currentPage = 1;
                    }

                    // Assigned again in every branch, so the page box always ends showing the
                    // value that was actually used.
                    this.CurrentPage = currentPage;
                });
            }
        }
        #endregion

        /// <summary>
        /// 分页查询
        /// </summary>
        private void GridViewPage()
        {
            // Ceiling division: 23 rows at 10 per page gives 2 + 1 = 3 pages, 20 rows gives 2, and
            // 0 rows gives 0. tmpPageSize must not be 0.
            maxPageNumber = deviceStatisticalDataTempList.Count / tmpPageSize + (deviceStatisticalDataTempList.Count % tmpPageSize == 0 ? 0 : 1);
            // TotalPage is the count followed by the localized ResPage text.
            this.TotalPage = string.Format("{0}" + LanguageUtil.GetLanguageStr("ResPage"), maxPageNumber);
            // Page 0, which is set after an empty page, is moved back to 1 before slicing.
            if (this.CurrentPage == 0 && maxPageNumber >= 0)
            {
                this.CurrentPage = 1;
            }
            // When the list shrinks, the page is pulled back to the last one: on page 5 with 23
            // rows at 10 per page, CurrentPage becomes 3.
            if (maxPageNumber > 0 && this.CurrentPage > maxPageNumber)
            {
                this.CurrentPage = maxPageNumber;
            }


            // Page 3 at size 10 gives first index 20 and last index 30; the last index is clipped
            // to 23 below, so rows 20 to 22 are shown.
            int firstIndex = (this.CurrentPage - 1) * tmpPageSize;//每一页的开始索引
            int lastIndex = this.CurrentPage * tmpPageSize;//每一页的结束索引
            if (lastIndex > deviceStatisticalDataTempList.Count)
            {
                lastIndex = deviceStatisticalDataTempList.Count;
            }

            List<DeviceStatisticalDataModel> deviceStatisticalDatas = new List<DeviceStatisticalDataModel>();

            for (int i = firstIndex; i < lastIndex && i < deviceStatisticalDataTempList.Count; i++)
            {
                deviceStatisticalDatas.Add(deviceStatisticalDataTempList[i]);
            }

            // Assigning through the property also updates the empty-data icon and notifies the
            // grid.
            this.DeviceStatisticalDataPageList = deviceStatisticalDatas;
            if (deviceStatisticalDatas.Count <= 0)
            {
                // An empty page leaves CurrentPage at 0, so the page box shows 0 for no data, and
                // the next call resets it to 1.
                this.CurrentPage = 0;
            }

            // The view is asked to select the grid after every re-slice, including an empty one.
            view.SelectGrid();
        }

        /// <summary>
        /// Copies one node's own fields without its children, starting with an empty Items list
        /// that SetComboxTreeData fills. The type goes from NoteType to ItemType through the enum's
        /// integer value, so the two enums must share numeric values.
        /// </summary>
        private TreeItemModel GetTreeItemModel(TreeNodeModel treeNodeModel)
        {
            TreeItemModel treeItemModel = new TreeItemModel()
            {
                ID = treeNodeModel.ID,
                Image = treeNodeModel.Image,
                IsOpen = treeNodeModel.IsOpen,
                Name = treeNodeModel.Name,
                NodeID = treeNodeModel.NodeID,
                ParentID = treeNodeModel.ParentID,
                RootNode = treeNodeModel.RootNode,
                UUID = treeNodeModel.UUID,
                Type = (ItemType)treeNodeModel.Type.GetHashCode(),
                Items = new List<TreeItemModel>()
            };
            return treeItemModel;
        }

        /// <summary>
        /// The reverse mapping, from ItemType back to NoteType, again by integer value. The result
        /// always has an empty Items list, so it serves only for lookups and tag fields, not as a
        /// tree.
        /// </summary>
        private TreeNodeModel GetTreeNodeModel(TreeItemModel treeItemModel)
        {
            TreeNodeModel treeNodeModel = new TreeNodeModel()
            {
                ID = treeItemModel.ID,
                Image = treeItemModel.Image,
                IsOpen = treeItemModel.IsOpen,
                Name = treeItemModel.Name,
                NodeID = treeItemModel.NodeID,
                ParentID = treeItemModel.ParentID,
                RootNode = treeItemModel.RootNode,
                UUID = treeItemModel.UUID,
                Type = (NoteType)treeItemModel.Type.GetHashCode(),
                Items = new List<TreeNodeModel>()
            };
            return treeNodeModel;
        }
    }
}
