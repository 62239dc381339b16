/*
 * Backs a WPF window that imports or edits a ledger tree of site, bay and device nodes, and shows
 * that tree's test points in a paged grid. The constructor keeps the given controller as a base
 * reference and tries two narrower casts, so each action forwards to whichever import or add/edit
 * controller matched. Controllers push data in through LedgerTreeData, LocalTestPointIds and
 * TestPointList. Selecting a tree node builds a TreeNodeTag, which SelectLedgerTree turns into a
 * query object, and then reloads the point list. Points become DeviceImportVO rows in DeviceDatas,
 * and GridViewPage slices them into DevicePageDatas using CurrentPage and the chosen page size.
 * Prompts and dialogs go through the IAddLedgerNotice view, or open as modal windows owned by it.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.View.Device;
using PelriBex.NaviTiR.View.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger.Model;
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using PelriBex.NaviTiR.ViewModel.Overview.Model;
using PelriBex.LanguageUtils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using MessageBoxResult = PelriBex.NaviTiR.Base.MessageBoxResult;
using LedgerTestPointVO = PelriBex.Navitir.Controller.VO.Ledger.LedgerTestPointVO;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    /// <summary>
    /// Handed to the controller through BindView in the constructor, and raises change
    /// notifications through BaseViewModel's OnPropertyChanged.
    /// </summary>
    public class AddLedgerViewModel : BaseViewModel, IAddLedgerViewModel
    {
        #region Member
        /// <summary>
        /// Set only when the constructor's controller is a DeviceImportDetailController, otherwise
        /// null; import-specific calls are skipped or fall back to baseController when it is null.
        /// </summary>
        private DeviceImportDetailController controller;
        //台账详情控制器（新建、编辑、查看云端台账）
        private LedgerDetailBaseController baseController;
        /// <summary>
        /// Set only when the controller is a LedgerDetailAddEditBaseController; it drives add,
        /// edit, delete and move on the add/edit path, and it gates EditVisibility.
        /// </summary>
        private LedgerDetailAddEditBaseController editController;
        private string menuTitle = AppLanguageUtil.GetLanguageStr("ResImportLedger");
        private string btnSaveTitle = AppLanguageUtil.GetLanguageStr("ResImport");
        private Visibility editVisibility = Visibility.Collapsed;
        private bool templateEnable = true;
        private IAddLedgerNotice viewNotice;
        /// <summary>
        /// Raw points from the last TestPointList assignment, kept so SelectTestPoint can map the
        /// selected grid row back to its source point.
        /// </summary>
        private List<LedgerTestPointVO> testPointList;
        /// <summary>
        /// Rebuilt on each tree selection by SetTreeNodeTag; it stays null until the first
        /// selection, and until then SelectLedgerTree returns null.
        /// </summary>
        private TreeNodeTag selectedTreeNodeTag = null;
        private List<int> pageSizeList = null;
        private string totalPage;
        private LedgerTreeVO ledgerTreeData = null;
        private ObservableCollection<DeviceImportVO> deviceDatas = null;
        private ObservableCollection<DeviceImportVO> devicePageDatas;
        private DeviceImportVO selectDevice = null;
        private string searchText = "";
        private List<TreeNodeModel> treeNodes;
        /// <summary>
        /// IDs that SetTestPointList checks to mark rows as updates rather than additions, so this
        /// list must be filled before TestPointList is assigned.
        /// </summary>
        private List<string> localTestPointIds = new List<string>();
        private Visibility iconEmptyVisibility = Visibility.Visible;
        /// <summary>
        /// One-based page number; it becomes 0 only when GridViewPage finds the requested page
        /// empty.
        /// </summary>
        private int currentPage = 1;
        private bool btnMoveUpEnable = true;
        private bool btnMoveDownEnable = true;
        private Visibility selectedLedgerVisibility;
        private Visibility selectedRegionVisibility;
        private Visibility selectedDeviceVisibility;
        /// <summary>
        /// Page count computed by GridViewPage; it stays 0 until rows are paged or a page size is
        /// picked, and while it is 0 the navigation commands do nothing.
        /// </summary>
        private int maxPageNumber;
        /// <summary>
        /// Rows per page, 10 until PageSizeSelectCommand parses a new value.
        /// </summary>
        private int tmpPageSize = 10;
        #endregion

        #region Constructors
        /// <summary>
        /// BindView is called exactly once, through the import-specific type when that cast
        /// succeeds and otherwise through the base reference. Both casts use as, so a controller of
        /// neither subtype leaves both narrow fields null and only the baseController-backed
        /// commands act.
        /// </summary>
        public AddLedgerViewModel(LedgerDetailBaseController controller, IAddLedgerNotice viewNotice)
        {
            this.baseController = controller;
            this.controller = controller as DeviceImportDetailController;
            this.editController = controller as LedgerDetailAddEditBaseController;
            if (this.controller != null)
            {
                this.controller.BindView(this);
            }
            else
            {
                controller.BindView(this);
            }
            this.viewNotice = viewNotice;
        }
        #endregion

        #region Properties
        public string MenuTitle
        {
            get { return menuTitle; }
            set { menuTitle = value; OnPropertyChanged("MenuTitle"); }
        }

        public string BtnSaveTitle
        {
            get { return btnSaveTitle; }
            set { btnSaveTitle = value; OnPropertyChanged("BtnSaveTitle"); }
        }

        public bool PnlOptionBtn { get; set; } = true;

        /// <summary>
        /// Write-only. Edit buttons show only when the window is not read-only and an add/edit
        /// controller exists; any controller that is not a LedgerDetailAddEditBaseController keeps
        /// them collapsed.
        /// </summary>
        public bool IsReadonly
        {
            set { this.EditVisibility = !value && this.editController != null ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// 编辑台账的按钮（新建、编辑时显示）
        /// </summary>
        public Visibility EditVisibility
        {
            get { return editVisibility; }
            set { editVisibility = value; OnPropertyChanged("EditVisibility"); }
        }

        public bool TemplateEnable
        {
            get { return templateEnable; }
            set { templateEnable = value; OnPropertyChanged("TemplateEnable"); }
        }

        /// <summary>
        /// Rebuilt on every read from the current tree selection, so each caller gets a new object,
        /// or null before any node is selected.
        /// </summary>
        public SelectLedgerTreeVO SelectLedgerTree
        {
            get { return SetSelectLedgerTree(); }
        }

        public List<LedgerTestPointVO> TestPointList
        {
            set { SetTestPointList(value); }
        }

        /// <summary>
        /// Looked up on each read by matching SelectDevice's PointID against the last
        /// TestPointList; returns null when no point matches.
        /// </summary>
        public LedgerTestPointVO SelectTestPoint
        {
            get { return GetSelectItem(); }
        }

        public List<string> LocalTestPointIds
        {
            get
            {
                return localTestPointIds;
            }
            set
            {
                localTestPointIds = value;
            }
        }

        public TreeNodeTag SelectedTreeNodeTag
        {
            get { return selectedTreeNodeTag; }
        }

        public List<int> PageSizeList
        {
            get { return pageSizeList; }
            set
            {
                pageSizeList = value;
                OnPropertyChanged("PageSizeList");
            }
        }

        public string TotalPage
        {
            get { return totalPage; }
            set
            {
                totalPage = value;
                OnPropertyChanged("TotalPage");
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
                OnPropertyChanged("CurrentPage");
            }
        }

        public LedgerTreeVO LedgerTreeData
        {
            get
            {
                return ledgerTreeData;
            }
            // Wraps the single root in a list, builds node models, expands from level 0, replaces
            // TreeNodes and then asks the view to select the root. No change notification is
            // raised for LedgerTreeData itself.
            set
            {
                ledgerTreeData = value;
                var treeNodes = LedgerTreeViewUtil.GetTreeNodeModelList(new List<LedgerTreeVO> { value });
                LedgerTreeViewUtil.ExpandedTree(treeNodes, 0);
                this.TreeNodes = treeNodes;
                this.viewNotice.SelectTreeRoot();
            }
        }

        public ObservableCollection<DeviceImportVO> DeviceDatas
        {
            get
            {
                return deviceDatas;
            }
            set
            {
                deviceDatas = value;
                OnPropertyChanged("DeviceDatas");
            }
        }

        public ObservableCollection<DeviceImportVO> DevicePageDatas
        {
            get
            {
                return devicePageDatas;
            }
            set
            {
                devicePageDatas = value;
                OnPropertyChanged("DevicePageDatas");
            }
        }

        public DeviceImportVO SelectDevice
        {
            get { return selectDevice; }
            set
            {
                selectDevice = value;
                OnPropertyChanged("SelectDevice");
            }
        }

        public string SearchText
        {
            get { return searchText; }
            set
            {
                searchText = value;
                OnPropertyChanged("SearchText");
            }
        }

        public List<TreeNodeModel> TreeNodes
        {
            get
            {
                return treeNodes;
            }
            set
            {
                treeNodes = value;
                OnPropertyChanged("TreeNodes");
            }
        }

        public Visibility IconEmptyVisibility
        {
            get { return iconEmptyVisibility; }
            set
            {
                iconEmptyVisibility = value;
                OnPropertyChanged("IconEmptyVisibility");
            }
        }

        public bool BtnMoveUpEnable
        {
            get { return btnMoveUpEnable; }
            set
            {
                btnMoveUpEnable = value;
                OnPropertyChanged("BtnMoveUpEnable");
            }
        }

        public bool BtnMoveDownEnable
        {
            get { return btnMoveDownEnable; }
            set
            {
                btnMoveDownEnable = value;
                OnPropertyChanged("BtnMoveDownEnable");
            }
        }

        public Visibility SelectedLedgerVisibility
        {
            get
            {
                return this.selectedLedgerVisibility;
            }
            set
            {
                this.selectedLedgerVisibility = value;
                OnPropertyChanged("SelectedLedgerVisibility");
            }
        }

        public Visibility SelectedRegionVisibility
        {
            get
            {
                return this.selectedRegionVisibility;
            }
            set
            {
                this.selectedRegionVisibility = value;
                OnPropertyChanged("SelectedRegionVisibility");
            }
        }

        public Visibility SelectedDeviceVisibility
        {
            get
            {
                return this.selectedDeviceVisibility;
            }
            set
            {
                this.selectedDeviceVisibility = value;
                OnPropertyChanged("SelectedDeviceVisibility");
            }
        }

        #endregion

        #region Commands
        /// <summary>
        /// Each command getter returns a new DelegateCommand on every read.
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand(
                obj =>
                {
                    // Builds page sizes 10, 20, 30, 40 and 50 (i runs 1 to 5, times 10), then
                    // assigns through the property so the view sees the list before the controller
                    // loads data.
                    pageSizeList = new List<int>();
                    for (int i = 1; i < 6; i++)
                    {
                        pageSizeList.Add(i * 10);
                    }

                    PageSizeList = pageSizeList;
                    baseController.LoadData();
                });
            }
        }

        public ICommand SelectedItemChangedCommand
        {
            get
            {
                return new DelegateCommand(
                obj =>
                {
                    // Any parameter that is not a TreeNodeModel is ignored, leaving the tag,
                    // buttons and panels unchanged.
                    var model = obj as TreeNodeModel;

                    if (model != null)
                    {
                        // The tag is built before LoadPointList, so anything that reads
                        // SelectedTreeNodeTag or SelectLedgerTree during that call sees the newly
                        // selected node.
                        SetTreeNodeTag(model);
                        baseController.LoadPointList();

                        int nodeIndex = LedgerTreeViewUtil.GetTreeNodeIndex(this.treeNodes, model);
                        int nodeCount = LedgerTreeViewUtil.GetTreeNodeCount(this.treeNodes, model);
                        // Index 0 is tested before the last-index case, so a lone node (count 1,
                        // index 0) disables both buttons instead of enabling Up.
                        if (nodeIndex == 0)
                        {
                            if (nodeCount == 1)
                            {
                                this.BtnMoveUpEnable = false;
                                this.BtnMoveDownEnable = false;
                            }
                            else
                            {
                                this.BtnMoveUpEnable = false;
                                this.BtnMoveDownEnable = true;
                            }
                        }
                        else if (nodeIndex < 0)
                        {
                            // Any negative index from the util disables both moves.
                            this.BtnMoveUpEnable = false;
                            this.BtnMoveDownEnable = false;
                        }
                        else if (nodeIndex == nodeCount - 1)
                        {
                            // Example: with three siblings, index 2 gives Up only, while index 1
                            // falls through to the else branch and enables both.
                            this.BtnMoveUpEnable = true;
                            this.BtnMoveDownEnable = false;
                        }
                        else
                        {
                            this.BtnMoveUpEnable = true;
                            this.BtnMoveDownEnable = true;
                        }

                        // Ledger shows only the ledger panel, Bay shows the ledger and region
                        // panels, and Device shows only the device panel; other node types leave
                        // the panels as they were.
                        switch (model.Type)
                        {
                            case NoteType.Ledger:
                                this.SelectedLedgerVisibility = Visibility.Visible;
                                this.SelectedRegionVisibility = Visibility.Collapsed;
                                this.SelectedDeviceVisibility = Visibility.Collapsed;
                                break;
                            case NoteType.Bay:
                                this.SelectedLedgerVisibility = Visibility.Visible;
                                this.SelectedRegionVisibility = Visibility.Visible;
                                this.SelectedDeviceVisibility = Visibility.Collapsed;
                                break;
                            case NoteType.Device:
                                this.SelectedLedgerVisibility = Visibility.Collapsed;
                                this.SelectedRegionVisibility = Visibility.Collapsed;
                                this.SelectedDeviceVisibility = Visibility.Visible;
                                break;
                            default:
                                break;
                        }
                    }
                });
            }
        }

        public ICommand AddDeviceCommand
        {
            get
            {
                return new DelegateCommand(
                obj =>
                {
                    //添加设备
                    this.controller?.AddDevice();
                    // Both null-conditional calls run in order, so whichever narrow controller the
                    // constructor matched handles the action; if neither matched, nothing happens.
                    this.editController?.Add();
                });
            }
        }

        public ICommand DeleteDeviceCommand
        {
            get
            {
                return new DelegateCommand(
                obj =>
                {
                    //删除设备
                    this.controller?.DeleteDevice();
                    // Same pattern as adding: the import controller deletes the device and the
                    // add/edit controller runs its generic Delete.
                    this.editController?.Delete();
                });
            }
        }

        public ICommand EditDeviceCommand
        {
            get
            {
                return new DelegateCommand(
                obj =>
                {
                    //编辑设备
                    this.controller?.EditDevice();
                    this.editController?.Edit();
                });
            }
        }

        public ICommand EditRegionCommand
        {
            get
            {
                return new DelegateCommand(
                obj =>
                {
                    //编辑间隔
                    this.controller?.EditRegion();
                    // On the add/edit path, a region edit uses the same generic Edit call as a
                    // device edit.
                    this.editController?.Edit();
                });
            }
        }

        public ICommand DeleteRegionCommand
        {
            get
            {
                return new DelegateCommand(
                obj =>
                {
                    //删除间隔
                    this.controller?.DeleteRegion();
                    // Region deletion on the add/edit path shares the generic Delete with device
                    // deletion.
                    this.editController?.Delete();
                });
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                return new DelegateCommand(
                obj =>
                {
                    //查询
                    this.baseController.LoadPointList();
                });
            }
        }

        public ICommand ImportCommand
        {
            get
            {
                return new DelegateCommand(
                obj =>
                {
                    // Import mode imports the rows; any other controller saves through Save2 on
                    // the base reference.
                    if (this.controller != null)
                    {
                        this.controller.Import();
                    }
                    else
                    {
                        this.baseController.Save2();
                    }
                });
            }
        }

        public ICommand EditSiteCommand
        {
            // Calls the add/edit controller directly, while the device commands also try the
            // import controller.
            get { return new DelegateCommand(obj => this.editController.Edit()); }
        }

        public ICommand DeletePointCommand
        {
            get { return new DelegateCommand(obj => this.editController.DeletePoint()); }
        }

        public ICommand EditPointCommand
        {
            // Does nothing until a grid row is selected.
            get { return new DelegateCommand(obj => { if (this.SelectDevice != null) this.editController.EditePoint(); }); }
        }

        public ICommand TemplateCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // && short-circuits, so CheckTemplate runs only when a row is selected; the
                    // dialog opens only when it returns true.
                    if (this.SelectDevice != null && this.baseController.CheckTemplate())
                    {
                        ShowDialog(new DeviceTemplateForm(this.baseController.CreatePointTemplateController()));
                    }
                });
            }
        }

        public ICommand TemplateBulkCommand
        {
            // Unlike TemplateCommand, this needs no selected row.
            get { return new DelegateCommand(obj => this.baseController.OpenPointTemplateBulkForm()); }
        }

        public ICommand MoveUpCommand
        {
            get
            {
                return new DelegateCommand(
                obj =>
                {
                    MoveNode(Navitir.Controller.Types.MoveType.Up);
                });
            }
        }

        public ICommand MoveDownCommand
        {
            get
            {
                return new DelegateCommand(
                obj =>
                {
                    MoveNode(Navitir.Controller.Types.MoveType.Down);
                });
            }
        }

        public ICommand PageSizeSelectCommand
        {
            get
            {
                return new DelegateCommand(
                    obj =>
                    {
                        // The command parameter is parsed from its string form, so it must be a
                        // plain integer such as "20". The page then returns to 1.
                        tmpPageSize = Int32.Parse(obj.ToString());
                        this.CurrentPage = 1;
                        // Forces at least one page for the label. GridViewPage recomputes the real
                        // count when rows exist; for example, 23 rows at size 20 gives 2 pages.
                        if (maxPageNumber == 0)
                        {
                            maxPageNumber = 1;
                        }

                        TotalPage = String.Format("{0}" + LanguageUtil.GetLanguageStr("ResPage"), maxPageNumber);

                        // Reads DeviceDatas, so TestPointList must have been assigned before a
                        // page size is picked.
                        IconEmptyVisibility = this.DeviceDatas.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                        GridViewPage();
                    }
                );
            }
        }

        public ICommand ToFirstPageCommand
        {
            get
            {
                return new DelegateCommand(
                    obj =>
                    {
                        // Runs only when pages exist and the view is not already on page 1, so
                        // repeated clicks cause no extra paging.
                        if (maxPageNumber > 0 && this.CurrentPage != 1)
                        {
                            this.CurrentPage = 1;
                            GridViewPage();
                        }
                    }
                );
            }
        }

        public ICommand ToLastPageCommand
        {
            get
            {
                return new DelegateCommand(
                    obj =>
                    {
                        // Jumps to maxPageNumber only when the view is before it.
                        if (maxPageNumber > 0 && this.CurrentPage < maxPageNumber)
                        {
                            this.CurrentPage = maxPageNumber;
                            GridViewPage();
                        }
                    }
                );
            }
        }

        public ICommand ToPrePageCommand
        {
            get
            {
                return new DelegateCommand(
                obj =>
                {
                    // Steps back only from page 2 or higher.
                    if (this.CurrentPage > 1 && maxPageNumber > 0)
                    {
                        this.CurrentPage--;
                        GridViewPage();
                    }
                });
            }
        }

        public ICommand ToNextPageCommand
        {
            get
            {
                return new DelegateCommand(
                obj =>
                {
                    // Reads the field, which holds the same value as CurrentPage; steps forward
                    // only while before the last page.
                    if (this.currentPage < maxPageNumber && maxPageNumber > 0)
                    {
                        this.CurrentPage++;
                        GridViewPage();
                    }
                });
            }
        }

        public ICommand ToCurentPageCommand
        {
            get
            {
                return new DelegateCommand(
                    obj =>
                    {
                        // Clamps a typed page number. For example, with 3 pages, 7 becomes 3 and 0
                        // or a negative becomes 1; a value from 1 to 3 is paged as is.
                        int curentPage = this.CurrentPage;
                        if (maxPageNumber > 0)
                        {
                            if (curentPage > 0 && curentPage <= maxPageNumber)
                            {
                                GridViewPage();
                            }
                            else
                            {
                                curentPage = curentPage > maxPageNumber ? maxPageNumber : 1;
                                this.CurrentPage = curentPage;
                                GridViewPage();
                            }
                        }
                        else
                        {
                            // With no pages, the value becomes 1 but no paging runs.
                            curentPage = 1;
                        }

                        // Reassigns even when the value is unchanged, so CurrentPage is raised
                        // again and the bound input shows the clamped number.
                        this.CurrentPage = curentPage;
                    });
            }
        }
        #endregion

        /// <summary>
        /// Derives the page count from DeviceDatas and tmpPageSize, then copies the rows for
        /// CurrentPage into a new DevicePageDatas collection that the grid binds to.
        /// </summary>
        public void GridViewPage()
        {
            if (this.DeviceDatas.Count > 0)
            {
                // Ceiling division: 23 rows at 10 per page gives 23 / 10 = 2, plus 1 for the
                // remainder 3, so 3 pages.
                this.maxPageNumber = this.DeviceDatas.Count / this.tmpPageSize + (this.DeviceDatas.Count % this.tmpPageSize == 0 ? 0 : 1);
                TotalPage = String.Format("{0}" + LanguageUtil.GetLanguageStr("ResPage"), maxPageNumber);

                // A 0 left by an earlier empty slice is turned back into 1 before slicing.
                if (this.CurrentPage == 0 && maxPageNumber >= 0)
                {
                    this.CurrentPage = 1;
                }

                // Page 3 at size 10 gives start 20 and end 30, which is clamped to 23, so rows 20
                // to 22 are shown.
                int start = (this.CurrentPage - 1) * tmpPageSize;
                int end = this.CurrentPage * tmpPageSize;
                if (end > (this.DeviceDatas.Count))
                {
                    end = this.DeviceDatas.Count;
                }

                List<DeviceImportVO> items = new List<DeviceImportVO>();
                for (int i = start; i < end && i < this.DeviceDatas.Count; i++)
                {
                    items.Add(this.DeviceDatas[i]);
                }

                // A page past the end yields no rows and sets CurrentPage to 0; for example, page
                // 5 after the data shrinks to 3 pages.
                if (items.Count <= 0)
                {
                    this.CurrentPage = 0;
                }

                DevicePageDatas = new ObservableCollection<DeviceImportVO>(items);
            }
            else
            {
                // With no rows, the grid is emptied while maxPageNumber and TotalPage keep their
                // previous values.
                DevicePageDatas = new ObservableCollection<DeviceImportVO>();
            }
        }

        public EnumAsk AskOKCancel(string message)
        {
            return viewNotice.AskOKCancel(message);
        }

        public bool AskYesORNo(string message)
        {
            // True only for Yes; same logic as ShowQuestion.
            return this.viewNotice.ShowQuestion(message, MessageBoxButtonType.YesNo) == MessageBoxResult.Yes;
        }

        public void CloseForm()
        {
            this.viewNotice.CloseWindow();
        }

        public void OnSucceed(string message)
        {
            try
            {
                // Showing the message and closing the window are marshalled to the UI thread in
                // that order, and the window closes with true.
                Execute.OnUIThread(() =>
                {
                    this.viewNotice.ShowInformation(message);
                    this.viewNotice.CloseWindow(true);
                });
            }
            catch { }
        }

        public bool ShowAddDeviceForm(DeviceBaseController controller)
        {
            return viewNotice.ShowAddDeviceForm(controller);
        }

        public void ShowSuccessMessage(string message)
        {
            this.viewNotice.ShowInformation(message);
        }

        /// <summary>
        /// Reapplies expansion from level 0, the same call the LedgerTreeData setter makes after
        /// building nodes.
        /// </summary>
        public void TreeCollapse()
        {
            LedgerTreeViewUtil.ExpandedTree(this.treeNodes, 0);
        }

        public bool ShowAddTestPointForm(TestPointAddBaseController controller)
        {
            return this.viewNotice.ShowAddTestPointForm(controller);
        }

        public bool ShowAddEquipmentForm(EquipmentBaseController controller)
        {
            // These forms open as modal windows here; the remaining dialogs go through viewNotice.
            return ShowDialog(new AddEquipmentForm(controller));
        }

        public bool ShowAddSiteForm(SiteBaseController controller)
        {
            return ShowDialog(new AddSiteForm(controller));
        }

        public bool ShowEditBayForm(BayEditController controller)
        {
            return ShowDialog(new EditRegionForm(controller));
        }

        public bool ShowEditTestPointNameForm(TestPointEditNameController controller)
        {
            return ShowDialog(new EditTestPointNameForm(controller));
        }

        public bool ShowPointTemplateBulkForm(PointTemplateController controller)
        {
            return ShowDialog(new DeviceTemplateForm(controller));
        }

        public void ShowSynDeviceLedgerForm(SynDeviceLedgerBaseController controller)
        {
            // Opens the same window type as ShowSynLedgerForm, and the dialog result is discarded.
            ShowDialog(new SynDeviceLedgerForm2(controller));
        }

        public void ShowSynLedgerForm(SynLedgerBaseController controller)
        {
            // Same window type as ShowSynDeviceLedgerForm, with a different controller type.
            ShowDialog(new SynDeviceLedgerForm2(controller));
        }

        public bool ShowEditRegionForm(RegionEditController controller)
        {
            return this.viewNotice.ShowEditRegionForm(controller);
        }

        /// <summary>  
        /// 显示提问对话框 
        /// </summary>  
        /// <param name="message">提问内容</param> 
        public bool ShowQuestion(string message)
        {
            return this.viewNotice.ShowQuestion(message, MessageBoxButtonType.YesNo) == MessageBoxResult.Yes;
        }

        /// <summary>  
        /// 显示消息对话框 
        /// </summary>  
        /// <param name="message">消息内容</param>  
        public void ShowMessage(string message)
        {
            this.viewNotice.ShowInformation(message);
        }

        public void SetSelectedTreeItem(LedgerTreeItemVO selectedItem)
        {
            this.viewNotice.SetSelectedTreeItem(selectedItem);
        }

        public void ShowWaitForm(Action action, string title)
        {
            // The fixed 280 is passed through to the view unchanged.
            viewNotice.ShowWaitForm(action, title, 280);
        }

        public void AddLedgerForm_Closing(object sender, CancelEventArgs e)
        {
            // Uses the import controller's answer when it exists, otherwise the add/edit
            // controller's, otherwise false; only one CancelClose is ever asked.
            e.Cancel = this.controller?.CancelClose() ?? this.editController?.CancelClose() ?? false;
        }

        #region Private Method

        private void MoveNode(Navitir.Controller.Types.MoveType moveType)
        {
            // Like the device commands, forwards to whichever narrow controller is set.
            this.controller?.MoveNode(moveType);
            this.editController?.MoveNode(moveType);
        }

        private bool ShowDialog(Window window)
        {
            // as yields null when the notice object is not a Window, and the dialog is then left
            // unowned.
            window.Owner = this.viewNotice as Window;
            // ShowDialog returns bool?, and == true maps both false and null to false.
            return window.ShowDialog() == true;
        }

        private void SetTreeNodeTag(TreeNodeModel treeNodeModel)
        {
            // Defaults apply to any type other than Bay or Device, such as the ledger root: a Site
            // tag whose item lookup uses the Bay type.
            var ledgerTreeType = LedgerTreeItemType.Bay;
            var treeNodeType = TreeNodeType.Site;

            if (treeNodeModel.Type == NoteType.Bay)
            {
                treeNodeType = TreeNodeType.Bay;
            }
            else if (treeNodeModel.Type == NoteType.Device)
            {
                ledgerTreeType = LedgerTreeItemType.Device;
                treeNodeType = TreeNodeType.Device;
            }

            string parentName = String.Empty;
            // A bay's parent is the root ledger. A device's parent name comes from
            // FindLedgerTreeItem2 searched by the device name. Any other node gets an empty
            // parent.
            if (treeNodeModel.Type == NoteType.Bay)
            {
                parentName = this.ledgerTreeData.Name;
            }
            else if (treeNodeModel.Type == NoteType.Device)
            {
                parentName = this.ledgerTreeData.FindLedgerTreeItem2(treeNodeModel.Name, LedgerTreeItemType.Device).Name;
            }

            // LedgerTreeItemVO is looked up by node name and the mapped item type, and the whole
            // ledger tree is kept in the tag for SiteID lookups.
            this.selectedTreeNodeTag = new TreeNodeTag
            {
                LedgerTreeVO = this.ledgerTreeData,
                LedgerTreeItemVO = this.ledgerTreeData.FindLedgerTreeItem(treeNodeModel.Name, ledgerTreeType),
                TreeNode = treeNodeModel.Name,
                ParentTreeNode = parentName,
                Type = treeNodeType,
            };
        }

        private void SetTestPointList(List<LedgerTestPointVO> testPointList)
        {
            // The new list replaces the previous one, and DeviceDatas is rebuilt from scratch.
            this.testPointList = testPointList;
            this.DeviceDatas = new ObservableCollection<DeviceImportVO>();
            testPointList.ForEach(point =>
            {
                // Number is Count + 1 read before Add, so rows are numbered 1, 2, 3 in list order.
                // An ID found in LocalTestPointIds gives Update status with the update marker
                // shown; any other ID gives Add with the add marker shown.
                this.DeviceDatas.Add(new DeviceImportVO
                {
                    Number = this.DeviceDatas.Count + 1,
                    LocationName = point.BayName,
                    DeviceName = point.DeviceName,
                    PointName = point.Part,
                    PointID = point.TestPointID,
                    Status = this.LocalTestPointIds.Any(p => p == point.TestPointID) ? Navitir.Types.ImportType.Update : Navitir.Types.ImportType.Add,
                    AddVisibility = this.LocalTestPointIds.Any(p => p == point.TestPointID) ? Visibility.Collapsed : Visibility.Visible,
                    UpdateVisibility = this.LocalTestPointIds.Any(p => p == point.TestPointID) ? Visibility.Visible : Visibility.Collapsed
                });
            });

            // Hidden keeps the icon's layout space when rows exist, whereas PageSizeSelectCommand
            // uses Collapsed for the same case.
            IconEmptyVisibility = this.DeviceDatas.Count > 0 ? Visibility.Hidden : Visibility.Visible;
            GridViewPage();
        }

        private LedgerTestPointVO GetSelectItem()
        {
            // The static string.Equals compares the two IDs, and Find returns null when nothing
            // matches.
            return this.testPointList.Find(a => string.Equals(a.TestPointID, this.SelectDevice.PointID));
        }

        private SelectLedgerTreeVO SetSelectLedgerTree()
        {
            var selectItem = SelectedTreeNodeTag;
            if (selectItem == null) return null;
            // A site query carries only the site UUID; a bay adds the bay name; a device adds its
            // parent bay taken from ParentTreeNode and its own name.
            if (selectItem.Type == TreeNodeType.Site)
            {
                return new SelectLedgerTreeVO
                {
                    SiteID = selectItem.LedgerTreeVO.UUID,
                    Type = selectItem.Type,
                };
            }
            else if (selectItem.Type == TreeNodeType.Bay)
            {
                return new SelectLedgerTreeVO
                {
                    Bay = selectItem.LedgerTreeItemVO.Name,
                    SiteID = selectItem.LedgerTreeVO.UUID,
                    Type = selectItem.Type,
                };
            }
            else
            {
                return new SelectLedgerTreeVO
                {
                    Bay = selectItem.ParentTreeNode,
                    DeviceName = selectItem.LedgerTreeItemVO.Name,
                    SiteID = selectItem.LedgerTreeVO.UUID,
                    Type = selectItem.Type,
                };
            }
        }
        #endregion
    }
}
