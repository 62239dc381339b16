/*
 * Dialog window for entering an IP address: it binds itself to an AddIPViewModel and filters typed
 * text so only digits and dots reach its text box.
 */
using PelriBex.Navitir.BaseUIV2;
using PelriBex.NaviTiR.ViewModel.Device;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace PelriBex.NaviTiR.View.Device {
    /// <summary>
    /// AddIPForm.xaml 的交互逻辑
    /// </summary>
    public partial class AddIPForm : BaseCustomWindow {
        public AddIPForm() {
            InitializeComponent();           
            this.DataContext = new AddIPViewModel(this);
        }
        
        private void CTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            // Any character other than a digit or a dot marks the input handled, which drops it,
            // so "192." passes and "1a" is blocked.
            Regex re = new Regex("[^0-9.]+");
            e.Handled = re.IsMatch(e.Text);
        }
    }
}
