/*
 * Detail diagnosis window. The view model receives this window and its irControl, which exists
 * only after InitializeComponent. The view model's Form_Closed runs when the window closes.
 */
using PelriBex.Navitir.Controller.Task;
using PelriBex.NaviTiR.ViewModel.Inspection;

namespace PelriBex.NaviTiR.View.Inspection
{
    /// <summary>
    /// DataItemDetailDiagnosisForm.xaml 的交互逻辑：检测记录的细节诊断红外图
    /// </summary>
    public partial class DataItemDetailDiagnosisForm : BaseCustomWindow
    {
        public DataItemDetailDiagnosisForm(DataItemDetailDiagnosisController controller)
        {
            InitializeComponent();
            DataItemDetailDiagnosisViewModel viewModel = new DataItemDetailDiagnosisViewModel(controller, this, this.irControl);
            DataContext = viewModel;
            this.Closed += viewModel.Form_Closed;
        }
    }
}
