/*
 * Supplies a LiveCharts custom tooltip. The chart sets Data, and the setter raises PropertyChanged
 * so the XAML, which is bound to the control itself, redraws. A mouse-up on a label is forwarded
 * through the public ViewInspectDataEventHandler delegate.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LiveCharts;
using LiveCharts.Wpf;

namespace PelriBex.NaviTiR.Controls
{
    /// <summary>
    /// CustomersTooltip.xaml 的交互逻辑
    /// </summary>
    public partial class CustomersTooltip : UserControl, IChartTooltip, INotifyPropertyChanged
    {
        private TooltipData _data;
        /// <summary>
        /// This is a public delegate field rather than an event; when it is null, mouse-ups on the
        /// label do nothing.
        /// </summary>
        public MouseButtonEventHandler ViewInspectDataEventHandler;
        public CustomersTooltip()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public TooltipData Data
        {
            get { return _data; }
            set
            {
                _data = value;
                OnPropertyChanged("Data");
            }
        }

        public TooltipSelectionMode? SelectionMode { get; set; }

        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void Label_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Passes the current TooltipData as the sender argument, not the control.
            ViewInspectDataEventHandler?.Invoke(Data, e);
        }

    }
}
