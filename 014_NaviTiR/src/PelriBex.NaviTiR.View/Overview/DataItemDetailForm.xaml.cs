/*
 * Detail window for one data item, built around a DataItemDetailController. The constructor gives
 * a DataItemDetailViewModel the controller, this window as notice target and the irControl
 * element, and routes the window's Closing event to that view model. The window answers view model
 * requests with a Yes/No/Cancel question or a modal template editor. The diagnosis button opens a
 * modal window built from a controller the detail controller creates.
 */
using System.Windows;
using System.Windows.Controls;

using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.ViewModel.Overview;
using PelriBex.NaviTiR.ViewModel.Overview.Notice;
using PelriBex.NaviTiR.Base;
using PelriBex.LanguageUtils;
using PelriBex.NaviTiR.Controls.IR;


namespace PelriBex.NaviTiR.View.Overview
{
    /// <summary>
    /// DataItemDetailForm.xaml 的交互逻辑
    /// </summary>
    public partial class DataItemDetailForm : BaseCustomWindow,IDataItemDetailNotice
    {
        /// <summary>
        /// Kept so the diagnosis button can ask it for a new controller.
        /// </summary>
        private DataItemDetailController controller;

        public DataItemDetailForm(DataItemDetailController controller)
        {
            this.controller = controller;
            this.InitializeComponent();
            this.EnableAutoResize = true;
            // irControl exists only after InitializeComponent, so the view model has to be created
            // after that call.
            DataItemDetailViewModel viewModel = new DataItemDetailViewModel(this,controller,this.irControl);
            this.DataContext = viewModel;
            this.Closing += viewModel.DataItemDetailForm_Closing;
        }

        /// <summary>
        /// Yes and No map directly; any other message box result gives EnumAsk.Cancel.
        /// </summary>
        public EnumAsk AskOKCancel(string message)
        {
            PelriBex.NaviTiR.Base.MessageBoxResult msgresult = MessageBoxExt.ShowMessage(message, LanguageUtil.GetLanguageStr("ResReminder"), MessageBoxButtonType.YesNoCancel, MessageBoxIconType.Question);
            if (msgresult == PelriBex.NaviTiR.Base.MessageBoxResult.Yes)
            {
                return EnumAsk.Yes;
            }
            else if (msgresult == PelriBex.NaviTiR.Base.MessageBoxResult.No)
            {
                return EnumAsk.No;
            }
            return EnumAsk.Cancel;
        }

        /// <summary>
        /// 打开细节诊断窗口
        /// </summary>
        private void BtnDiagnosis_Click(object sender, RoutedEventArgs e)
        {
            new Inspection.DataItemDetailDiagnosisForm(controller.CreateController()) { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Opens the template editor modally over this window and returns its dialog result as a
        /// bool.
        /// </summary>
        public bool ShowEditTemplateForm(PointTemplateController controller)
        {
            Window dl = new View.Ledger.DeviceTemplateForm(controller);
            dl.Owner = this;
            return (bool)dl.ShowDialog();
        }

    }
}
