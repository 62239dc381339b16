/*
 * Backs a device ledger screen that has a tree of ledgers and their items on one side and a paged
 * grid of inspection points on the other. The controller pushes data in through LegerTreeList,
 * which builds the tree on the UI thread and selects its root, and through LedgerDeviceVOs, which
 * holds the full point list that GridViewPage slices into DeviceDatas one page at a time. Commands
 * forward loading, searching, syncing and tree selection to the controller, while the paging
 * commands change CurrentPage and slice the list again. BindView must be called before the
 * controller pushes data, because LegerTreeList and the message helpers call the view.
 */
using PelriBex.LanguageUtils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller.Device;
using PelriBex.Navitir.Controller.Device;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.ViewModel.Device.Model;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using PelriBex.NaviTiR.ViewModel.Overview.Model;
using PelriBex.Navitir.Controller.VO.Main;
using DeviceLedgerController = PelriBex.NaviTiR.Controller.Device.DeviceLedgerController;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    public class DeviceLedgerViewModel : BaseViewModel
    {
        private IDeviceLedgerNotice view;
        private DeviceLedgerController controller;
        public string SerialNumber;
        private bool isEnableSyn = true;
        private TreeNodeTag selectedTreeNodeTag;
        private List<TreeNodeModel> treeNodes;
        private string searchContent;
        private List<int> pageSizeList;
        private string totalPage;
        private int currentPage = 1;
        /// <summary>
        /// Current page size. It starts at 10, which matches the first entry of the list that
        /// LoadCommand builds (10, 20, 30, 40, 50), and it must never be zero because GridViewPage
        /// divides by it.
        /// </summary>
        private int tmpPageSize = 10;
        private List<LedgerDeviceVO> ledgerDeviceVOs;
        private ObservableCollection<LedgerDeviceVO> deviceDatas;
        private Visibility iconEmptyVisibility;

        /// <summary>
        /// Page count, recomputed by each GridViewPage call; 0 means there are no rows, and the
        /// paging commands do nothing in that case.
        /// </summary>
        private int maxPageNumber = 0;

        public DeviceLedgerViewModel(string serialNumber)
        {
            this.SerialNumber = serialNumber;
            this.controller = new DeviceLedgerController(this);
            // A collection is created up front so that GridViewPage can call Clear on it; the
            // setter also shows the empty icon, because the count is 0.
            this.DeviceDatas = new ObservableCollection<LedgerDeviceVO>();
        }

        public void BindView(IDeviceLedgerNotice view)
        {
            this.view = view;
        }
        
        /// <summary>
        /// Set only by SelectedItemChangedCommand, and null until the first tree selection.
        /// </summary>
        public TreeNodeTag SelectedTreeNodeTag { get => selectedTreeNodeTag; }

        /// <summary>
        /// Write-only. The conversion, the expansion from level 0, the replacement of TreeNodes and
        /// the root selection all run on the UI thread, in that order, so the view selects a root
        /// in the new tree.
        /// </summary>
        public List<LedgerTreeVO> LegerTreeList
        {
            set
            {
                Execute.OnUIThread(() =>
                {
                    List<TreeNodeModel> treeNodeModels = LedgerTreeViewUtil.GetTreeNodeModelList(value);
                    LedgerTreeViewUtil.ExpandedTree(treeNodeModels, 0);
                    TreeNodes = treeNodeModels;
                    view.SelectTreeRoot();
                }, false);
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

        public bool IsEnableSyn
        {
            get
            {
                return isEnableSyn;
            }

            set
            {
                isEnableSyn = value;
                OnPropertyChanged("IsEnableSyn");
            }
        }

        public string SearchContent
        {
            get
            {
                return searchContent;
            }

            set
            {
                searchContent = value;
                OnPropertyChanged("SearchContent");
            }
        }

        public List<int> PageSizeList
        {
            get
            {
                return pageSizeList;
            }

            set
            {
                pageSizeList = value;
                OnPropertyChanged("PageSizeList");
            }
        }

        public string TotalPage
        {
            get
            {
                return totalPage;
            }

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
                return currentPage;
            }

            set
            {
                currentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }
        
        public List<LedgerDeviceVO> LedgerDeviceVOs
        {
            get
            {
                return this.ledgerDeviceVOs;
            }

            // Assigning the list re-pages it at once, using the current CurrentPage and page size;
            // GridViewPage reads its Count, so the value must not be null.
            set
            {
                this.ledgerDeviceVOs = value;
                this.GridViewPage();
            }
        }

        public ObservableCollection<LedgerDeviceVO> DeviceDatas
        {
            get
            {
                return deviceDatas;
            }

            set
            {
                deviceDatas = value;
                // The empty icon is updated only when a new collection is assigned here, not when
                // the existing one is cleared; GridViewPage relies on this by always assigning a
                // fresh collection.
                IconEmptyVisibility = deviceDatas.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                OnPropertyChanged("DeviceDatas");
            }
        }

        public Visibility IconEmptyVisibility
        {
            get
            {
                return iconEmptyVisibility;
            }

            set
            {
                iconEmptyVisibility = value;
                OnPropertyChanged("IconEmptyVisibility");
            }
        }
        
        /// <summary>
        /// Builds the page-size list 10, 20, 30, 40, 50 before asking the controller to load the
        /// data.
        /// </summary>
        public ICommand LoadCommand => new DelegateCommand((obj) =>
        {
            pageSizeList = new List<int>();
            for (int i = 1; i < 6; i++)
            {
                this.pageSizeList.Add(i * 10);
            }
            // The list was built through the field, so it is assigned again through the property
            // to raise the change notification.
            this.PageSizeList = pageSizeList;


            this.controller.LoadData();
        });

        public ICommand SelectedItemChangedCommand => new DelegateCommand((obj) =>
        {
            TreeNodeModel treeNodeModel = obj as TreeNodeModel;
            if (treeNodeModel == null)
            {
                return;
            }
            // Finds the ledger node that holds the selected node, so that the tag records both the
            // clicked node and its ledger.
            TreeNodeModel ledgerTreeRoot = LedgerTreeViewUtil.GetLedgerNode(treeNodeModel.NodeID, TreeNodes);

            LedgerTreeVO ledgerTreeRootVO = new LedgerTreeVO(ledgerTreeRoot.UUID, ledgerTreeRoot.Name);
            
            // The tag is rebuilt before LoadInspectPointData is called, so SelectedTreeNodeTag
            // already describes the new selection during that call.
            selectedTreeNodeTag =new TreeNodeTag
            {
                TreeNode = treeNodeModel.Name,
                Type = LedgerTreeViewUtil.TreeNodeType(treeNodeModel.Type),
                ParentTreeNode = ledgerTreeRootVO.Name,
                LedgerTreeVO = ledgerTreeRootVO,
                LedgerTreeItemVO = new LedgerTreeItemVO(treeNodeModel.UUID, treeNodeModel.ID, treeNodeModel.Name, 
                LedgerTreeViewUtil.GetTreeItemType(treeNodeModel.Type), ledgerTreeRootVO),
            };

            this.controller.LoadInspectPointData();
        });


        public ICommand SearchCommand => new DelegateCommand((obj) =>
        {
            this.controller.Filter();
        });

        public ICommand ViewCommand => new DelegateCommand((obj) =>
        {
            var pointID = obj as string;
            // Searches the full list, not just the current page; Find returns null when no PointID
            // matches, and ViewTemplate reads from its argument without a null check.
            var vo = ledgerDeviceVOs.Find((a) => string.Equals(a.PointID, pointID));
            this.ViewTemplate(vo);
        });

        public ICommand MouseDoubleClickCommand => new DelegateCommand((obj) =>
        {
            this.ViewTemplate(obj as LedgerDeviceVO);
        });

        /// <summary>
        /// Decides whether a template exists by comparing the display text in HasTemplate with the
        /// localized "not created" string, so both must come from the same language resource.
        /// Otherwise it asks the controller for a template controller for that point and opens the
        /// template form.
        /// </summary>
        private void ViewTemplate(LedgerDeviceVO ledgerDeviceVO)
        {
            if (ledgerDeviceVO.HasTemplate == LanguageUtil.GetLanguageStr("ResModuleNotCreated"))
            {
                ShowInformationMessage(LanguageUtil.GetLanguageStr("ResInspectPointNoHaveModule"));
                return;
            }
            var controller = this.controller.CreateDevicePointTemplateController(ledgerDeviceVO.PointID);
            this.view.OpenDeviceTemplateForm(controller);
        }


        public ICommand SyncCommand => new DelegateCommand((obj) =>
        {
            this.controller.SysLedger();
        });

        public ICommand PageSizeSelectCommand => new DelegateCommand((obj) =>
        {
            // The selected value's string form is parsed as an int, so a non-numeric value throws.
            // The label set here is overwritten by GridViewPage, which recomputes the page count
            // for the new size.
            tmpPageSize = int.Parse(obj.ToString());
            if (maxPageNumber == 0)
            {
                maxPageNumber = 1;
            }
            TotalPage = string.Format("{0}" + LanguageUtil.GetLanguageStr("ResPage"), maxPageNumber);
            this.GridViewPage();
        });

        public ICommand ToFirstPageCommand => new DelegateCommand((obj) =>
        {
            // Each navigation command requires at least one page and only re-pages when the page
            // actually changes.
            if (maxPageNumber > 0 && CurrentPage != 1)
            {
                CurrentPage = 1;
                this.GridViewPage();
            }
        });

        public ICommand ToLastPageCommand => new DelegateCommand((obj) =>
        {
            if (maxPageNumber > 0 && CurrentPage < maxPageNumber)
            {
                CurrentPage = maxPageNumber;
                this.GridViewPage();
            }
        });

        public ICommand ToPrePageCommand => new DelegateCommand((obj) =>
        {
            if (CurrentPage > 1 && maxPageNumber > 0)
            {
                CurrentPage--;
                this.GridViewPage();
            }
        });

        public ICommand ToNextPageCommand => new DelegateCommand((obj) =>
        {
            if (CurrentPage < maxPageNumber && maxPageNumber > 0)
            {
                CurrentPage++;
                this.GridViewPage();
            }
        });

        /// <summary>
        /// Clamps a page number typed by the user. With 4 pages, 7 becomes 4 and 0 or a negative
        /// number becomes 1, while an in-range number is shown as typed. With no pages, the page is
        /// reset to 1 without re-paging.
        /// </summary>
        public ICommand ToCurentPageCommand => new DelegateCommand((obj) =>
        {
            var i = CurrentPage;
            if (maxPageNumber > 0)
            {
                if (i > 0 && i <= maxPageNumber)
                {
                    this.GridViewPage();
                }
                else
                {
                    i = i > maxPageNumber ? maxPageNumber : 1;
                    CurrentPage = i;
                    this.GridViewPage();
                }
            }
            else
            {
                i = 1;
            }
            CurrentPage = i;
        });

        /// <summary>
        /// Slices the full list into the current page. For example, 23 rows with a page size of 10
        /// give 23 / 10 = 2 plus 1 for the remainder of 3, so 3 pages; page 3 then covers indexes
        /// 20 up to 30, capped to 23, which gives rows 20 to 22. A CurrentPage of 0 is first raised
        /// to 1, and a page past the end is lowered to the last page.
        /// </summary>
        private void GridViewPage()
        {
            DeviceDatas.Clear();

            maxPageNumber = ledgerDeviceVOs.Count / tmpPageSize + (ledgerDeviceVOs.Count % tmpPageSize == 0 ? 0 : 1);

            TotalPage = string.Format("{0}" + LanguageUtil.GetLanguageStr("ResPage"), maxPageNumber);

            // The page count can never be negative, so this applies whenever CurrentPage is 0,
            // such as after an empty page set it to 0.
            if (CurrentPage == 0 && maxPageNumber >= 0)
            {
                CurrentPage = 1;
            }
            if (maxPageNumber > 0 && CurrentPage > maxPageNumber)
            {
                CurrentPage = maxPageNumber;
            }
            int b = (CurrentPage - 1) * tmpPageSize;
            int e = CurrentPage * tmpPageSize;
            if (e > ledgerDeviceVOs.Count)
            {
                e = (int)ledgerDeviceVOs.Count;
            }
            List<LedgerDeviceVO> items = new List<LedgerDeviceVO>();
            for (int i = b; i < e && i < ledgerDeviceVOs.Count; i++)
            {
                items.Add(ledgerDeviceVOs[i]);
            }
            // A new collection is assigned through the setter so that the empty icon and the grid
            // binding both update.
            DeviceDatas = new ObservableCollection<LedgerDeviceVO>(items);
            if (items.Count <= 0)
            {
                // An empty result shows page 0; the next GridViewPage call raises it back to 1
                // before slicing.
                CurrentPage = 0;
            }
        }

        /// <summary>
        /// Shows the wait form with the "synchronizing" text while the action runs.
        /// </summary>
        public void ShowWaitForm(System.Action action)
        {
            view.ShowWaitForm(action, LanguageUtil.GetLanguageStr("ResSynchronizing"), 260);
        }

        public void ShowInformationMessage(string msg)
        {
            view.ShowInformation(msg);
        }

        public void ShowErrorMessage(string msg)
        {
            view.ShowError(msg);
        }

        public bool ShowSelectLedgerDeviceForm(SelectLedgerDeviceViewModel viewModel)
        {
            return view.ShowSelectLedgerDeviceForm(viewModel);
        }

        public void OpenSynDeviceLedgerForm(SynDeviceLedgerBaseController controller)
        {
            view.OpenSynDeviceLedgerForm(controller);
        }

        /// <summary>
        /// Returns true only for a Yes answer; any other result counts as No.
        /// </summary>
        public bool AskMessage(string message)
        {
            if (view.ShowQuestion(message, MessageBoxButtonType.YesNo) == PelriBex.NaviTiR.Base.MessageBoxResult.Yes)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
