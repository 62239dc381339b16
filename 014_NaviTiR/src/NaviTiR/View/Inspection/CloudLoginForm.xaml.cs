using PelriBex.NaviTiR.ViewModel.Inspection;

namespace PelriBex.NaviTiR.View.Inspection
{
    /// <summary>
    /// CloudLoginForm.xaml 的交互逻辑：登录云端
    /// </summary>
    public partial class CloudLoginForm : BaseCustomWindow
    {
        public CloudLoginForm()
        {
            InitializeComponent();
            DataContext = new CloudLoginViewModel(this);
        }
    }
}
