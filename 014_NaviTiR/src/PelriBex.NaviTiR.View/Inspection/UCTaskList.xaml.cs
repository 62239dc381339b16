/*
 * Code-behind for the task list control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace PelriBex.NaviTiR.View.Inspection
{
    /// <summary>
    /// UCTaskList.xaml 的交互逻辑：任务列表（可勾选，双击查看任务详细）
    /// </summary>
    public partial class UCTaskList : UserControl
    {
        public UCTaskList()
        {
            InitializeComponent();
        }
    }
}
