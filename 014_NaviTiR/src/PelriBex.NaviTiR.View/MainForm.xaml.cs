/*
 * Main application window that shows one page at a time in the grid gdControl, changing it as the
 * navigation bar selection changes. Closing from the window or from the tray Exit item both run
 * MainForm_Closing, which shows ClosingForm modally and may send the window to the system tray.
 * The tray icon text and its Show/Exit items are retitled on each ChangeLanguageEvent. resize
 * keeps the current page as wide as the space beside the navigation bar.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using PelriBex.EventBus;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Event;
using PelriBex.NaviTiR.ViewModel;
using MenuItem = System.Windows.Forms.MenuItem;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.NaviTiR.Utils;

namespace PelriBex.NaviTiR.View
{
    /// <summary>
    /// MainForm.xaml 的交互逻辑
    /// </summary>
    public partial class MainForm : BaseCustomWindow
    {
        private MainViewModel viewModel = null;

        //托盘管理
        private NotifyIcon notifyIcon;
        /// <summary>
        /// Kept as fields so the language handler can retitle them.
        /// </summary>
        private MenuItem show, exit;


        public MainForm()
        {
            InitializeComponent();
            this.EnableAutoResize = true;

            viewModel = new MainViewModel();
            this.DataContext = viewModel;


            //注册语言修改
            PelriBex.EventBus.EventBus.Current.Subscribe<ChangeLanguageEvent>(ChangeLanguageEventEventHandler);

            this.notifyIcon = new NotifyIcon();
            this.notifyIcon.Text = Utils.AppLanguageUtil.GetLanguageStr("ResAPPName");

            // The tray icon reuses the executable's associated icon and stays hidden until the
            // window is sent to the tray.
            this.notifyIcon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
            this.notifyIcon.Visible = false;

            this.show = new System.Windows.Forms.MenuItem(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResShowMainForm"));
            this.show.Click += Show;
            this.exit = new System.Windows.Forms.MenuItem(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResExit"));
            // Close calls Window.Close, which raises Closing, so the tray Exit item also goes
            // through the closing dialog.
            this.exit.Click += Close;

            System.Windows.Forms.MenuItem[] childen = new System.Windows.Forms.MenuItem[] { this.show, this.exit };
            this.notifyIcon.ContextMenu = new System.Windows.Forms.ContextMenu(childen);
            this.notifyIcon.MouseDoubleClick += NotifyIcon_MouseDoubleClick;
            this.Closing += MainForm_Closing;
        }

        private void ChangeLanguageEventEventHandler(ChangeLanguageEvent e)
        {
            this.notifyIcon.Text = Utils.AppLanguageUtil.GetLanguageStr("ResAPPName");
            show.Text = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResShowMainForm");
            exit.Text = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResExit");
        }

        private void NotifyIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Show(sender, e);
        }

        /// <summary>
        /// Restores from the tray: hides the icon again, brings back the taskbar entry,
        /// un-minimises the window and activates it.
        /// </summary>
        private void Show(object sender, EventArgs e)
        {
            this.notifyIcon.Visible = false;
            this.ShowInTaskbar = true;
            this.WindowState = WindowState.Normal;
            this.Activate();
        }

        private void Close(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// A true dialog result minimises the window to the tray, then cancels the close only when
        /// IsCancleClose is true. A false or null result cancels the close and leaves the window as
        /// it was.
        /// </summary>
        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            ClosingViewModel closingViewModel = new ClosingViewModel();
            var dl = new ClosingForm(closingViewModel);
            dl.Owner = this;
            var b = dl.ShowDialog();
            if (b == true)
            {
                this.WindowState = WindowState.Minimized;
                this.ShowInTaskbar = false;
                this.notifyIcon.Visible = true;
                e.Cancel = closingViewModel.IsCancleClose;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The navigation handler is attached once here, and page 0 is shown first.
            this.ucNavigatBar.SelectEventHandler += ucNavigatBar_SelectEventHandler;
            LoadForm(0);
        }
        

        private void ucNavigatBar_SelectEventHandler(int index)
        {
            LoadForm(index);
        }

        /// <summary>
        /// 窗口活动尺寸发生变化时发生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            resize();
        }

        /// <summary>
        /// 导航栏尺寸发生变化时发生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucNavigatBar_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            resize();
        }

        /// <summary>
        /// 窗体尺寸发生变化，子窗体自适应大小
        /// </summary>
        private void resize()
        {
            // Example: a 1200 wide window with a 200 wide navigation bar gives 1000, or 986 when
            // the window is maximised.
            var width = this.ActualWidth - ucNavigatBar.ActualWidth;
            if (this.WindowState == WindowState.Maximized)
            {
                width = width - 14;
            }
            // form stays null until the first LoadForm, and size events can arrive before that.
            // The page height follows the dp element plus 4.
            if (this.form != null && this.gdControl != null)
            {
                this.form.Width = width;
                this.gdControl.Width = this.form.Width;
                this.form.Height = this.dp.ActualHeight + 4;
            }
        }

        #region 全局模块嵌入
        /// <summary>
        /// The page currently shown, replaced by each LoadForm.
        /// </summary>
        private System.Windows.Controls.UserControl form = null;

        /// <summary>
        /// Each call first runs DeviceOpenFormManager.ClearOpenForm. It then builds a fresh page,
        /// even when the same index is picked again, and passes this window to the page's
        /// constructor. Indexes 0 to 7 select a page; any other index keeps the previous page
        /// object, which is removed and added back.
        /// </summary>
        private void LoadForm(int index = 0)
        {
            DeviceOpenFormManager.ClearOpenForm();

            if (index == 0)
            {
                this.form = new global::NaviTiR.View.Overview.OverviewMainForm(this);
            }
            else if (index == 1)
            {
                this.form = new Ledger.DeviceMainForm(this);
            }
            else if (index == 2)
            {
                this.form = new Device.DeviceManagerForm(this);
            }
            else if (index == 3)
            {
                this.form = new Setting.SettingForm(this);
            }
            else if (index == 4)
            {
                this.form = new Home.Main3Form(this);
            }
            else if (index == 5)
            {
                this.form = new Ledger.LedgerLocalForm(this);
            }
            else if (index == 6)
            {
                this.form = new Inspection.TaskManageForm(this);
            }
            else if (index == 7)
            {
                this.form = new Inspection.DailyManageForm(this);
            }

            // The grid holds only the current page. It is cleared before the add, and resize runs
            // right after so the new page gets the current width.
            this.gdControl.Children.Clear();
            this.gdControl.Children.Add(this.form);

            resize();
        }
        #endregion
    }
}
