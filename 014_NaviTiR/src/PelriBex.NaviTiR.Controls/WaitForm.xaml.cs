/*
 * Shows a waiting window while a delegate supplied by the caller runs on a separate thread, then
 * hides or closes the window on the UI thread. The constructor only prepares the thread and
 * Window_Loaded starts it, so the work begins once the window has loaded. When SuspendEnable is
 * set, the close image asks the user to confirm cancelling; confirming sets IsSuspend, so the
 * finishing step leaves the already-closed window alone.
 */
using System;
using System.Windows;
using MessageBoxResult = PelriBex.NaviTiR.Base.MessageBoxResult;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.Controls
{
    /// <summary>
    /// WaitForm.xaml 的交互逻辑
    /// </summary>
    public partial class WaitForm : BaseCustomWindow
    {
        private AsynFunction worker = null;
        Thread jobThread = null;

        public delegate void AsynFunction();
        /// <summary>
        /// When true the finished window is hidden and kept in FormsVar.WaitForm instead of being
        /// closed.
        /// </summary>
        bool isHide = false;//执行完成后是否关闭

        /// <summary>
        /// 请注意，自定义方法中不能销毁窗口
        /// </summary>
        public WaitForm(AsynFunction fun,bool isHide=false)
        {
            InitializeComponent();
            worker = fun;
            this.isHide = isHide;
            // The worker field is read when the thread runs, and JobComplete runs only if the
            // worker returns without throwing.
            jobThread = new Thread(() =>
            {
                worker();//调用方法执行
                JobComplete();
            });
        }
        public bool IsSuspend { get; private set; }
        public bool SuspendEnable { get; set; }
        public String SuspendMessage { get; set; }

        public string Message
        {
            get { return lblMessage.Content.ToString(); }
            set { lblMessage.Content = value; }
        }

        /// <summary>
        /// 任务结束
        /// </summary>
        void JobComplete()
        {
            // After a suspend, Image_MouseUp has already closed the window, so nothing more is
            // done.
            if (IsSuspend)
            {
                return;
            }
            // Invoke blocks the worker thread until the UI thread has hidden or closed the window.
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() => { 
                if (isHide)
                {
                    FormsVar.WaitForm = this; //在主窗口外点确定跳转页面，导航页面(BigScreen.xaml)会遮住弹出等待窗口
                    this.Hide();
                }
                else
                {
                    this.Close();
                }
            }));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            imgClose.Visibility = SuspendEnable ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            if (jobThread != null)
            {
                jobThread.Start();
            }
        }

        private void Image_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (SuspendEnable)
            {
                if (IsSuspend)
                {
                    return;
                }
                if (MessageBoxExt.ShowMessage(SuspendMessage, "提示", MessageBoxButtonType.OKCancel, MessageBoxIconType.Question) == MessageBoxResult.OK)
                {
                    IsSuspend = true;
                    // Clearing worker does not stop a call already running; IsSuspend is what
                    // keeps JobComplete from acting.
                    worker = null;
                }
                else
                {
                    return;
                }
            }
            // With SuspendEnable false the window closes without asking.
            this.Close();
        }
    }
}
