// Stand-in for the LiveCharts.Wpf package (namespace LiveCharts.Wpf): only the members that 014 uses. Not the real
// library: the chart draws each visible line series as a plain polyline and shows no tooltip of its own.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LiveCharts.Wpf
{
    /// <summary>A series: its values and how they are drawn.</summary>
    public class Series : Control, ISeriesView
    {
        public string Title { get; set; }

        /// <summary>
        /// Plain property, not a dependency property as in LiveCharts: it cannot be bound, and
        /// changing it does not redraw the chart; only setting the chart's Series does.
        /// </summary>
        public IChartValues Values { get; set; }

        /// <summary>
        /// Stored but never drawn: this stub shows no data labels, unlike LiveCharts.
        /// </summary>
        public bool DataLabels { get; set; }

        public Func<ChartPoint, string> LabelPoint { get; set; }

        /// <summary>
        /// Ignored when drawing: no area is filled under the line, unlike a LiveCharts LineSeries.
        /// </summary>
        public Brush Fill { get; set; }

        public Brush Stroke { get; set; }
    }

    /// <summary>A series drawn as a line.</summary>
    public class LineSeries : Series
    {
        /// <summary>
        /// Ignored: segments are always straight, where LiveCharts curves them.
        /// </summary>
        public double LineSmoothness { get; set; }
    }

    /// <summary>Step between the lines of an axis.</summary>
    public class Separator : FrameworkElement
    {
        public static readonly DependencyProperty StepProperty = DependencyProperty.Register("Step", typeof(double), typeof(Separator), new PropertyMetadata(double.NaN));

        public double Step
        {
            get { return (double)GetValue(StepProperty); }
            set { SetValue(StepProperty, value); }
        }
    }

    /// <summary>An axis: range, labels and separator.</summary>
    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty LabelsProperty = DependencyProperty.Register("Labels", typeof(IList<string>), typeof(Axis));
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(double), typeof(Axis), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double), typeof(Axis), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty SeparatorProperty = DependencyProperty.Register("Separator", typeof(Separator), typeof(Axis));

        /// <summary>
        /// Labels, the Separator and the axis itself are never drawn in this stub; only the ranges
        /// read in OnRender take effect.
        /// </summary>
        public IList<string> Labels
        {
            get { return (IList<string>)GetValue(LabelsProperty); }
            set { SetValue(LabelsProperty, value); }
        }

        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public Separator Separator
        {
            get { return (Separator)GetValue(SeparatorProperty); }
            set { SetValue(SeparatorProperty, value); }
        }
    }

    /// <summary>The axes of one direction.</summary>
    public class AxesCollection : ObservableCollection<Axis>
    {
    }

    /// <summary>A series as a tooltip shows it.</summary>
    public class SeriesViewModel
    {
        public string Title { get; set; }

        public Brush Stroke { get; set; }

        public Brush Fill { get; set; }
    }

    /// <summary>A point as a tooltip shows it.</summary>
    public class DataPointViewModel
    {
        public SeriesViewModel Series { get; set; }

        public ChartPoint ChartPoint { get; set; }
    }

    /// <summary>What a tooltip shows.</summary>
    public class TooltipData
    {
        public List<DataPointViewModel> Points { get; set; }
    }

    /// <summary>A tooltip control of a chart.</summary>
    public interface IChartTooltip : INotifyPropertyChanged
    {
        TooltipData Data { get; set; }

        TooltipSelectionMode? SelectionMode { get; set; }
    }

    /// <summary>A chart with X and Y axes.</summary>
    public class CartesianChart : Control
    {
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register("Series", typeof(SeriesCollection), typeof(CartesianChart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public CartesianChart()
        {
            AxisX = new AxesCollection();
            AxisY = new AxesCollection();
        }

        public SeriesCollection Series
        {
            get { return (SeriesCollection)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

        public AxesCollection AxisX { get; set; }

        public AxesCollection AxisY { get; set; }

        public UserControl DataTooltip { get; set; }

        public TimeSpan TooltipTimeout { get; set; }

        public void HideTooltip()
        {
            if (DataTooltip != null)
            {
                DataTooltip.Visibility = Visibility.Collapsed;
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (Series == null || ActualWidth <= 0 || ActualHeight <= 0)
            {
                return;
            }
            var lines = Series.OfType<Series>().Where(s => s.Visibility == Visibility.Visible && s.Values != null).ToList();
            var points = lines.Select(s => s.Values.Cast<object>().Select((v, i) => Charting.GetPoint(v, i)).ToList()).ToList();
            var all = points.SelectMany(p => p).ToList();
            if (all.Count == 0)
            {
                return;
            }
            // No minimum is read for X: points map from 0 to maxX across the width, whereas
            // LiveCharts honours AxisX MinValue.
            double maxX = Range(AxisX, a => a.MaxValue, all.Max(p => p.X));
            double minY = Range(AxisY, a => a.MinValue, all.Min(p => p.Y));
            double maxY = Range(AxisY, a => a.MaxValue, all.Max(p => p.Y));
            for (int i = 0; i < lines.Count; i++)
            {
                var pen = new Pen(lines[i].Stroke ?? Brushes.Black, 2);
                Point? last = null;
                foreach (var p in points[i])
                {
                    var at = new Point(maxX > 0 ? p.X / maxX * ActualWidth : 0, maxY > minY ? (maxY - p.Y) / (maxY - minY) * ActualHeight : ActualHeight / 2);
                    if (last.HasValue)
                    {
                        drawingContext.DrawLine(pen, last.Value, at);
                    }
                    drawingContext.DrawEllipse(pen.Brush, null, at, 3, 3);
                    last = at;
                }
            }
        }

        private static double Range(AxesCollection axes, Func<Axis, double> get, double fallback)
        {
            double value = axes.Count > 0 ? get(axes[0]) : double.NaN;
            return double.IsNaN(value) ? fallback : value;
        }
    }
}
