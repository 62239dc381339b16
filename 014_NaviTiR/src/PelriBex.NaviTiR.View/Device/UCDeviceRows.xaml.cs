/*
 * Code-behind for the device rows user control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace PelriBex.NaviTiR.View.Device
{
    /// <summary>
    /// UCDeviceRows.xaml 的交互逻辑：设备台账、任务、日常巡检列表（搜索、按钮、勾选行）
    /// </summary>
    public partial class UCDeviceRows : UserControl
    {
        public UCDeviceRows()
        {
            InitializeComponent();
        }
    }
}
