/*
 * Presents the detail of one inspection task in a window and relays everything to a
 * TaskDetailController. The constructor hands the view model to the controller, which then pushes
 * the task name, read-only state, ledger tree, test points and button states back through the
 * ITaskDetailViewModel setters; each setter raises a change notification for the bound controls.
 * Commands and tree selection call back into the controller, and dialogs, messages and closing go
 * through the IInspectionNotice view. The OK command saves through a plain controller, but through
 * a CloudTaskDetailController it checks the data and opens the download form instead. Form_Closed
 * unbinds the view model so the controller stops pushing to a closed window.
 */
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Inspection.Notice;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using LedgerTestPointVO = PelriBex.Navitir.Controller.VO.Ledger.LedgerTestPointVO;

namespace PelriBex.NaviTiR.ViewModel.Inspection
{
    /// <summary>
    /// 任务详细视图模型（本地任务可编辑，云端任务只读可下载）
    /// </summary>
    public class TaskDetailViewModel : BaseViewModel, ITaskDetailViewModel
    {
        private TaskDetailController controller;
        private IInspectionNotice view;

        private string taskName;
        private bool readOnly;
        private Visibility functionBarVisibility;
        private List<LedgerTreeVO> ledgerTreeList;
        private TreeNodeTag selectedTreeNodeTag;
        private string searchText = string.Empty;
        private List<LedgerTestPointVO> testPointList;
        private LedgerTestPointVO selectedTestPoint;
        private bool okButtonEnable = true;
        private string okButtonText;
        private bool cancelButtonEnable = true;

        public TaskDetailViewModel(TaskDetailController controller, IInspectionNotice view)
        {
            this.controller = controller;
            this.view = view;
            // From here on the controller can write to this object; Form_Closed must call
            // UnBindView to end that link.
            this.controller.BindView(this);
        }

        #region ITaskDetailViewModel
        /// <summary>
        /// Write-only for the controller: true gives Visible and false gives Collapsed, so a hidden
        /// bar also gives up its layout space.
        /// </summary>
        public bool FunctionBarVisible { set { FunctionBarVisibility = value ? Visibility.Visible : Visibility.Collapsed; } }

        public string TaskName
        {
            get { return taskName; }
            set { taskName = value; OnPropertyChanged("TaskName"); }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; OnPropertyChanged("ReadOnly"); }
        }

        /// <summary>
        /// The tree control binds to a collection, so the single root is wrapped in a one-element
        /// list; each set replaces the whole list and raises LedgerTreeList.
        /// </summary>
        public LedgerTreeVO LedgerTreeData { set { LedgerTreeList = new List<LedgerTreeVO>() { value }; } }

        /// <summary>
        /// Stays null until SelectTreeNode runs, changes only there and raises no notification, so
        /// the controller reads it on demand.
        /// </summary>
        public TreeNodeTag SelectedTreeNodeTag { get { return selectedTreeNodeTag; } }

        public string SearchText
        {
            // A null value reads back as an empty string, so callers can use it without a null
            // check.
            get { return searchText ?? string.Empty; }
            set { searchText = value; OnPropertyChanged("SearchText"); }
        }

        public List<LedgerTestPointVO> TestPointList
        {
            get { return testPointList; }
            set { testPointList = value; OnPropertyChanged("TestPointList"); }
        }

        public bool OKButtonEnable
        {
            get { return okButtonEnable; }
            set { okButtonEnable = value; OnPropertyChanged("OKButtonEnable"); }
        }

        public string OKButtonText
        {
            get { return okButtonText; }
            set { okButtonText = value; OnPropertyChanged("OKButtonText"); }
        }

        public bool CancelButtonEnable
        {
            get { return cancelButtonEnable; }
            set { cancelButtonEnable = value; OnPropertyChanged("CancelButtonEnable"); }
        }

        public LedgerTestPointVO SelectedTestPoint
        {
            get { return selectedTestPoint; }
            set { selectedTestPoint = value; OnPropertyChanged("SelectedTestPoint"); }
        }

        public void ShowMessage(string message)
        {
            // Every message from the controller is shown through the view's error dialog.
            view.ShowError(message);
        }

        public bool AskYesORNo(string message)
        {
            // Only a Yes answer returns true; any other result counts as no.
            return view.ShowQuestion(message) == PelriBex.NaviTiR.Base.MessageBoxResult.Yes;
        }

        public void OnSucceed(string message)
        {
            view.ShowInformation(message);
        }

        public void CloseForm()
        {
            view.CloseWindow();
        }
        #endregion

        #region 绑定属性
        public Visibility FunctionBarVisibility
        {
            get { return functionBarVisibility; }
            set { functionBarVisibility = value; OnPropertyChanged("FunctionBarVisibility"); }
        }

        public List<LedgerTreeVO> LedgerTreeList
        {
            get { return ledgerTreeList; }
            set { ledgerTreeList = value; OnPropertyChanged("LedgerTreeList"); }
        }
        #endregion

        /// <summary>
        /// 选中台账树节点（站点、间隔或设备）
        /// </summary>
        public void SelectTreeNode(object node)
        {
            // An item node takes its tag type from its own Type, while a bare LedgerTreeVO root is
            // always tagged as Site; any other object leaves the previous tag in place.
            LedgerTreeItemVO item = node as LedgerTreeItemVO;
            if (item != null)
            {
                selectedTreeNodeTag = new TreeNodeTag() { Type = TreeNodeTag.GetTreeNodeType(item.Type), LedgerTreeVO = item.LedgerTree, LedgerTreeItemVO = item, TreeNode = item.Name };
            }
            else if (node is LedgerTreeVO)
            {
                selectedTreeNodeTag = new TreeNodeTag() { Type = TreeNodeType.Site, LedgerTreeVO = (LedgerTreeVO)node, TreeNode = ((LedgerTreeVO)node).Name };
            }
            // The point list is reloaded on every call, even when the node matched neither type
            // and the old tag remains.
            controller.LoadPointList();
        }

        /// <summary>
        /// Each read of a command property builds a new DelegateCommand around the controller call.
        /// </summary>
        public ICommand LoadCommand { get { return new DelegateCommand(obj => controller.LoadData()); } }

        public ICommand SearchCommand { get { return new DelegateCommand(obj => controller.LoadPointList()); } }

        public ICommand DeleteCommand { get { return new DelegateCommand(obj => controller.DeleteSelectedItem()); } }

        public ICommand DataItemCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // With no test point selected, the command does nothing and no dialog opens.
                    if (SelectedTestPoint != null)
                    {
                        view.OpenDataItemDetailForm(controller.CreateDataItemDetailController());
                    }
                });
            }
        }

        /// <summary>
        /// 确定：本地任务保存，云端任务下载到本地
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The controller's runtime type decides the action: a plain controller saves
                    // locally, a cloud controller downloads.
                    CloudTaskDetailController cloudController = controller as CloudTaskDetailController;
                    if (cloudController == null)
                    {
                        controller.Save();
                    }
                    else if (cloudController.CheckData())
                    {
                        // The sync form opens only when CheckData returns true; when it returns
                        // false, this command does nothing more.
                        view.OpenSynTaskForm(cloudController.CreateDownloadTaskController());
                    }
                });
            }
        }

        public ICommand CancelCommand { get { return new DelegateCommand(obj => view.CloseWindow()); } }

        public void Form_Closed(object sender, System.EventArgs e)
        {
            // Detaches this view model from the controller, undoing the BindView call in the
            // constructor.
            controller.UnBindView();
        }
    }
}
