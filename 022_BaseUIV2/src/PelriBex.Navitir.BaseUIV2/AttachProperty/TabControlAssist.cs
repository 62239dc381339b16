/*
 * Attached layout and colour settings for a TabControl's headers: item margin, height and minimum
 * width; background and foreground brushes for the plain, checked and unchecked states; and a
 * bottom-line brush. Every property has a default, so a template bound to them works without the
 * element setting any of them. None has a change or validation callback, so the accessors only
 * store and return values, and any visual effect comes from styles that bind to them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PelriBex.Navitir.BaseUIV2.AttachProperty
{
    public static class TabControlAssist
    {
        /// <summary>
        /// default(Thickness) is 0 on every side, so items have no margin until one is set.
        /// </summary>
        public static readonly DependencyProperty ItemMarginProperty =
              DependencyProperty.RegisterAttached("ItemMargin", typeof(Thickness),
                  typeof(TabControlAssist), new PropertyMetadata(default(Thickness)));

        public static void SetItemMargin(DependencyObject element, Thickness value)
        {
            element.SetValue(ItemMarginProperty, value);
        }

        public static Thickness GetItemMargin(DependencyObject element)
        {
            return (Thickness)element.GetValue(ItemMarginProperty);
        }


        /// <summary>
        /// The literal 48d keeps the default a double; an int default would not match the
        /// registered type, and registration would throw.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.RegisterAttached("ItemHeight", typeof(double),
                typeof(TabControlAssist), new PropertyMetadata(48d));

        /// <summary>
        /// Any double is stored as given, negative or NaN included, because no validation callback
        /// is registered.
        /// </summary>
        public static void SetItemHeight(DependencyObject element, double value)
        {
            element.SetValue(ItemHeightProperty, value);
        }

        public static double GetItemHeight(DependencyObject element)
        {
            return (double)element.GetValue(ItemHeightProperty);
        }

        /// <summary>
        /// The default minimum width is 100, in WPF device-independent units, like the default
        /// height of 48.
        /// </summary>
        public static readonly DependencyProperty ItemMinWidthProperty =
            DependencyProperty.RegisterAttached("ItemMinWidth", typeof(double),
                typeof(TabControlAssist), new PropertyMetadata(100d));

        public static void SetItemMinWidth(DependencyObject element, double value)
        {
            element.SetValue(ItemMinWidthProperty, value);
        }

        public static double GetItemMinWidth(DependencyObject element)
        {
            return (double)element.GetValue(ItemMinWidthProperty);
        }

        /// <summary>
        /// Each brush default is one instance shared by every element that leaves the property
        /// unset; the plain, checked and unchecked backgrounds have three different RGB defaults.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.RegisterAttached("HeaderBackground", typeof(Brush),
                typeof(TabControlAssist), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(0x44, 0x45, 0x47))));

        public static void SetHeaderBackground(DependencyObject element, Brush value)
        {
            element.SetValue(HeaderBackgroundProperty, value);
        }

        public static Brush GetHeaderBackground(DependencyObject element)
        {
            return (Brush)element.GetValue(HeaderBackgroundProperty);
        }

        /// <summary>
        /// Checked-state background, paired with HeaderCheckedForeground below.
        /// </summary>
        public static readonly DependencyProperty HeaderCheckedBackgroundProperty =
            DependencyProperty.RegisterAttached("HeaderCheckedBackground", typeof(Brush),
                typeof(TabControlAssist), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(0x37, 0x3a, 0x3d))));

        public static void SetHeaderCheckedBackground(DependencyObject element, Brush value)
        {
            element.SetValue(HeaderCheckedBackgroundProperty, value);
        }

        public static Brush GetHeaderCheckedBackground(DependencyObject element)
        {
            return (Brush)element.GetValue(HeaderCheckedBackgroundProperty);
        }

        /// <summary>
        /// Unchecked-state background, whose default is separate from HeaderBackground's.
        /// </summary>
        public static readonly DependencyProperty HeaderUnCheckedBackgroundProperty =
           DependencyProperty.RegisterAttached("HeaderUnCheckedBackground", typeof(Brush),
               typeof(TabControlAssist), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(0x21, 0x22, 0x24))));

        public static void SetHeaderUnCheckedBackground(DependencyObject element, Brush value)
        {
            element.SetValue(HeaderUnCheckedBackgroundProperty, value);
        }

        public static Brush GetHeaderUnCheckedBackground(DependencyObject element)
        {
            return (Brush)element.GetValue(HeaderUnCheckedBackgroundProperty);
        }

        /// <summary>
        /// The three foreground defaults use the same RGB values but are separate brush objects
        /// built at registration, so setting one leaves the other two at their defaults.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyProperty.RegisterAttached("HeaderForeground", typeof(Brush),
                typeof(TabControlAssist), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(0xF0, 0xF0, 0xF0))));

        public static void SetHeaderForeground(DependencyObject element, Brush value)
        {
            element.SetValue(HeaderForegroundProperty, value);
        }

        public static Brush GetHeaderForeground(DependencyObject element)
        {
            return (Brush)element.GetValue(HeaderForegroundProperty);
        }

        public static readonly DependencyProperty HeaderCheckedForegroundProperty =
            DependencyProperty.RegisterAttached("HeaderCheckedForeground", typeof(Brush),
                typeof(TabControlAssist), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(0xF0, 0xF0, 0xF0))));

        public static void SetHeaderCheckedForeground(DependencyObject element, Brush value)
        {
            element.SetValue(HeaderCheckedForegroundProperty, value);
        }

        public static Brush GetHeaderCheckedForeground(DependencyObject element)
        {
            return (Brush)element.GetValue(HeaderCheckedForegroundProperty);
        }

        /// <summary>
        /// Typed as Brush like the other header properties, so any kind of brush is accepted.
        /// </summary>
        public static readonly DependencyProperty HeaderUnCheckedForegroundProperty = 
            DependencyProperty.RegisterAttached("HeaderUnCheckedForeground",
                typeof(Brush), typeof(TabControlAssist),
                    new PropertyMetadata(new SolidColorBrush(Color.FromRgb(0xF0, 0xF0, 0xF0))));

        public static void SetHeaderUnCheckedForeground(DependencyObject element, Brush value)
        {
            element.SetValue(HeaderUnCheckedForegroundProperty, value);
        }

        public static Brush GetHeaderUnCheckedForeground(DependencyObject element)
        {
            return (Brush)element.GetValue(HeaderUnCheckedForegroundProperty);
        }

        /// <summary>
        /// Despite the name, the type is Brush, not Color; the default transparent SolidColorBrush
        /// draws nothing until it is replaced.
        /// </summary>
        public static readonly DependencyProperty BottomLineColorProperty = 
            DependencyProperty.RegisterAttached("BottomLineColor", typeof(Brush),
                typeof(TabControlAssist), new PropertyMetadata(new SolidColorBrush(Colors.Transparent)));

        public static void SetBottomLineColor(DependencyObject element, Brush value)
        {
            element.SetValue(BottomLineColorProperty, value);
        }

        public static Brush GetBottomLineColor(DependencyObject element)
        {
            return (Brush)element.GetValue(BottomLineColorProperty);
        }
    }
}
