/*
 * Runs an action supplied by the caller on a thread-pool task, shows the progress it reports, and
 * closes the bound view on success, cancellation or error. BindView must be called before Execute,
 * since the completion and cancel paths call the view. Execute subscribes to the task's progress,
 * creates the cancellation source, hands its token to the TaskProcess and starts the task;
 * CloseCommand cancels that source after the user confirms.
 */
using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.Base;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace PelriBex.NaviTiR.Controls
{
    public class WaitProcessFormViewModel : BaseViewModel
    {
        private IWaitProcess view;
        private Action<TaskProcess> action;
        private IProgress<ProgressInfo> progress;
        private CancellationTokenSource cts;
        private CancellationToken ct;

        /// <summary>
        /// Set only after a successful run; once true, CloseCommand ignores clicks.
        /// </summary>
        private bool isExecComplated = false;

        private TaskProcess taskProcess;

        private string title;
        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged("Title"); }
        }

        private string taskComplateInfo;
        public string TaskComplateInfo
        {
            get { return taskComplateInfo; }
            set { taskComplateInfo = value; OnPropertyChanged("TaskComplateInfo"); }
        }

        private string taskComplatePercentageInfo;
        public string TaskComplatePercentageInfo
        {
            get { return taskComplatePercentageInfo; }
            set { taskComplatePercentageInfo = value; OnPropertyChanged("TaskComplatePercentageInfo"); }
        }

        private int complatePercentage;
        public int ComplatePercentage
        {
            get { return complatePercentage; }
            set { complatePercentage = value; OnPropertyChanged("ComplatePercentage"); }
        }

        public WaitProcessFormViewModel(Action<TaskProcess> action, TaskProcess taskProcess, string title)
        {
            this.Title = title;
            this.action = action;
            this.taskProcess = taskProcess;
            this.progress = taskProcess.Progress;
        }


        public ICommand CloseCommand
        {
            get
            {
                // A new command is created each time the property is read.
                return new DelegateCommand((obj) =>
                {
                    if (isExecComplated)
                    {
                        //任务已经执行完成
                        return;
                    }
                    if (view.ShowQuestion("确定要取消当前操作吗？", MessageBoxButtonType.YesNo) == MessageBoxResult.Yes)
                    {
                        // Cancelling only requests a stop; the action must check
                        // taskProcess.CancellationToken for it to take effect.
                        cts.Cancel();
                    }
                });
            }
        }

        public void BindView(IWaitProcess view)
        {
            this.view = view;
        }

        /// <summary>
        /// taskProcess.Progress must be a Progress&lt;ProgressInfo&gt;, as the as-cast yields null
        /// for any other type and the subscription then throws. Progress&lt;T&gt; raises
        /// ProgressChanged through the context captured when it was created, so updates reach the
        /// bindings on that thread.
        /// </summary>
        public void Execute()
        {
            (this.progress as Progress<ProgressInfo>).ProgressChanged += Progress_ProgressChanged;
            cts = new CancellationTokenSource();
            ct = cts.Token;
            // The token is handed over before the task starts, so the action sees it from its
            // first line.
            this.taskProcess.CancellationToken = ct;
            ExecuteAction();
        }

        private async void ExecuteAction()
        {
            //开启异步任务，把action交给异步线程执行
            Task tt = Task.Run(() =>
            {
                // Exceptions from the action, including OperationCanceledException, are stored in
                // the task and rethrown by the await below.
                this.action(this.taskProcess);
            });

            
            try
            {
                //为了方便操作，这里await一个task
                await tt;
                // A task whose await returned normally has no Exception, so this branch is the
                // success path.
                if (tt.Exception == null)
                {
                    isExecComplated = true;
                    //执行效果
                    view.CloseWindow();
                }
            }
            catch (Exception ex)
            {
                OperationCanceledException operationCanceledException = ex as OperationCanceledException;
                if (operationCanceledException != null)
                {
                    // Only a cancellation whose own token was cancelled closes silently; an
                    // OperationCanceledException whose token was not cancelled is reported as an
                    // error.
                    if (operationCanceledException.CancellationToken.IsCancellationRequested)
                    {
                        //取消
                        view.CloseWindow();
                    }
                    else
                    {
                        //异常
                        view.ShowError("发生异常：" + ex.ToString());
                        view.CloseWindow();
                    }
                }
                else
                {
                    //异常
                    view.ShowError("发生异常：" + ex.ToString());
                    view.CloseWindow();
                }
            }
        }

        private void Progress_ProgressChanged(object sender, ProgressInfo e)
        {
            // e.g. Value 3, TotalValue 10 and Percentage 30 give "任务完成 3/10" and "进度 30%".
            this.TaskComplateInfo = string.Format("任务完成 {0}/{1}", e.Value, e.TotalValue);
            this.TaskComplatePercentageInfo = string.Format("进度 {0}%", e.Percentage);
            this.ComplatePercentage = e.Percentage;
        }
    }
}
