/*
 * Backs the per-ledger statistics window. MainLedgerController binds to it and supplies the ledger
 * tree, the test-point rows and the summary statistics. It reads back the date range as yyyy-MM-dd
 * text, the search text, the selected test point and the tree selection. Selecting a tree node
 * builds a TreeNodeTag and then reloads test-point statistics, and the query command repeats that
 * reload with the current selection and dates. The trend and record forms open modally, only when
 * a test point is selected.
 */
using PelriBex.Navitir.Controller.Main;
using PelriBex.Navitir.Controller.ViewModel.Main;
using PelriBex.Navitir.Controller.VO.Ledger;
using LedgerTestPointVO = PelriBex.Navitir.Controller.VO.Main.LedgerTestPointVO;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.View.Home;
using PelriBex.NaviTiR.ViewModel.Overview.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Home
{
    /// <summary>
    /// 首页中单个台账的统计：台账树、测温点缺陷统计、趋势、检测记录、导出缺陷统计
    /// </summary>
    public class MainLedgerViewModel : BaseViewModel, IMainViewModel
    {
        private MainLedgerController controller;
        private IBaseNotice viewNotice;
        private List<TreeNodeModel> treeNodes;
        private List<LedgerTestPointVO> testPoints;
        /// <summary>
        /// Starts as an empty VO so the summary bindings have an object before the first load.
        /// </summary>
        private StatisticalDataVO statisticalData = new StatisticalDataVO();
        private TreeNodeTag selectedTreeNodeTag;
        /// <summary>
        /// Starts false; the view binds to it through IsEnableDate.
        /// </summary>
        private bool isEnableDate;
        /// <summary>
        /// The default range runs from one calendar month before today up to today. Both ends are
        /// at midnight because DateTime.Today has no time part.
        /// </summary>
        private DateTime beginDate = DateTime.Today.AddMonths(-1);
        private DateTime endDate = DateTime.Today;
        private string searchContext = "";

        public MainLedgerViewModel(MainLedgerController controller, IBaseNotice viewNotice)
        {
            this.controller = controller;
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
        }

        #region 绑定属性

        public List<TreeNodeModel> TreeNodes { get { return treeNodes; } set { treeNodes = value; OnPropertyChanged("TreeNodes"); } }

        public List<LedgerTestPointVO> TestPoints { get { return testPoints; } set { testPoints = value; OnPropertyChanged("TestPoints"); } }

        public LedgerTestPointVO SelectedTestPoint { get; set; }

        public StatisticalDataVO Statistical { get { return statisticalData; } set { statisticalData = value; OnPropertyChanged("Statistical"); } }

        public bool IsEnableDate { get { return isEnableDate; } set { isEnableDate = value; OnPropertyChanged("IsEnableDate"); } }

        public DateTime BeginDate { get { return beginDate; } set { beginDate = value; OnPropertyChanged("BeginDate"); } }

        public DateTime EndDate { get { return endDate; } set { endDate = value; OnPropertyChanged("EndDate"); } }

        public string SearchContext { get { return searchContext; } set { searchContext = value; OnPropertyChanged("SearchContext"); } }

        #endregion

        #region IMainViewModel

        public List<LedgerTreeVO> LegerTreeList
        {
            set
            {
                // Node lists from every ledger are joined into one list in ledger order. A null
                // value throws here.
                var nodes = value.SelectMany(a => LedgerTreeViewUtil.GetTreeNodeModelList(a)).ToList();
                // Expansion is set before TreeNodes is assigned, so the view receives the tree
                // already expanded to level 1.
                LedgerTreeViewUtil.ExpandedTree(nodes, 1);
                this.TreeNodes = nodes;
            }
        }

        public List<LedgerTestPointVO> LedgerTaskItemList
        {
            set { this.TestPoints = value; }
        }

        public LedgerTestPointVO SelectLedgerTestPoint
        {
            get { return this.SelectedTestPoint; }
        }

        public string BeginTime
        {
            // Only the date is sent; the time part of the picker value is dropped.
            get { return this.BeginDate.ToString("yyyy-MM-dd"); }
        }

        public string EndTime
        {
            get { return this.EndDate.ToString("yyyy-MM-dd"); }
        }

        public StatisticalDataVO StatisticalData
        {
            set { this.Statistical = value; }
        }

        public TreeNodeTag SelectedTreeNodeTag
        {
            get { return this.selectedTreeNodeTag; }
        }

        /// <summary>
        /// Translates the current tree selection into the controller's query shape.
        /// </summary>
        public SelectLedgerTreeVO SelectLedgerTree
        {
            get
            {
                var tag = this.selectedTreeNodeTag;
                // No selection and a site node both give null, so the query is not narrowed to a
                // bay or device.
                if (tag == null || tag.Type == TreeNodeType.Site)
                {
                    return null;
                }
                // For a bay node, Bay is its own name and DeviceName is null. For a device node,
                // Bay is the parent's name and DeviceName is the node's name. SiteID is always the
                // ledger root's UUID.
                return new SelectLedgerTreeVO
                {
                    SiteID = tag.LedgerTreeVO.UUID,
                    Type = tag.Type,
                    Bay = tag.Type == TreeNodeType.Bay ? tag.TreeNode : tag.ParentTreeNode,
                    DeviceName = tag.Type == TreeNodeType.Device ? tag.TreeNode : null,
                };
            }
        }

        public void ShowSuccedMessage(string message)
        {
            this.viewNotice.ShowInformation(message);
        }

        public string ShowSaveFileDialog(string path)
        {
            // The save dialog is limited to .xlsx files and titled with the export text.
            return this.viewNotice.ShowSaveFileDialog(path, AppLanguageUtil.GetLanguageStr("ResExportData"), "Excel|*.xlsx");
        }

        public void ShowWaitForm(Action action, string title)
        {
            this.viewNotice.ShowWaitForm(action, title);
        }

        public void OpenTargetTrendForm(Target2Controller controller)
        {
            // Owner is the notice cast to Window; if the notice is not a Window, Owner is null and
            // the form has no owner.
            new TargetTrendForm(controller) { Owner = this.viewNotice as Window }.ShowDialog();
        }

        public void OpenTaskItemRecordForm(TaskItemRecord2Controller controller)
        {
            new TaskItemRecordForm(controller) { Owner = this.viewNotice as Window }.ShowDialog();
        }

        #endregion

        #region 命令

        public ICommand LoadCommand { get { return new DelegateCommand(obj => this.controller.LoadData()); } }

        public ICommand SelectedItemChangedCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Arguments that are not tree node models are ignored and the selection stays
                    // as it was.
                    TreeNodeModel model = obj as TreeNodeModel;
                    if (model == null)
                    {
                        return;
                    }
                    // The ledger root is looked up by node ID; its UUID and name form the
                    // LedgerTreeVO shared by both parts of the tag.
                    TreeNodeModel ledgerNode = LedgerTreeViewUtil.GetLedgerNode(model.NodeID, this.TreeNodes);
                    // Top-level nodes have no parent, so ParentTreeNode is null for them.
                    TreeNodeModel parentNode = LedgerTreeViewUtil.GetParentNodeModel(model, this.TreeNodes);
                    LedgerTreeVO ledgerTreeVO = new LedgerTreeVO(ledgerNode.UUID, ledgerNode.Name);
                    // The tag must be stored before the reload, because the controller reads the
                    // new selection through SelectedTreeNodeTag and SelectLedgerTree.
                    this.selectedTreeNodeTag = new TreeNodeTag() { TreeNode = model.Name, Type = LedgerTreeViewUtil.TreeNodeType(model.Type), ParentTreeNode = parentNode?.Name, LedgerTreeVO = ledgerTreeVO, LedgerTreeItemVO = new LedgerTreeItemVO(model.UUID, model.ID, model.Name, LedgerTreeViewUtil.GetTreeItemType(model.Type), ledgerTreeVO) };
                    this.controller.LoadTestPointStatisticsData();
                });
            }
        }

        /// <summary>
        /// Reloads with the current tree selection and dates, without changing either.
        /// </summary>
        public ICommand QueryCommand { get { return new DelegateCommand(obj => this.controller.LoadTestPointStatisticsData()); } }

        public ICommand SearchCommand { get { return new DelegateCommand(obj => this.controller.FilterData()); } }

        /// <summary>
        /// Without a selected test point, trend and record clicks are ignored.
        /// </summary>
        public ICommand TrendCommand { get { return new DelegateCommand(obj => { if (this.SelectedTestPoint != null) this.controller.ShowTargetTrend(); }); } }

        public ICommand RecordCommand { get { return new DelegateCommand(obj => { if (this.SelectedTestPoint != null) this.controller.ShowTaskItemRecord(); }); } }

        public ICommand ExportCommand { get { return new DelegateCommand(obj => this.controller.Export()); } }

        #endregion
    }
}
