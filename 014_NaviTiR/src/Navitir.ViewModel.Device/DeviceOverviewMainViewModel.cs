/*
 * Backs a device overview screen. It holds the ledger tree, the statistics rows, the date and
 * severity filters and client-side paging state, and exposes them as bindable properties and
 * commands. A DeviceMainController is built around this instance, and the commands call its
 * LoadData, LoadInspectPointData, Filter and SysLedgerDaily. The view is attached later through
 * BindView and is used for dialogs, wait forms and grid selection. Tree data arrives through
 * LegerTreeList and is mirrored into a TreeItemModel copy for the combo tree, while row data
 * arrives through DeviceStatisticalDataList and is sliced into pages by GridViewPage.
 */
using PelriBex.NaviTiR;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller;
using PelriBex.NaviTiR.Controller.Main;
using PelriBex.NaviTiR.Overview;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using PelriBex.NaviTiR.ViewModel.Overview.Model;
using PelriBex.Navitir.BaseUIV2.Controls;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.VO.Main;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using NORVAVAN.PdmIR.Application.Device.DTO;

namespace Navitir.ViewModel.Device
{
    public class DeviceOverviewMainViewModel : BaseViewModel
    {
        /// <summary>
        /// Set by BindView, not the constructor. The dialog and wait-form commands and GridViewPage
        /// all dereference it, so BindView must run before them.
        /// </summary>
        private IDeviceOverviewMainNotice view = null;
        private DeviceMainController controller = null;
        public DeviceDTO deviceDTO;

        private TreeNodeTag selectedTreeNodeTag = null;


        public DeviceOverviewMainViewModel(DeviceDTO deviceDTO)
        {
            this.deviceDTO = deviceDTO;
            // Created here with this instance, before BindView, so the controller exists while
            // view is still null.
            controller = new DeviceMainController(this);
        }

        public void BindView(IDeviceOverviewMainNotice view)
        {
            this.view = view;
        }

        /// <summary>
        /// Null until a tree item is chosen; only SelectedItemChangedCommand replaces it.
        /// </summary>
        public TreeNodeTag SelectedTreeNodeTag
        {
            get { return selectedTreeNodeTag;}
        }


        /// <summary>
        /// Write-only entry point for ledger tree data. Conversion and assignment are posted to the
        /// UI thread, so it can be set from another thread, and assigning TreeNodes then also
        /// rebuilds TreeNodes2.
        /// </summary>
        public List<LedgerTreeVO> LegerTreeList
        {
            set
            {
                Execute.OnUIThread(new Action(() =>
                {
                    List<TreeNodeModel> treeNodes = LedgerTreeViewUtil.GetTreeNodeModelList(value);
                    // Expands the converted tree starting from level 0 before it is published.
                    LedgerTreeViewUtil.ExpandedTree(treeNodes, 0);
                    TreeNodes = treeNodes;
                })); 
               
            }
        }
   
        private List<TreeNodeModel> treeNodes = null;
        public List<TreeNodeModel> TreeNodes
        {
            get { return treeNodes; }
            // Every assignment, null included, rebuilds the combo-tree copy in TreeNodes2.
            set { treeNodes = value; OnPropertyChanged("TreeNodes");
            SetComboxTreeData(value);
            }
        }

        /// <summary>
        /// Copies at most three levels (roots, children, grandchildren) into TreeItemModel form,
        /// and deeper nodes are dropped. For example, a root with one child that has two children
        /// yields one root item, one child item and two grandchild items. A null input gives an
        /// empty list, not null.
        /// </summary>
        private void SetComboxTreeData(List<TreeNodeModel> treeNodeModels)
        {
            treeNodes2 = new List<TreeItemModel>();
            if(treeNodeModels != null)
                foreach (TreeNodeModel model in treeNodeModels)
                {

                    var model2 = GetTreeItemModel(model);
                    treeNodes2.Add(model2);
                    // Each node's Items must be non-null; a foreach over a null collection throws.
                    foreach (TreeNodeModel model3 in model.Items)
                    {
                        var model4 = GetTreeItemModel(model3);
                        model2.Items.Add(model4);
                        foreach (TreeNodeModel model5 in model3.Items)
                        {
                            var model6 = GetTreeItemModel(model5);
                            model4.Items.Add(model6);
                        }
                    }
                }

            // Assigning through the property raises the change notice the combo tree binds to.
            TreeNodes2 = treeNodes2;
        }


        private List<TreeItemModel> treeNodes2 = null;

        public List<TreeItemModel> TreeNodes2
        {
            get { return treeNodes2; }
            set
            {
                treeNodes2 = value;
                OnPropertyChanged("TreeNodes2");
            }
        }

        private MainStatisticalDataModel mainStatisticalData = null;
        public MainStatisticalDataModel MainStatisticalData
        {
            get { return mainStatisticalData; }
            set { mainStatisticalData = value; OnPropertyChanged("MainStatisticalData"); }
        }


        /// <summary>
        /// Full, unpaged row set: GridViewPage slices pages from it, and the row commands search it
        /// by ID.
        /// </summary>
        private List<DeviceStatisticalDataModel> deviceStatisticalDataTempList = null;
        public List<DeviceStatisticalDataModel> DeviceStatisticalDataList
        {
            get { return deviceStatisticalDataTempList; }
            // Setting the full list at once recomputes the page count and the visible page for
            // CurrentPage as it stands. It raises no change notice of its own, and a null value
            // throws inside GridViewPage.
            set {
                deviceStatisticalDataTempList = value;
                GridViewPage();
            }
        }

        private List<DeviceStatisticalDataModel> deviceStatisticalDataPageList = null;
        public List<DeviceStatisticalDataModel> DeviceStatisticalDataPageList
        {
            get { return deviceStatisticalDataPageList; }
            set { deviceStatisticalDataPageList = value;
                // The empty-state icon shows exactly when the visible page has no rows.
                IconEmptyVisibility = deviceStatisticalDataPageList.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                OnPropertyChanged("DeviceStatisticalDataPageList"); }
        }






        private Visibility iconEmptyVisibility;
        public Visibility IconEmptyVisibility
        {
            get { return iconEmptyVisibility; }
            set { iconEmptyVisibility = value; OnPropertyChanged("IconEmptyVisibility"); }
        }

        private List<int> pageSizeList = null;
        public List<int> PageSizeList
        {
            get { return pageSizeList; }
            set
            {
                pageSizeList = value;
                OnPropertyChanged("PageSizeList");
            }
        }

        private string totalPage;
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
        /// Starts at 1. GridViewPage sets it to 0 when the visible page is empty and back to 1 on
        /// its next run.
        /// </summary>
        private int currentPage = 1;
        public int CurrentPage
        {
            get { return currentPage; }
            set
            {
                currentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }

        private string searchContent = null;

        public string SearchContent
        {
            get { return searchContent; }
            set { searchContent = value; OnPropertyChanged("SearchContent"); }
        }

        private string beginDate = null;
        public string BeginDate
        {
            get { return beginDate; }
            set { beginDate = value; OnPropertyChanged("BeginDate"); }
        }

        private string endDate = null;
        public string EndDate
        {
            get { return endDate; }
            set { endDate = value; OnPropertyChanged("EndDate"); }
        }

        private DateType dateType;
        public DateType DateType
        {
            get { return dateType; }
            set { dateType = value; OnPropertyChanged("DateType"); }
        }


        private bool isCheckedCritical;
        public bool IsCheckedCritical
        {
            get { return isCheckedCritical; }
            set { isCheckedCritical = value; OnPropertyChanged("IsCheckedCritical"); }
        }

        private bool isCheckedSevere;
        public bool IsCheckedSevere
        {
            get { return isCheckedSevere; }
            set { isCheckedSevere = value; OnPropertyChanged("IsCheckedSevere"); }
        }

        private bool isCheckedGeneral;
        public bool IsCheckedGeneral
        {
            get { return isCheckedGeneral; }
            set { isCheckedGeneral = value; OnPropertyChanged("IsCheckedGeneral"); }
        }

        private bool isCheckedAttention;
        public bool IsCheckedAttention
        {
            get { return isCheckedAttention; }
            set { isCheckedAttention = value; OnPropertyChanged("IsCheckedAttention"); }
        }

        private bool isCheckedNormal;
        public bool IsCheckedNormal
        {
            get { return isCheckedNormal; }
            set { isCheckedNormal = value; OnPropertyChanged("IsCheckedNormal"); }
        }
        private bool isEnableSyn = false;
        public bool IsEnableSyn
        {
            get { return isEnableSyn; }
            set { isEnableSyn = value; OnPropertyChanged("IsEnableSyn"); }
        }

        #region Commond  

        /// <summary>
        /// Rows per page: starts at 10 and is replaced only by PageSizeSelectCommand.
        /// </summary>
        private int tmpPageSize = 10;
        /// <summary>
        /// True while SelectDateTypeCommand writes its preset dates, so the date-changed commands
        /// leave DateType alone during that window.
        /// </summary>
        private bool isSelectingDateType = false;

        /// <summary>
        /// Each get creates a new DelegateCommand, and all state lives in this class's fields.
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand((obj) => {

                    // Offers page sizes 10, 20, 30, 40 and 50 (i * 10 for i = 1..5).
                    pageSizeList = new List<int>();
                    for (int i = 1; i < 6; i++)
                    {
                        pageSizeList.Add(i * 10);
                    }
                    PageSizeList = pageSizeList;

                    // The initial range runs from the same day one month back to today, so on the
                    // 15th it starts on the 15th of the previous month.
                    DateTime date = DateTime.Now;
                    date = date.AddMonths(-1);
                    BeginDate = date.ToString("yyyy-MM-dd");
                    date = DateTime.Now;
                    EndDate = date.ToString("yyyy-MM-dd");
                    // Marks the range as ThisMonth without running SelectDateTypeCommand.
                    DateType = DateType.ThisMonth;
                    // Runs controller.LoadData behind a wait form titled with the localized
                    // loading text; view must already be bound.
                    view.ShowWaitForm(controller.LoadData, LanguageUtil.GetLanguageStr("ResLoading"), 220);

               });
            }
        }

        public ICommand SelectDateTypeCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Raised before the dates are written and cleared after, so a date-changed
                    // command fired by these assignments keeps the chosen preset instead of
                    // switching to UnAll.
                    isSelectingDateType = true;

                    if (dateType == DateType.Today)
                    {
                        DateTime date = DateTime.Now;
                        BeginDate = date.ToString("yyyy-MM-dd");
                        date = DateTime.Now;
                        EndDate = date.ToString("yyyy-MM-dd");
                    }
                    else if (dateType == DateType.ThisWeek)
                    {
                        DateTime date = DateTime.Now;
                        // Today minus 6 days gives a seven-day window that counts today.
                        date = date.AddDays(-6);
                        BeginDate = date.ToString("yyyy-MM-dd");
                        date = DateTime.Now;
                        EndDate = date.ToString("yyyy-MM-dd");
                    }
                    else if (dateType == DateType.ThisMonth)
                    {
                        DateTime date = DateTime.Now;
                        // One month back plus a day, so on the 15th the range begins on the 16th
                        // of the previous month and ends today.
                        date = date.AddMonths(-1);
                        date = date.AddDays(1);
                        BeginDate = date.ToString("yyyy-MM-dd");
                        date = DateTime.Now;
                        EndDate = date.ToString("yyyy-MM-dd");
                    }
                    else if (dateType == DateType.ThisYear)
                    {
                        DateTime date = DateTime.Now;
                        // One year back plus a day, so the range ends today and covers one year
                        // counting both ends.
                        date = date.AddYears(-1);
                        date = date.AddDays(1);
                        BeginDate = date.ToString("yyyy-MM-dd");
                        date = DateTime.Now;
                        EndDate = date.ToString("yyyy-MM-dd");
                    }

                    // Reset before loading. Data reloads once with the new range, and any other
                    // DateType value, such as UnAll, leaves the dates unchanged but still reloads.
                    isSelectingDateType = false;
                    controller.LoadInspectPointData();
                });
            }
        }

        public ICommand BeginSelectedDateChangedCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // A manual edit of the begin date drops the preset by setting DateType to
                    // UnAll, then reloads.
                    if (!isSelectingDateType)
                    {
                        DateType = DateType.UnAll;
                    }
                    this.controller.LoadInspectPointData();
                });
            }
        }

        public ICommand EndSelectedDateChangedCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Same rule as for the begin date: a manual edit clears the preset before
                    // reloading.
                    if (!isSelectingDateType)
                    {
                        DateType = DateType.UnAll;
                    }
                    this.controller.LoadInspectPointData();
                });
            }
        }

        //设备名称选择事件（树）
        public ICommand SelectedItemChangedCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Ignores a null parameter or one that is not a TreeItemModel.
                    TreeItemModel model1 = obj as TreeItemModel;
                    if(model1 == null)
                    {
                        return;
                    }

                    // Converts back to a TreeNodeModel with empty Items, carrying the IDs and type
                    // needed for the lookup below.
                    TreeNodeModel model = GetTreeNodeModel(model1);

                    // Finds the ledger node for this item's NodeID in the full TreeNodes tree. Its
                    // UUID and Name become the LedgerTreeVO that serves as parent in the tag.
                    TreeNodeModel model2 = LedgerTreeViewUtil.GetLedgerNode(model.NodeID, TreeNodes);
                    LedgerTreeVO LedgerTreeVO = new LedgerTreeVO(model2.UUID, model2.Name);
                    // The tag pairs the chosen item with its ledger. TreeNode is the item name and
                    // ParentTreeNode the ledger name, while LedgerTreeItemVO carries the item's
                    // UUID, ID, name and converted type.
                    selectedTreeNodeTag = new TreeNodeTag() { TreeNode = model.Name, Type = LedgerTreeViewUtil.TreeNodeType(model.Type), ParentTreeNode = LedgerTreeVO.Name, LedgerTreeVO = LedgerTreeVO, LedgerTreeItemVO = new LedgerTreeItemVO(model.UUID, model.ID, model.Name, LedgerTreeViewUtil.GetTreeItemType(model.Type), LedgerTreeVO) };
                    this.controller.LoadInspectPointData();
                });
            }
        }




        //搜索事件
        public ICommand SearchCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {

                    // Filtering is left entirely to the controller.
                    this.controller.Filter();
                });

            }
        }

        //趋势图事件
        public ICommand ViewTrendChardCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // The parameter is a row ID. object.Equals compares boxed values, so it
                    // matches only when obj has the same type and value as ID, and with no match
                    // model is null.
                    DeviceStatisticalDataModel model = deviceStatisticalDataTempList.Find(delegate (DeviceStatisticalDataModel a) { return object.Equals(a.ID, obj); });
                    view.OpenInspectDataForm(controller.CreateInspectTargetController(model));
                });

            }
        }

        public ICommand MouseDoubleClickCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Here the parameter is the row object itself rather than an ID; any other
                    // parameter gives null.
                    DeviceStatisticalDataModel model = obj as DeviceStatisticalDataModel;
                    view.OpenInspectDataForm(controller.CreateInspectTargetController(model));
                });

            }
        }
        //记录事件
        public ICommand ViewRecordCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Looks up the row by ID the same way as ViewTrendChardCommand and opens the
                    // same inspect form.
                    DeviceStatisticalDataModel model = deviceStatisticalDataTempList.Find(delegate (DeviceStatisticalDataModel a) { return object.Equals(a.ID, obj); });
                    view.OpenInspectDataForm(controller.CreateInspectTargetController(model));
                });

            }
        }

        public ICommand PageSizeSelectCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // The parameter's text must parse as an integer, or int.Parse throws
                    // FormatException.
                    tmpPageSize = int.Parse(obj.ToString());
                    CurrentPage = 1;
                    // maxPageNumber still holds the count for the previous page size here. It is
                    // shown as at least 1, then replaced when GridViewPage recomputes it.
                    if (maxPageNumber == 0)
                    {
                        maxPageNumber = 1;
                    }
                    TotalPage = string.Format("{0}"+LanguageUtil.GetLanguageStr("ResPage"), maxPageNumber);
                    // Paging restarts at page 1 with the new size; for example, 23 rows at size 20
                    // give 2 pages.
                    GridViewPage();
                });
            }
        }

        public ICommand ToFirstPageCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Acts only when there is at least one page and the grid is not already on
                    // page 1.
                    if (maxPageNumber > 0 && CurrentPage != 1)
                    {

                        CurrentPage = 1;
                        GridViewPage();
                    }
                });
            }
        }

        public ICommand ToLastPageCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Jumps to maxPageNumber only if pages exist and the current page is before
                    // the last.
                    if (maxPageNumber > 0 && CurrentPage < maxPageNumber)
                    {
                        CurrentPage = maxPageNumber;
                        GridViewPage();
                    }
                });
            }
        }

        public ICommand ToPrePageCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Steps back only from page 2 or later.
                    if (CurrentPage > 1 && maxPageNumber > 0)
                    {
                        CurrentPage = CurrentPage - 1;
                        GridViewPage();
                    }

                });
            }
        }

        public ICommand ToNextPageCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Steps forward only while a later page exists.
                    if (CurrentPage < maxPageNumber && maxPageNumber > 0)
                    {

                        CurrentPage = CurrentPage + 1;
                        GridViewPage();
                    }
                });
            }
        }

        public ICommand ToCurentPageCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // CurrentPage may hold a value typed into the bound page box, so it is checked
                    // against 1..maxPageNumber before paging.
                    int currentPageTemp = CurrentPage;

                    if (maxPageNumber > 0)
                    {
                        if (currentPageTemp > 0 && currentPageTemp <= maxPageNumber)
                        {
                            GridViewPage();
                        }
                        else
                        {
                            // Out-of-range values are clamped. Anything above the last page goes
                            // to the last (with 3 pages, 7 becomes 3), and anything at or below 0
                            // goes to 1.
                            currentPageTemp = currentPageTemp > maxPageNumber ? maxPageNumber : 1;
                            CurrentPage = currentPageTemp;
                            GridViewPage();
                        }
                    }
                    else
                    {
                        // With no pages, the page number is reset to 1 without repaging.
                        currentPageTemp = 1;
                    }
                    // Writes the final value back to CurrentPage in every branch.
                    CurrentPage = currentPageTemp;
                });

            }
        }

        public ICommand SynCommond
        {
            get
            {
               
                return new DelegateCommand((obj) =>
                {
                    // Sync work is handed to the controller's SysLedgerDaily.
                    this.controller.SysLedgerDaily();
                });

            }
        }
       #endregion

        #region View Notice
        /// <summary>
        /// These notice methods hide the base versions with new and forward to the bound view.
        /// Calls made through a BaseViewModel reference reach the base methods instead.
        /// </summary>
        public new void ShowInformationMessage(string message)
        {
            view.ShowInformation(message);
        }
        public new void ShowErrorMessage(string message)
        {
            view.ShowError(message);
        }
        public new void ShowWaitForm(Action action, string title)
        {
            // Forwards with a fixed third argument of 260, where LoadCommand passes 220.
            view.ShowWaitForm(action, title, 260);
        }
        //询问
        public bool AskMessage(string message)
        {
            // Returns true only for Yes; every other result counts as false.
            if (view.ShowQuestion(message, MessageBoxButtonType.YesNo) == PelriBex.NaviTiR.Base.MessageBoxResult.Yes)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        public bool ShowSelectLedgerDeviceForm(SelectLedgerDeviceViewModel viewModel)
        {
            return view.ShowSelectLedgerDeviceForm(viewModel);
        }

        public void OpenSynDailyForm(PelriBex.Navitir.Controller.Device.SynDeviceDailyBaseController controller)
        {
            this.view.OpenSynDailyForm(controller);
        }
        #endregion
        /// <summary>
        /// Page count set by GridViewPage. A value of 0 means no rows, and the navigation commands
        /// then do nothing.
        /// </summary>
        private int maxPageNumber = 0;

        private void GridViewPage()
        {
            // Ceiling division: 23 rows at 10 per page give 23 / 10 = 2, plus 1 for the remainder,
            // so 3 pages, while 20 rows give exactly 2.
            this.maxPageNumber = deviceStatisticalDataTempList.Count / this.tmpPageSize + (deviceStatisticalDataTempList.Count % this.tmpPageSize == 0 ? 0 : 1);

            TotalPage = string.Format("{0}"+LanguageUtil.GetLanguageStr("ResPage"), maxPageNumber);

            // Recovers from the 0 set below for an empty page. maxPageNumber is never negative, so
            // only CurrentPage == 0 decides.
            if(CurrentPage == 0 && maxPageNumber >= 0)
            {
                CurrentPage = 1;
            }

            // Page 3 at size 10 gives begin 20 and end 30. With 23 rows, end is clamped to 23, so
            // rows 20 to 22 are shown.
            int begin = (this.CurrentPage - 1) * this.tmpPageSize;
            int end = this.CurrentPage * this.tmpPageSize;

            if (end > deviceStatisticalDataTempList.Count)
            {
                end = deviceStatisticalDataTempList.Count;
            }

            List<DeviceStatisticalDataModel> list = new List<DeviceStatisticalDataModel>();
            // The i < Count check also covers a begin past the end, such as a CurrentPage left
            // over after the list shrank, giving an empty page.
            for (int i = begin; i < end && i < deviceStatisticalDataTempList.Count; i++)
            {
                list.Add(deviceStatisticalDataTempList[i]);
            }
            DeviceStatisticalDataPageList = list;
            if(list.Count <= 0)
            {
                // An empty page marks CurrentPage as 0, which the next GridViewPage turns back
                // into 1.
                CurrentPage = 0;
            }
            // Asks the bound view to select the first row of the new page.
            view.SelectGrid();
        }

       TreeItemModel GetTreeItemModel(TreeNodeModel treeNodeModel)
        {
            // The node's Type is converted through GetHashCode, which for an int-based enum is its
            // numeric value, so ItemType and the node type are matched by number, not by name.
            // Items starts empty for the caller to fill.
            TreeItemModel model = new TreeItemModel() { ID = treeNodeModel.ID, Image = treeNodeModel.Image, IsOpen = treeNodeModel.IsOpen,Name = treeNodeModel.Name,NodeID = treeNodeModel.NodeID,ParentID = treeNodeModel.ParentID,RootNode = treeNodeModel.RootNode,
                    UUID = treeNodeModel.UUID, Type = ((ItemType)(treeNodeModel.Type).GetHashCode()), Items = new List<TreeItemModel>() };
            return model;
        }

        TreeNodeModel GetTreeNodeModel(TreeItemModel treeItemModel)
        {
            // Reverse mapping used when a combo-tree item is selected. Children are not copied,
            // and the type goes back through the same numeric conversion.
            TreeNodeModel model = new TreeNodeModel()
            {
                ID = treeItemModel.ID,
                Image = treeItemModel.Image,
                IsOpen = treeItemModel.IsOpen,
                Name = treeItemModel.Name,
                NodeID = treeItemModel.NodeID,
                ParentID = treeItemModel.ParentID,
                RootNode = treeItemModel.RootNode,
                UUID = treeItemModel.UUID,
                Type = ((NoteType)(treeItemModel.Type).GetHashCode()),
                Items = new List<TreeNodeModel>()
            };
            return model;
        }
    }
}
