/*
 * Code-behind for a dialog that takes a ClosingViewModel from its caller and binds that view model
 * to this window.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;

using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.ViewModel;
using PelriBex.Navitir.Controller;

namespace PelriBex.NaviTiR.View
{
    /// <summary>
    /// ClosingForm.xaml 的交互逻辑
    /// </summary>
    public partial class ClosingForm : BaseCustomWindow, IClosingNotice
    {
        public ClosingForm(ClosingViewModel viewModel)
        {
            this.InitializeComponent();
            // BindView runs before DataContext is set, so the view model already holds this window
            // when bindings first read it.
            viewModel.BindView(this);
            this.DataContext = viewModel;
        }
    }
}
