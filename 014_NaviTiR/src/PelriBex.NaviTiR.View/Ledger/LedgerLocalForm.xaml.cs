/*
 * Local ledger management page. It stores the host window in PWindow and Tag, binds a
 * LedgerLocalViewModel that is given this control, and runs its UnloadCommand with a null
 * parameter when the control unloads.
 */
using PelriBex.NaviTiR.ViewModel.Ledger;
using System.Windows;

namespace PelriBex.NaviTiR.View.Ledger
{
    /// <summary>
    /// LedgerLocalForm.xaml 的交互逻辑：本地台账管理（主窗体导航栏“台账管理”）
    /// </summary>
    public partial class LedgerLocalForm : BaseUserControl
    {
        public LedgerLocalForm(Window window)
        {
            InitializeComponent();
            this.PWindow = window;
            this.Tag = window;
            var viewModel = new LedgerLocalViewModel(this);
            this.DataContext = viewModel;
            this.Unloaded += (sender, e) => viewModel.UnloadCommand.Execute(null);
        }
    }
}
