/*
 * Shows progress as a "completed" percentage text computed from an integer current value and
 * total. Whenever Value or TotalValue changes, the shared change callback rebuilds PercentContent,
 * so PercentContent always reflects the last pair of values and needs no separate call; TipContent
 * is only stored for the control template.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace PelriBex.Navitir.BaseUIV2.Controls
{
    /// <summary>
    /// 进度条
    /// </summary>
    public class CProgressBar2 : Control
    {
        #region Dependency
        /// <summary>
        /// 当前值的依赖属性
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                "Value",
                typeof(int),
                typeof(CProgressBar2),
                new FrameworkPropertyMetadata(0,FrameworkPropertyMetadataOptions.AffectsMeasure,PropertyChangedCallback));

        /// <summary>
        /// 总值的依赖属性
        /// </summary>
        public static readonly DependencyProperty TotalValueProperty =
            DependencyProperty.Register(
                "TotalValue",
                typeof(int),
                typeof(CProgressBar2),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure, PropertyChangedCallback));

        /// <summary>
        /// 提示文本的依赖属性
        /// </summary>
        public static readonly DependencyProperty TipContentProperty =
            DependencyProperty.Register(
                "TipContent",
                typeof(string),
                typeof(CProgressBar2),
                new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// 百分比文本的依赖属性
        /// </summary>
        public static readonly DependencyProperty PercentContentProperty =
            DependencyProperty.Register(
                "PercentContent",
                typeof(string),
                typeof(CProgressBar2),
                new FrameworkPropertyMetadata("已完成：0%", FrameworkPropertyMetadataOptions.AffectsMeasure));
        #endregion

        /// <summary>
        /// 当前值
        /// </summary>
        public int Value
        {
            get => (int)this.GetValue(ValueProperty);
            set => this.SetValue(ValueProperty, value);
        }

        /// <summary>
        /// 总值
        /// </summary>
        public int TotalValue
        {
            get => (int)this.GetValue(TotalValueProperty);
            set => this.SetValue(TotalValueProperty, value);
        }

        /// <summary>
        /// 提示文本
        /// </summary>
        public string TipContent
        {
            get => (string)this.GetValue(TipContentProperty);
            set => this.SetValue(TipContentProperty, value);
        }

        /// <summary>
        /// 百分比文本
        /// </summary>
        public string PercentContent
        {
            get => (string)this.GetValue(PercentContentProperty);
            set => this.SetValue(PercentContentProperty, value);
        }

        static CProgressBar2()
        {
          // Points the default style key at this type, so the control takes its look from the
          // theme style keyed by CProgressBar2.
          FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CProgressBar2), new FrameworkPropertyMetadata(typeof(CProgressBar2)));
        }

        /// <summary>
        /// Value and TotalValue both register this callback, so a change to either one recomputes
        /// the percentage text.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as CProgressBar2).SetPrecentContent();
        }

        private void SetPrecentContent()
        {
            // A zero total is treated as 1 to avoid dividing by zero, so Value 5 with TotalValue 0
            // shows 500%.
            int n = TotalValue == 0 ? 1 : TotalValue;

            // Convert.ToInt32 rounds half to even: Value 1 of 8 gives 12.5 and shows 12, while 3
            // of 8 gives 37.5 and shows 38. Value is not clamped, so 12 of 8 shows 150%.
            PercentContent = "已完成：" + Convert.ToInt32(Convert.ToDouble(Value) / n * 100).ToString() + "%";
        }
    }
}
