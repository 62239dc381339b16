/*
 * Adds behaviour to an existing DataGrid from outside. The constructor subscribes two handlers:
 * one keeps the first row selected, and the other stops double-clicks on check boxes from reaching
 * later handlers.
 */
using PelriBex.Navitir.BaseUIV2.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PelriBex.Navitir.BaseUIV2.GridView
{
    public class GridViewInitial
    {

        private DataGrid dataGrid;

        public GridViewInitial(DataGrid dataGrid)
        {
            this.dataGrid = dataGrid;
            this.dataGrid.LoadingRow += DataGrid_LoadingRow;
            this.dataGrid.MouseDoubleClick += DataGrid_MouseDoubleClick;
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Runs on every row load, so whenever nothing is selected and the grid has items, row
            // 0 is selected again, even after the selection was cleared.
            if (dataGrid.SelectedIndex < 0 && dataGrid.Items.Count > 0)
            {
                dataGrid.SelectedIndex = 0;
            }
        }

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

            Point hitpoint = e.GetPosition(dataGrid);

            DependencyObject dependencyObject = dataGrid.InputHitTest(hitpoint) as DependencyObject;
            // Unlike CDataGrid, this walk also stops at CCheckBox, and it only sets Handled; no
            // base call is involved. Handled stays true when the walk reaches the root without
            // finding a row or check box, so later handlers that are not registered for handled
            // events are skipped.
            while (dependencyObject != null)
            {
                if (dependencyObject is CheckBox || dependencyObject is CCheckBox)
                { 
                    e.Handled = true; 
                    return; 
                }
                if (dependencyObject is DataGridRow) { e.Handled = false;  return; }
                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
                e.Handled = true;

            }
        }


    }
}
