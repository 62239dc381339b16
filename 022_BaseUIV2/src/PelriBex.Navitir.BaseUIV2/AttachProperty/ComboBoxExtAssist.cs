/*
 * Attached properties for a ComboBox look: a hover brush, a corner radius and two item brushes.
 * Unlike ComboBoxAssist, the item brushes have fixed RGB defaults, so a template bound to them
 * gets a colour even when the element never sets one. None has a change callback, and each
 * accessor only reads or writes the stored value.
 */
using System.Windows;
using System.Windows.Media;

namespace PelriBex.Navitir.BaseUIV2.AttachProperty
{
    public static class ComboBoxExtAssist
    {
        /// <summary>
        /// Hover brush for the box itself, null until set.
        /// </summary>
        public static readonly DependencyProperty MouseOverBackgroundProperty =
            DependencyProperty.RegisterAttached("MouseOverBackground", typeof(SolidColorBrush),
            typeof(ComboBoxExtAssist), new FrameworkPropertyMetadata(null));

        public static SolidColorBrush GetMouseOverBackground(DependencyObject element)
        {
            return (SolidColorBrush)element.GetValue(MouseOverBackgroundProperty);
        }

        public static void SetMouseOverBackground(DependencyObject element, SolidColorBrush value)
        {
            element.SetValue(MouseOverBackgroundProperty, value);
        }

        /// <summary>
        /// The default new CornerRadius() has all four radii at 0, which gives square corners until
        /// a value is set.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.RegisterAttached("CornerRadius", typeof(CornerRadius),
            typeof(ComboBoxExtAssist), new FrameworkPropertyMetadata(new CornerRadius()));

        public static CornerRadius GetCornerRadius(DependencyObject element)
        {
            return (CornerRadius)element.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius(DependencyObject element, CornerRadius value)
        {
            element.SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// A single brush instance, built once at registration, is the default for every element
        /// that does not set its own.
        /// </summary>
        public static readonly DependencyProperty ItemBackgroundProperty =
           DependencyProperty.RegisterAttached("ItemBackground", typeof(SolidColorBrush),
           typeof(ComboBoxExtAssist), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(0x2c, 0x2e, 0x30))));

        public static SolidColorBrush GetItemBackground(DependencyObject element)
        {
            return (SolidColorBrush)element.GetValue(ItemBackgroundProperty);
        }

        public static void SetItemBackground(DependencyObject element, SolidColorBrush value)
        {
            element.SetValue(ItemBackgroundProperty, value);
        }

        /// <summary>
        /// The default is another fixed RGB brush; setting a value on one ComboBox leaves this
        /// shared default in place for all the others.
        /// </summary>
        public static readonly DependencyProperty ItemMouseOverBackgroundProperty =
            DependencyProperty.RegisterAttached("ItemMouseOverBackground",
            typeof(SolidColorBrush), typeof(ComboBoxExtAssist),
            new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(0x77, 0x77, 0x77))));

        public static SolidColorBrush GetItemMouseOverBackground(DependencyObject element)
        {
            return (SolidColorBrush)element.GetValue(ItemMouseOverBackgroundProperty);
        }

        public static void SetItemMouseOverBackground(DependencyObject element, SolidColorBrush background)
        {
            element.SetValue(ItemMouseOverBackgroundProperty, background);
        }
    }
}
