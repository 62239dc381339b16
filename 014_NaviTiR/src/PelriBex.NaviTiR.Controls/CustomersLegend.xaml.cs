/*
 * Backs a legend control that binds its own XAML to a list of LiveCharts series view models,
 * because the constructor makes the control its own DataContext.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LiveCharts.Wpf;

namespace PelriBex.NaviTiR.Controls
{
    /// <summary>
    /// CustomersLegend.xaml 的交互逻辑
    /// </summary>
    public partial class CustomersLegend : UserControl
    {
        public CustomersLegend()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        /// <summary>
        /// Series defaults to null, binds two-way unless a binding says otherwise, and a new value
        /// forces a re-render.
        /// </summary>
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register("Series", typeof(List<SeriesViewModel>), typeof(CustomersLegend), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public List<SeriesViewModel> Series
        {
            get { return (List<SeriesViewModel>)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }
    }
}
