/*
 * Window for adding an IP segment setting; it builds an IPSegmentSettingAddViewModel from the
 * controller and filters typed text to digits.
 */
using PelriBex.Navitir.BaseUIV2;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.NaviTiR.ViewModel.Device;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace PelriBex.NaviTiR.View.Device
{
    /// <summary>
    /// SettingIPAddForm.xaml 的交互逻辑
    /// </summary>
    public partial class SettingIPAddForm 
        : BaseCustomWindow
    {
        IPSegmentSettingAddViewModel model;

        public SettingIPAddForm(IPSegmentSettingBaseController controller)
        {
            InitializeComponent();
            model = new IPSegmentSettingAddViewModel(this, controller);
            this.DataContext = model;
        }
        
        private void CTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Unlike the IP address form, this also rejects dots: any non-digit marks the input
            // handled, so "12" passes and "1." is blocked.
            Regex re = new Regex("[^0-9]+");
            e.Handled = re.IsMatch(e.Text);
        }
    }
}
