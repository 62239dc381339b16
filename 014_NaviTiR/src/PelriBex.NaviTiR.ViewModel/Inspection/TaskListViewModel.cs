/*
 * Serves as the shared base for the local, ledger and cloud task lists. TaskVO data is wrapped in
 * CheckItemModel rows, and the selection and checked rows are read back as TaskVO. Subclasses
 * supply the load and search commands, while confirmations, login prompts and messages are
 * forwarded to the IInspectionNotice view.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Inspection.Notice;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Inspection
{
    /// <summary>
    /// 任务列表视图模型（本地任务、台账任务、云端任务共用的列表、勾选、筛选与提示）
    /// </summary>
    public abstract class TaskListViewModel : BaseViewModel
    {
        protected IInspectionNotice view;

        private List<CheckItemModel> taskModelList = new List<CheckItemModel>();
        private CheckItemModel selectedTaskModel;
        private string searchText = string.Empty;

        protected TaskListViewModel(IInspectionNotice view)
        {
            this.view = view;
        }

        #region 接口属性
        public List<TaskVO> TaskList
        {
            set
            {
                // Rows are rebuilt on the UI thread, and every set clears previous checks. value
                // must not be null.
                Execute.OnUIThread(() => TaskModelList = value.Select(p => new CheckItemModel(p)).ToList());
            }
        }

        public List<TaskVO> CheckedTaskList
        {
            // Computed from the current rows on every read, in list order. Each row's Item must be
            // a TaskVO for the cast to succeed.
            get { return taskModelList.Where(p => p.IsChecked).Select(p => (TaskVO)p.Item).ToList(); }
        }

        public TaskVO SelectedTaskItem
        {
            // Null when no row is selected.
            get { return selectedTaskModel == null ? null : (TaskVO)selectedTaskModel.Item; }
        }

        public string SearchText
        {
            // Never returns null, so filtering code can use the text directly.
            get { return searchText ?? string.Empty; }
            set
            {
                searchText = value;
                OnPropertyChanged("SearchText");
            }
        }
        #endregion

        #region 绑定属性
        public List<CheckItemModel> TaskModelList
        {
            get { return taskModelList; }
            set
            {
                taskModelList = value;
                OnPropertyChanged("TaskModelList");
            }
        }

        public CheckItemModel SelectedTaskModel
        {
            get { return selectedTaskModel; }
            set
            {
                selectedTaskModel = value;
                OnPropertyChanged("SelectedTaskModel");
            }
        }
        #endregion

        /// <summary>
        /// Each subclass decides what loading and searching do.
        /// </summary>
        public abstract ICommand LoadCommand { get; }

        public abstract ICommand SearchCommand { get; }

        public bool ShowConfirmDialog(string confirmText)
        {
            // Only Yes returns true.
            return view.ShowQuestion(confirmText) == MessageBoxResult.Yes;
        }

        public bool ShowUnLoginNotify()
        {
            // Asks the localized cloud-login question; true means the user agreed to log in.
            return ShowConfirmDialog(LanguageUtil.GetLanguageStr("ResAskLoginCloudService"));
        }

        public bool ShowLoginForm()
        {
            return view.OpenCloudLoginForm();
        }

        public void ShowErrorMessage(string message)
        {
            view.ShowError(message);
        }

        public void ShowNotifyMessage(string message)
        {
            view.ShowInformation(message);
        }
    }
}
