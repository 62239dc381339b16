/*
 * Cloud sync window shared by task sync and daily sync. Both constructors wrap their controller in
 * a SynCloudViewModel that uses this window as its notice. Init then loads the XAML, hooks the
 * view model's Form_Closing to the window's Closing event and binds it. SynComplate reports
 * completion in an information box.
 */
using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.Task;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using PelriBex.NaviTiR.ViewModel.Inspection;

namespace PelriBex.NaviTiR.View.Inspection
{
    /// <summary>
    /// SynCloudForm.xaml 的交互逻辑：任务、日常巡检连同台账模板与云端同步
    /// </summary>
    public partial class SynCloudForm : BaseCustomWindow, ISynLedgerNotice
    {
        public SynCloudForm(SynTaskBaseController controller)
        {
            Init(new SynCloudViewModel(controller, this));
        }

        public SynCloudForm(SynDailyBaseController controller)
        {
            Init(new SynCloudViewModel(controller, this));
        }

        public void SynComplate(string message)
        {
            ShowInformation(message);
        }

        private void Init(SynCloudViewModel viewModel)
        {
            InitializeComponent();
            this.Closing += viewModel.Form_Closing;
            DataContext = viewModel;
        }
    }
}
