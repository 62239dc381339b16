/*
 * Shows cloud task management in a view. The constructor binds a TaskManageCloudController to this
 * view model and registers it, and most commands simply forward to that controller.
 * ShowDownloadForm and ShowSynTaskForm pass the controllers they receive to the IInspectionNotice
 * view, which opens the matching forms. The login and detail commands check first: a refresh
 * follows only a successful login, and the detail form opens only when a task is selected.
 */
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Inspection.Notice;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Inspection
{
    /// <summary>
    /// 云端任务管理视图模型
    /// </summary>
    public class TaskManageCloudViewModel : TaskListViewModel, ITaskManageCloudViewModel
    {
        private TaskManageCloudController controller;
        private bool loginState;

        public TaskManageCloudViewModel(IInspectionNotice view) : base(view)
        {
            // Binding comes before Register, and both run in the constructor, so the commands
            // below have a controller to call.
            this.controller = TaskManageCloudController.BindView(this);
            this.controller.Register();
        }

        public bool LoginState
        {
            get { return loginState; }
            set
            {
                loginState = value;
                // The string must match the property name exactly, or bindings on LoginState are
                // not updated.
                OnPropertyChanged("LoginState");
            }
        }

        public void ShowDownloadForm(TaskDownloadController taskDownloadController)
        {
            view.OpenTaskDownloadForm(taskDownloadController);
        }

        public void ShowSynTaskForm(SynTaskBaseController controller)
        {
            view.OpenSynTaskForm(controller);
        }

        public void Relase()
        {
            controller.Relase();
        }

        /// <summary>
        /// Each read of the getter builds a new DelegateCommand, and no command state is kept
        /// between reads.
        /// </summary>
        public override ICommand LoadCommand { get { return new DelegateCommand(obj => controller.LoadData()); } }

        public override ICommand SearchCommand { get { return new DelegateCommand(obj => controller.Search()); } }

        public ICommand LoginCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The list is refreshed only when ShowLoginForm returns true; otherwise
                    // nothing is refreshed.
                    if (ShowLoginForm())
                    {
                        controller.Refresh();
                    }
                });
            }
        }

        public ICommand RefreshCommand { get { return new DelegateCommand(obj => controller.Refresh()); } }

        public ICommand DownloadCommand { get { return new DelegateCommand(obj => controller.Download()); } }

        public ICommand DeleteCommand { get { return new DelegateCommand(obj => controller.Delete()); } }

        public ICommand DetailCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // With no selected task, no detail controller is created and no form opens.
                    if (SelectedTaskItem != null)
                    {
                        view.OpenTaskDetailForm(controller.CreateCloudTaskDetailController());
                    }
                });
            }
        }
    }
}
