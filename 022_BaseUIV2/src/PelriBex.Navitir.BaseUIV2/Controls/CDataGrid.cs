/*
 * A DataGrid with its own default style that lets the base double-click handling run only when the
 * double-click lands inside a row and not on a CheckBox.
 */
using PelriBex.Navitir.BaseUIV2.GridView;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PelriBex.Navitir.BaseUIV2.Controls
{
    /// <summary>
    /// 自定义DataGrid
    /// </summary>
    public class CDataGrid : DataGrid
    {

        static CDataGrid()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CDataGrid), new FrameworkPropertyMetadata(typeof(CDataGrid)));
        }


        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            DataGrid dataGrid = this;
            Point hitpoint = e.GetPosition(dataGrid);

            // Walks up from the hit element. A CheckBox met first marks the event handled and
            // skips the base call, and a DataGridRow met first clears Handled and calls the base.
            // If nothing is hit, or neither is found, the base is never called.
            DependencyObject dependencyObject = dataGrid.InputHitTest(hitpoint) as DependencyObject;
            while (dependencyObject != null)
            {
                if (dependencyObject is CheckBox) { e.Handled = true; ; return; }
                if (dependencyObject is DataGridRow) { e.Handled = false; base.OnMouseDoubleClick(e); return; }
                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
                e.Handled = true;

            }
        }
    }
}
