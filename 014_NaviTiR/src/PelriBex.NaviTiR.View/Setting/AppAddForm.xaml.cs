/*
 * Window for adding an API service app; its view model is given only this window.
 */
using PelriBex.NaviTiR.ViewModel.Setting;

namespace PelriBex.NaviTiR.View.Setting
{
    /// <summary>
    /// AppAddForm.xaml 的交互逻辑：添加API服务的应用程序
    /// </summary>
    public partial class AppAddForm : BaseCustomWindow
    {
        public AppAddForm()
        {
            InitializeComponent();
            this.DataContext = new AppAddViewModel(this);
        }
    }
}
