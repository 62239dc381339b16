/*
 * Port settings window for the API service and website; its view model is given only this window.
 */
using PelriBex.NaviTiR.ViewModel.Setting;

namespace PelriBex.NaviTiR.View.Setting
{
    /// <summary>
    /// APIServicePortForm.xaml 的交互逻辑：API服务和网站的端口
    /// </summary>
    public partial class APIServicePortForm : BaseCustomWindow
    {
        public APIServicePortForm()
        {
            InitializeComponent();
            this.DataContext = new APIServicePortViewModel(this);
        }
    }
}
