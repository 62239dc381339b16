/*
 * The home page control stores the host window in both PWindow and Tag, then binds a
 * Main3ViewModel that is handed this control.
 */
using PelriBex.NaviTiR.ViewModel.Home;
using System.Windows;

namespace PelriBex.NaviTiR.View.Home
{
    /// <summary>
    /// Main3Form.xaml 的交互逻辑：首页（主窗体导航栏“首页”），双击台账打开其统计
    /// </summary>
    public partial class Main3Form : BaseUserControl
    {
        public Main3Form(Window window)
        {
            InitializeComponent();
            this.PWindow = window;
            this.Tag = window;
            this.DataContext = new Main3ViewModel(this);
        }
    }
}
