/*
 * Drives a WPF screen that shows a ledger tree of ledger, bay and device nodes beside a paged grid
 * of LedgerDeviceVO rows. Each command hands its work to a DeviceMainController built around this
 * view model, or asks the IDeviceMainNotice view to open a form. DeviceDatas holds the full row
 * list, and GridViewPage slices it into DevicePageDatas using CurrentPage and the chosen page
 * size, recomputing the page count each time. When a tree node is selected, SelectedTreeNodeTag is
 * rebuilt from the stored ledger tree before the point list is reloaded. LegerTreeList must
 * therefore be set before any node is selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using Microsoft.WindowsAPICodePack.Dialogs;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.NaviTiR.ViewModel.Device.Model;
using PelriBex.NaviTiR.ViewModel.Ledger.Model;
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using PelriBex.NaviTiR.ViewModel.Overview.Model;
using PelriBex.NaviTiR.Utils;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.Types;
using PelriBex.Navitir.Controller.VO.Main;
using TreeNodeModel = PelriBex.NaviTiR.ViewModel.Overview.Model.TreeNodeModel;
using MessageBoxResult = PelriBex.NaviTiR.Base.MessageBoxResult;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    public class DeviceMainViewModel : BaseViewModel
    {
        /// <summary>
        /// Receives every dialog, message and tree-selection request; the view model never shows UI
        /// itself.
        /// </summary>
        IDeviceMainNotice view;

        /// <summary>
        /// Built in the constructor with this instance, so the controller and the view model refer
        /// to each other for their whole lifetime.
        /// </summary>
        DeviceMainController controller;

        List<int> pageSizeList;

        /// <summary>
        /// Already formatted for display as the page count followed by the localized page suffix.
        /// </summary>
        string totalPage;

        /// <summary>
        /// 搜索框内容
        /// </summary>
        string searchContent;

        /// <summary>
        /// The full, unpaged result set that paging, bulk template and QR export read from.
        /// </summary>
        ObservableCollection<LedgerDeviceVO> deviceDatas;

        /// <summary>
        /// Holds only the rows of the current page; selection and grid-row commands look rows up
        /// here, not in DeviceDatas.
        /// </summary>
        ObservableCollection<LedgerDeviceVO> devicePageDatas;

        LedgerDeviceVO selectDevice;

        Visibility iconEmptyVisibility;

        Visibility selectedLedgerVisibility;

        Visibility selectedRegionVisibility;

        Visibility selectedDeviceVisibility;

        /// <summary>
        /// 软光字个数
        /// </summary>
        string pointNumber;

        /// <summary>
        /// 点位模板数
        /// </summary>
        string templateNumber;

        /// <summary>
        /// 非点位模板数
        /// </summary>
        string untemplateNumber;


        /// <summary>
        /// 选择所有
        /// </summary>
        bool isSelectAll;

        bool selectEnable;

        List<TreeNodeModel> treeNodes;

        /// <summary>
        /// Kept so SetTreeNodeTag can look nodes up later; this field is only written by the
        /// LegerTreeList setter.
        /// </summary>
        List<LedgerTreeVO> legerTreeList;

        /// <summary>
        /// Both move flags start true and are recalculated on every tree selection from the node's
        /// position among its siblings.
        /// </summary>
        bool btnMoveUpEnable = true;

        bool btnMoveDownEnable = true;

        TreeNodeTag selectedTreeNodeTag;

        int selectTabIndex = 0;

        /// <summary>
        /// Zero means there is no data; the page navigation commands use it to refuse any move.
        /// </summary>
        int maxPageNumber;

        /// <summary>
        /// Starts at 1, but GridViewPage sets it to 0 when there are no rows or the requested page
        /// is empty.
        /// </summary>
        private int currentPage = 1;

        /// <summary>
        /// Defaults to 10, the first entry LoadCommand puts in PageSizeList, and is replaced by
        /// PageSizeSelectCommand.
        /// </summary>
        int tmpPageSize = 10;

        public DeviceMainViewModel(IDeviceMainNotice view)
        {
            this.view = view;
            this.controller = new DeviceMainController(this);

            // Starts as an empty collection so that GridViewPage and the Count checks work before
            // any data has been loaded.
            this.DeviceDatas = new ObservableCollection<LedgerDeviceVO>();
        }

        public List<int> PageSizeList
        {
            get { return pageSizeList; }
            set
            {
                this.pageSizeList = value;
                OnPropertyChanged("PageSizeList");
            }
        }

        public string TotalPage
        {
            get { return totalPage; }
            set
            {
                this.totalPage = value;
                OnPropertyChanged("TotalPage");
            }
        }

        public int CurrentPage
        {
            get { return currentPage; }
            set
            {
                this.currentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }

        /// <summary>
        /// 搜索框查询列表
        /// </summary>
        public string SearchContent
        {
            get { return searchContent; }
            set
            {
                this.searchContent = value;
                OnPropertyChanged("SearchContent");
            }
        }

        public ObservableCollection<LedgerDeviceVO> DeviceDatas
        {
            get { return deviceDatas; }
            set
            {
                deviceDatas = value;
                OnPropertyChanged("DeviceDatas");
            }
        }

        public ObservableCollection<LedgerDeviceVO> DevicePageDatas
        {
            get { return devicePageDatas; }
            set
            {
                devicePageDatas = value;
                OnPropertyChanged("DevicePageDatas");
            }
        }

        public LedgerDeviceVO SelectDevice
        {
            get { return selectDevice; }
            set
            {
                selectDevice = value;
                OnPropertyChanged("SelectDevice");
            }
        }

        /// <summary>
        /// 图标提示
        /// </summary>
        public Visibility IconEmptyVisibility
        {
            get { return iconEmptyVisibility; }
            set
            {
                iconEmptyVisibility = value;
                OnPropertyChanged("IconEmptyVisibility");
            }
        }

        public Visibility SelectedLedgerVisibility
        {
            get { return selectedLedgerVisibility; }
            set
            {
                selectedLedgerVisibility = value;
                OnPropertyChanged("SelectedLedgerVisibility");
            }
        }

        public Visibility SelectedRegionVisibility
        {
            get { return selectedRegionVisibility; }
            set
            {
                selectedRegionVisibility = value;
                OnPropertyChanged("SelectedRegionVisibility");
            }
        }

        public Visibility SelectedDeviceVisibility
        {
            get { return selectedDeviceVisibility; }
            set
            {
                selectedDeviceVisibility = value;
                OnPropertyChanged("SelectedDeviceVisibility");
            }
        }

        /// <summary>
        /// 软光字数量
        /// </summary>
        public string PointNumber
        {
            get { return pointNumber; }
            set
            {
                pointNumber = value;
                OnPropertyChanged("PointNumber");
            }
        }

        /// <summary>
        /// 点位模板数
        /// </summary>
        public string TemplateNumber
        {
            get { return templateNumber; }
            set
            {
                templateNumber = value;
                OnPropertyChanged("TemplateNumber");
            }
        }

        /// <summary>
        /// 非点位模板数
        /// </summary>
        public string UnTemplateNumber
        {
            get { return untemplateNumber; }
            set
            {
                untemplateNumber = value;
                OnPropertyChanged("UnTemplateNumber");
            }
        }



        public bool IsSelectAll
        {
            get { return isSelectAll; }
            set
            {
                isSelectAll = value;
                OnPropertyChanged("IsSelectAll");
            }
        }

        public bool SelectEnable
        {
            get
            {
                return selectEnable;
            }
            set
            {
                selectEnable = value;
                OnPropertyChanged("SelectEnable");
            }
        }

        public List<TreeNodeModel> TreeNodes
        {
            get { return treeNodes; }
            set
            {
                treeNodes = value;
                OnPropertyChanged("TreeNodes");
            }
        }

        /// <summary>
        /// Write-only: setting it rebuilds the displayed tree and selects the root. The work runs
        /// through Execute.OnUIThread because TreeNodes and the view call touch bound UI state.
        /// </summary>
        public List<LedgerTreeVO> LegerTreeList
        {
            set
            {
                Execute.OnUIThread(() =>
                {
                    legerTreeList = value;
                    // Converts the raw ledger trees into node models before publishing them.
                    // TreeNodes is assigned only after the expansion step, so the view binds to a
                    // fully prepared list.
                    List<TreeNodeModel> treeNodeList = LedgerTreeViewUtil.GetTreeNodeModelList(value);
                    LedgerTreeViewUtil.ExpandedTree(treeNodeList, 0);
                    TreeNodes = treeNodeList;
                    // Runs last, after TreeNodes is published, so the root the view selects
                    // already exists in the bound tree.
                    view.SelectTreeRoot();
                }, false);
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

        /// <summary>
        /// 右键菜单操作时的
        /// </summary>
        public TreeNodeTag SelectedTreeNodeTag
        {
            get { return selectedTreeNodeTag; }
        }

        public int SelectTabIndex
        {
            get { return selectTabIndex; }
            set
            {
                // Casts the tab index straight to the enum, so tab order must match
                // TemplateSelect's numeric values; index 0 maps to the member whose value is 0.
                this.TemplateSelect = (TemplateSelect)value;

                selectTabIndex = value;
                OnPropertyChanged("SelectTabIndex");

            }
        }

        /// <summary>
        /// 模板类型
        /// </summary>
        public TemplateSelect TemplateSelect { get; set; }

        #region Command

        /// <summary>
        /// Each command getter returns a fresh DelegateCommand on every access rather than a cached
        /// instance.
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Builds the page-size choices 10, 20, 30, 40 and 50 (i from 1 to 5, times 10)
                    // before the first data load.
                    pageSizeList = new List<int>();
                    for (int i = 1; i < 6; i++)
                    {
                        pageSizeList.Add(i * 10);
                    }

                    PageSizeList = pageSizeList;

                    controller.LoadData();
                });
            }
        }

        public ICommand AddDeviceCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    controller.AddDevice();
                });
            }
        }

        public ICommand BulkTemplateCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Passes a copy of the full DeviceDatas list, not just the visible page, so
                    // rows on every page are included.
                    controller.BulkTemplate(this.DeviceDatas.ToList());
                });
            }
        }

        public ICommand DeleteDeviceCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    controller.DeleteDevice();
                });
            }
        }

        public ICommand EditDeviceCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    controller.EditDevice();
                });
            }
        }

        public ICommand EditRegionCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    controller.EditRegion();
                });
            }
        }

        public ICommand DeleteRegionCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    controller.DeleteRegion();
                });
            }
        }

        public ICommand EditTemplateCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Uses the row bound to SelectDevice; GridItemEditCommand instead finds the
                    // row by the PointID passed from the grid.
                    controller.EditTemplate(selectDevice);
                });
            }
        }

        public ICommand SelectAllCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    RefreshSelectStatus();
                });
            }
        }

        public ICommand ImportToDeviceCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // The controller creates the import controller, and the view opens the
                    // device-selection form with it.
                    view.ShowSelectDeviceForm(controller.CreateDeviceManagerImportController());
                });
            }
        }

        public ICommand ImportFromFileCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Reloads data only when the import form reports true; a cancelled import
                    // leaves the grid unchanged.
                    if (view.ShowLedgerImportForm())
                    {
                        controller.LoadData();
                    }
                });
            }
        }

        public ICommand SynToLocalCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    view.ShowSelectDeviceForm(controller.CreateSynFromDeviceController());
                });
            }
        }

        public ICommand QRCodeCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Folder picker for the QR export, starting in the user's Documents folder.
                    CommonOpenFileDialog dialog = new CommonOpenFileDialog();
                    dialog.IsFolderPicker = true;

                    //initialize dialog path, temporarily directory of my document
                    dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    dialog.Title = LanguageUtil.GetLanguageStr("ResExportDirectory");

                    if (dialog.ShowDialog()==CommonFileDialogResult.Ok)
                    {
                        // The export runs inside the view's wait form with a localized processing
                        // message. Like BulkTemplate, it receives a copy of every row in
                        // DeviceDatas.
                        view.ShowWaitForm(() =>
                        {
                            controller.ExportQRCode(dialog.FileName, this.DeviceDatas.ToList());
                        }, LanguageUtil.GetLanguageStr("ResProcessing"), 300d);
                    }
                });
            }
        }

        /// <summary>
        /// 模糊查询命令
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Resets to page 1 before reloading, so a new search always shows its first
                    // page even if the user was further along.
                    CurrentPage = 1;
                    controller.LoadPointList();
                });
            }
        }

        public ICommand GridItemEditCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // obj is expected to be the row's PointID and is matched as a string. First
                    // throws if no row on the current page has that ID, and obj.ToString() throws
                    // on null.
                    LedgerDeviceVO deviceModel = DevicePageDatas.First(p => p.PointID == obj.ToString());
                    controller.EditTemplate(deviceModel);
                });
            }
        }

        public ICommand GridItemDeleteCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Same lookup as the edit command: the row must be on the current page, or
                    // First throws.
                    LedgerDeviceVO deviceModel = DevicePageDatas.First(p => p.PointID == obj.ToString());
                    controller.Delete(deviceModel);
                });
            }
        }

        public ICommand GridClickCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Enables the selection-dependent actions as soon as any row on the page is
                    // checked.
                    if (devicePageDatas.Any(p => p.IsSelect == true))
                    {
                        SelectEnable = true;
                    }
                    else
                    {
                        SelectEnable = false;
                    }

                    // All returns true for an empty sequence, so an empty page sets IsSelectAll to
                    // true.
                    if (devicePageDatas.All(p => p.IsSelect == true))
                    {
                        this.IsSelectAll = true;
                    }
                    else
                    {
                        this.IsSelectAll = false;
                    }
                });
            }
        }

        public ICommand SelectedItemChangedCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Any argument that is not a TreeNodeModel, including null, is ignored.
                    TreeNodeModel selectedNode = obj as TreeNodeModel;
                    if (selectedNode != null)
                    {
                        // Must run before LoadPointList so that SelectedTreeNodeTag already
                        // describes the new node when the list is reloaded.
                        this.SetTreeNodeTag(selectedNode);

                        this.controller.LoadPointList();

                        int index = LedgerTreeViewUtil.GetTreeNodeIndex(this.treeNodes, selectedNode);
                        int count = LedgerTreeViewUtil.GetTreeNodeCount(this.treeNodes, selectedNode);
                        // Sets the move buttons from the node's position among its siblings. For
                        // example, index 2 with count 3 is the last node, so only Up is enabled.
                        // Index 0 with count 1 disables both, and a negative index, which means
                        // the node was not found, also disables both.
                        if (index == 0)
                        {
                            if (count == 1)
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
                        else if (index < 0)
                        {
                            this.BtnMoveUpEnable = false;
                            this.BtnMoveDownEnable = false;
                        }
                        else if (index == count - 1)
                        {
                            this.BtnMoveUpEnable = true;
                            this.BtnMoveDownEnable = false;
                        }
                        else
                        {
                            this.BtnMoveUpEnable = true;
                            this.BtnMoveDownEnable = true;
                        }

                        // Ledger nodes show only the ledger panel, bay nodes show both the ledger
                        // and region panels, and device nodes show only the device panel. Any
                        // other type leaves the visibilities as they were.
                        switch (selectedNode.Type)
                        {
                            default:
                                {
                                    break;
                                }
                            case NoteType.Ledger:
                                {
                                    SelectedLedgerVisibility = Visibility.Visible;
                                    SelectedRegionVisibility = Visibility.Collapsed;
                                    SelectedDeviceVisibility = Visibility.Collapsed;
                                    break;
                                }
                            case NoteType.Bay:
                                {
                                    SelectedLedgerVisibility = Visibility.Visible;
                                    SelectedRegionVisibility = Visibility.Visible;
                                    SelectedDeviceVisibility = Visibility.Collapsed;
                                    break;
                                }
                            case NoteType.Device:
                                {
                                    SelectedLedgerVisibility = Visibility.Collapsed;
                                    SelectedRegionVisibility = Visibility.Collapsed;
                                    SelectedDeviceVisibility = Visibility.Visible;
                                    break;
                                }
                        }
                    }
                });
            }
        }

        public ICommand MoveUpCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    MoveNode(MoveType.Up);
                });
            }
        }

        public ICommand MoveDownCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    MoveNode(MoveType.Down);
                });
            }
        }

        public ICommand SelectTabIndexCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Only asks the controller to rebuild the tree. The tab's template type itself
                    // is stored by the SelectTabIndex setter.
                    controller.RefreshTreeView();
                });

            }
        }

        /// <summary>
        /// 选择页面大小
        /// </summary>
        public ICommand PageSizeSelectCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // obj must be a page-size value whose text parses as an integer; int.Parse
                    // throws otherwise.
                    tmpPageSize = int.Parse(obj.ToString());
                    CurrentPage = 1;
                    // Clamps a zero page count to 1 so the label never shows 0 pages here.
                    // GridViewPage then recomputes maxPageNumber and rewrites TotalPage for the
                    // new page size.
                    if (maxPageNumber == 0)
                    {
                        maxPageNumber = 1;
                    }
                    TotalPage = string.Format("{0}" + LanguageUtil.GetLanguageStr("ResPage"), maxPageNumber);
                    IconEmptyVisibility = DeviceDatas.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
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
                    // Every navigation command does nothing while maxPageNumber is 0, and also
                    // when the move would leave the page unchanged.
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
                    if (CurrentPage > 1 && maxPageNumber > 0)
                    {
                        CurrentPage -= 1;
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
                    if (CurrentPage < maxPageNumber && maxPageNumber > 0)
                    {
                        CurrentPage += 1;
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
                    // Validates a page number the user typed. For example, with 3 pages, 7 becomes
                    // 3 and 0 or -2 becomes 1, and the grid is then re-sliced. When there is no
                    // data, the page is set to 1 without re-slicing.
                    int currentPageNum = CurrentPage;
                    if (maxPageNumber > 0)
                    {
                        if (currentPageNum > 0 && currentPageNum <= maxPageNumber)
                        {
                            GridViewPage();
                        }
                        else
                        {
                            currentPageNum = currentPageNum > maxPageNumber ? maxPageNumber : 1;
                            CurrentPage = currentPageNum;
                            GridViewPage();
                        }
                    }
                    else
                    {
                        currentPageNum = 1;
                    }

                    CurrentPage = currentPageNum;

                });

            }
        }
        #endregion Command

        /// <summary>
        /// 设置总页数
        /// </summary>
        public void GridViewPage()
        {
            if (DeviceDatas.Count > 0)
            {
                // Uses ceiling division. For example, 23 rows with a page size of 10 gives 23/10 =
                // 2, plus 1 for the remainder of 3, so 3 pages.
                maxPageNumber = (DeviceDatas.Count / tmpPageSize) + ((DeviceDatas.Count % tmpPageSize) == 0 ? 0 : 1);
                // A page of 0, left over from an earlier empty result, is moved back to 1 now that
                // rows exist. maxPageNumber is always at least 1 here.
                if (CurrentPage == 0 && maxPageNumber >= 0)
                {
                    CurrentPage = 1;
                }

                // Continuing the example: page 3 gives startPage 20 and an end of 30, which is
                // capped to 23, so rows 20 to 22 are shown.
                int startPage = (CurrentPage - 1) * tmpPageSize;
                int pageSize = (CurrentPage) * tmpPageSize;
                if (pageSize > DeviceDatas.Count)
                {
                    pageSize = DeviceDatas.Count;
                }

                List<LedgerDeviceVO> deviceList = new List<LedgerDeviceVO>();
                for (int i = startPage; i < pageSize && i < DeviceDatas.Count; i++)
                {
                    deviceList.Add(DeviceDatas[i]);
                }

                // A CurrentPage past the last page produces no rows, and the page is then marked
                // as 0.
                if (deviceList.Count <= 0)
                {
                    CurrentPage = 0;
                }

                DevicePageDatas = new ObservableCollection<LedgerDeviceVO>(deviceList);
            }
            else
            {
                // With no rows, the grid, the page count and the current page are all reset to
                // empty and 0.
                DevicePageDatas = new ObservableCollection<LedgerDeviceVO>();
                maxPageNumber = 0;
                CurrentPage = 0;
            }

            TotalPage = string.Format("{0}" + LanguageUtil.GetLanguageStr("ResPage"), maxPageNumber);

            // Here SelectEnable only means that the page has rows. GridClickCommand and
            // RefreshSelectStatus instead tie it to at least one row being checked.
            SelectEnable = DevicePageDatas.Count > 0;
        }

        public bool ShowAddDeviceForm(DeviceBaseController controller)
        {
            return view.ShowAddDeviceForm(controller);
        }

        public bool ShowEditTemplateForm(PointTemplateController controller)
        {
            return view.ShowEditTemplateForm(controller);
        }

        public bool ShowEditRegionForm(RegionEditController controller)
        {
            return view.ShowEditRegionForm(controller);
        }

        public bool ShowQuestion(string message)
        {
            // Returns true only for a Yes answer; No or any other result counts as false.
            return view.ShowQuestion(message, MessageBoxButtonType.YesNo) == MessageBoxResult.Yes;
        }

        public void ShowMessage(string message)
        {
            view.ShowInformation(message);
        }

        /// <summary>
        /// 设置选择
        /// </summary>
        /// <param name="selectedItem"></param>
        public void SetSelectedTreeItem(LedgerTreeItemVO selectedItem)
        {
            view.SetSelectedTreeItem(selectedItem);
        }

        private void RefreshSelectStatus()
        {
            // Applies the IsSelectAll value to every row of the current page only; rows on other
            // pages of DeviceDatas are left unchanged.
            if (IsSelectAll)
            {
                foreach (var deviceModel in DevicePageDatas)
                {
                    deviceModel.IsSelect = true;
                }
            }
            else
            {
                foreach (var deviceModel in DevicePageDatas)
                {
                    deviceModel.IsSelect = false;
                }
            }

            // Replacing the collection raises DevicePageDatas change, so the bound grid reads the
            // rows' updated IsSelect values again.
            DevicePageDatas = new ObservableCollection<LedgerDeviceVO>(DevicePageDatas);

            // On an empty page Any is false, so the selection actions stay disabled.
            if (devicePageDatas.Any(p => p.IsSelect == true))
            {
                SelectEnable = true;
            }
            else
            {
                SelectEnable = false;
            }
        }

        private void MoveNode(MoveType moveType)
        {
            this.controller.MoveNode(moveType);
        }

        private void SetTreeNodeTag(TreeNodeModel treeNodeModel)
        {
            // Always uses the first ledger tree. First throws if LegerTreeList was never set or is
            // empty.
            LedgerTreeVO ledgerTree = legerTreeList.First();
            // Defaults cover ledger and any other node types: the item is looked up as a bay and
            // the tag type is Site. Only bay and device nodes override these values.
            LedgerTreeItemType itemType = LedgerTreeItemType.Bay;
            TreeNodeType treeNodeType = TreeNodeType.Site;
            if (treeNodeModel.Type == NoteType.Bay)
            {
                treeNodeType = TreeNodeType.Bay;
            }
            else if (treeNodeModel.Type == NoteType.Device)
            {
                itemType = LedgerTreeItemType.Device;
                treeNodeType = TreeNodeType.Device;
            }

            // The parent name is the ledger's own name for a bay node. For a device node it comes
            // from a FindLedgerTreeItem2 lookup by the device's name. For a ledger node it stays
            // empty.
            string parentTreeNode = string.Empty;
            if (treeNodeModel.Type == NoteType.Bay)
            {
                parentTreeNode = ledgerTree.Name;
            }
            else if (treeNodeModel.Type == NoteType.Device)
            {
                parentTreeNode = ledgerTree.FindLedgerTreeItem2(treeNodeModel.Name, LedgerTreeItemType.Device).Name;
            }

            // The tag is rebuilt on each selection and exposed read-only through
            // SelectedTreeNodeTag for right-click menu operations.
            this.selectedTreeNodeTag = new TreeNodeTag()
            {
                LedgerTreeVO = ledgerTree,
                LedgerTreeItemVO = ledgerTree.FindLedgerTreeItem(treeNodeModel.Name, itemType),
                TreeNode = treeNodeModel.Name,
                ParentTreeNode = parentTreeNode,
                Type = treeNodeType
            };
        }
    }
}
