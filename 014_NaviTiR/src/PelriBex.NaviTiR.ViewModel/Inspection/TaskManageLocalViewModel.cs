/*
 * Serves a local task list view in two modes. The one-argument constructor binds and registers a
 * TaskManageLocalController for all local tasks, and the other binds a TaskMainController passed
 * in by the caller. Both constructors end in Init, which stores the bound controller's methods as
 * delegates, so the commands call whichever controller was bound without knowing its type. Only
 * the first mode keeps the controller in manageController, so Relase has an effect only there. The
 * detail and report commands check the selection before they ask a delegate for a controller and
 * hand it to the view.
 */
using PelriBex.Navitir.Controller.Report;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Inspection.Notice;
using System;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Inspection
{
    /// <summary>
    /// 本地任务视图模型：全部本地任务（TaskManageLocalController），或一个台账下的任务（TaskMainController）
    /// </summary>
    public class TaskManageLocalViewModel : TaskListViewModel, ITaskManageLocalViewModel, ITaskMainViewModel
    {
        /// <summary>
        /// Set only by the all-local-tasks constructor and left null by the TaskMainController
        /// constructor, which is why Relase uses a null-conditional call.
        /// </summary>
        private TaskManageLocalController manageController;
        /// <summary>
        /// These delegates are filled once by Init, which both constructors call, and the commands
        /// invoke them.
        /// </summary>
        private Action load;
        private Action search;
        private Action upload;
        private Action delete;
        private Func<LocalTaskDetailController> createTaskDetailController;
        private Func<ReportManagerBaseController> createReportManagerController;

        public TaskManageLocalViewModel(IInspectionNotice view) : base(view)
        {
            TaskManageLocalController controller = TaskManageLocalController.BindView(this);
            controller.Register();
            this.manageController = controller;
            // This mode maps uploads to controller.Upload2, while the TaskMainController mode uses
            // Upload.
            Init(controller.LoadData, controller.Search, controller.Upload2, controller.Delete, controller.CreateTaskDetailController, controller.CreateReportManagerController);
        }

        public TaskManageLocalViewModel(TaskMainController controller, IInspectionNotice view) : base(view)
        {
            // The given controller is neither registered nor stored here, so Relase does not reach
            // it.
            controller.BindView(this);
            Init(controller.LoadData, controller.Search, controller.Upload, controller.Delete, controller.CreateTaskDetailController, controller.CreateReportManagerController);
        }

        public void ShowTaskUploadForm(TaskUploadController controller)
        {
            view.OpenTaskUploadForm(controller);
        }

        public void ShowSynTaskForm(SynTaskBaseController controller)
        {
            view.OpenSynTaskForm(controller);
        }

        public void Relase()
        {
            manageController?.Relase();
        }

        public override ICommand LoadCommand { get { return new DelegateCommand(obj => load()); } }

        public override ICommand SearchCommand { get { return new DelegateCommand(obj => search()); } }

        public ICommand UploadCommand { get { return new DelegateCommand(obj => upload()); } }

        public ICommand DeleteCommand { get { return new DelegateCommand(obj => delete()); } }

        public ICommand DetailCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    if (SelectedTaskItem != null)
                    {
                        view.OpenTaskDetailForm(createTaskDetailController());
                    }
                });
            }
        }

        public ICommand ReportCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The report form opens only when at least one task is checked; an empty
                    // CheckedTaskList does nothing.
                    if (CheckedTaskList.Count > 0)
                    {
                        view.OpenReportManagerForm(createReportManagerController());
                    }
                });
            }
        }

        /// <summary>
        /// Stores the operations of whichever controller was bound, so the commands stay the same
        /// for both modes.
        /// </summary>
        private void Init(Action load, Action search, Action upload, Action delete, Func<LocalTaskDetailController> createTaskDetailController, Func<ReportManagerBaseController> createReportManagerController)
        {
            this.load = load;
            this.search = search;
            this.upload = upload;
            this.delete = delete;
            this.createTaskDetailController = createTaskDetailController;
            this.createReportManagerController = createReportManagerController;
        }
    }
}
