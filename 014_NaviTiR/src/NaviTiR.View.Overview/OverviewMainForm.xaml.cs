/*
 * Hosts the overview screen. The constructor builds OverviewMainViewModel with this control as its
 * notice target and binds it as DataContext. Combo-tree selections are relayed into the view
 * model's SelectedItemChangedCommand, and the view model calls back through OpenInspectDataForm
 * and SelectGrid.
 */
using PelriBex.NaviTiR;
using PelriBex.NaviTiR.Overview;
using PelriBex.NaviTiR.ViewModel.Overview;
using PelriBex.NaviTiR.ViewModel.Overview.Notice;
using PelriBex.Navitir.BaseUIV2.Controls;
using System.Windows.Controls;
using PelriBex.Navitir.BaseUIV2.GridView;

namespace NaviTiR.View.Overview
{
    /// <summary>
    /// OverviewMainForm.xaml 的交互逻辑
    /// </summary>
    public partial class OverviewMainForm : BaseUserControl, IOverviewMainNotice
    {
        OverviewMainViewModel viewModel;
        public OverviewMainForm(System.Windows.Window window)
        {
            InitializeComponent();
            viewModel = new OverviewMainViewModel(this);
            this.DataContext = viewModel;
            this.PWindow = window;
            // Tag keeps the owner window; OpenInspectDataForm reads it back to parent the modal
            // inspect dialog.
            this.Tag = window;

            GridViewInitial initial = new GridViewInitial(dataGridView);
            comboBoxTree.OnSelectedItemEvent += new System.EventHandler(ComboBoxTree_OnSelectedItemEvent);
        }

        private void ComboBoxTree_OnSelectedItemEvent(object sender, System.EventArgs e)
        {
            // The event args must be a TreeSelectParm, or this cast throws.
            TreeItemModel model = ((TreeSelectParm)e).TreeItemModel;
          viewModel.SelectedItemChangedCommand.Execute(model);
        }

        public void OpenInspectDataForm(LocalInspectTargetController controller)
        {
            System.Windows.Window window = new InspectDataForm(controller);
            window.Owner = this.Tag as System.Windows.Window;
            window.ShowDialog();
        }


        public void SelectGrid()
        {
            // Selects the first row only when the grid has items, so an empty page leaves the
            // selection alone.
            if(dataGridView.Items.Count > 0)
            {
                dataGridView.SelectedItem = dataGridView.Items[0];
            }
        }
    }
}
