/*
 * Code-behind for the daily inspection ledger list control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace PelriBex.NaviTiR.View.Inspection
{
    /// <summary>
    /// UCDailyList.xaml 的交互逻辑：日常巡检台账列表（可勾选，双击查看台账巡检）
    /// </summary>
    public partial class UCDailyList : UserControl
    {
        public UCDailyList()
        {
            InitializeComponent();
        }
    }
}
