/*
 * Window for a WaitProcessFormViewModel: the constructor binds itself as the view, sets the data
 * context and starts the task, so work begins before the window is shown.
 */
using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.Base;
using System.Windows;
using System.Windows.Controls;

namespace PelriBex.NaviTiR.Controls
{
    /// <summary>
    /// WaitProcessForm.xaml 的交互逻辑
    /// </summary>
    public partial class WaitProcessForm : BaseCustomWindow, IWaitProcess
    {

        public WaitProcessForm(WaitProcessFormViewModel viewModel)
        {
            InitializeComponent();

            viewModel.BindView(this);
            this.DataContext = viewModel;
            viewModel.Execute();
        }
    }
}
