/*
 * Update dialog window that creates an OTAViewModel with itself as notice target and binds it as
 * the data context.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.ViewModel.Setting;
using PelriBex.NaviTiR.ViewModel.Setting.Notice;

namespace PelriBex.NaviTiR.View.Setting
{
    /// <summary>
    /// OTAForm.xaml 的交互逻辑
    /// </summary>
    public partial class OTAForm : BaseCustomWindow, IOTANotice
    {
        public OTAForm()
        {
            this.InitializeComponent();
            this.DataContext = new OTAViewModel(this);
        }
    }
}
