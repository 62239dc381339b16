/*
 * Five attached SolidColorBrush properties give a ComboBox's items colours for the normal,
 * selected and hover states, and one more does the same for its toggle button. None has a change
 * callback, so setting one only stores the brush, and any visual effect comes from a style or
 * template that binds to it. All default to null.
 */
using System.Windows;
using System.Windows.Media;

namespace PelriBex.Navitir.BaseUIV2.AttachProperty
{
    public static class ComboBoxAssist
    {
        /// <summary>
        /// Registered with ComboBoxAssist as owner under the name "ItemBackground", so XAML refers
        /// to it as ComboBoxAssist.ItemBackground; the property of the same name under
        /// ComboBoxExtAssist is a separate property with its own value.
        /// </summary>
        public static readonly DependencyProperty ItemBackgroundProperty =
            DependencyProperty.RegisterAttached("ItemBackground", typeof(SolidColorBrush),
            typeof(ComboBoxAssist), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// The cast returns null when nothing was set, because the default is null; a value of
        /// another type cannot reach it, since SetValue checks the registered SolidColorBrush type.
        /// </summary>
        public static SolidColorBrush GetItemBackground(DependencyObject element)
        {
            return (SolidColorBrush)element.GetValue(ItemBackgroundProperty);
        }

        public static void SetItemBackground(DependencyObject element, SolidColorBrush colorBrush)
        {
            element.SetValue(ItemBackgroundProperty, colorBrush);
        }

        /// <summary>
        /// Selected-state pair: the background here and the foreground below, both null unless set.
        /// </summary>
        public static readonly DependencyProperty ItemSelectedBackgroundProperty =
            DependencyProperty.RegisterAttached("ItemSelectedBackground", typeof(SolidColorBrush),
            typeof(ComboBoxAssist), new FrameworkPropertyMetadata(null));

        public static SolidColorBrush GetItemSelectedBackground(DependencyObject element)
        {
            return (SolidColorBrush)element.GetValue(ItemSelectedBackgroundProperty);
        }

        public static void SetItemSelectedBackground(DependencyObject element, SolidColorBrush colorBrush)
        {
            element.SetValue(ItemSelectedBackgroundProperty, colorBrush);
        }

        public static readonly DependencyProperty ItemSelectedForegroundProperty =
           DependencyProperty.RegisterAttached("ItemSelectedForeground", typeof(SolidColorBrush),
           typeof(ComboBoxAssist), new FrameworkPropertyMetadata(null));

        public static SolidColorBrush GetItemSelectedForeground(DependencyObject element)
        {
            return (SolidColorBrush)element.GetValue(ItemSelectedForegroundProperty);
        }

        public static void SetItemSelectedForeground(DependencyObject element, SolidColorBrush colorBrush)
        {
            element.SetValue(ItemSelectedForegroundProperty, colorBrush);
        }

        /// <summary>
        /// Hover-state pair for items, kept apart from the selected pair, so a hovered item and a
        /// selected item can be given different brushes.
        /// </summary>
        public static readonly DependencyProperty ItemMouseOverBackgroundProperty =
          DependencyProperty.RegisterAttached("ItemMouseOverBackground", typeof(SolidColorBrush),
          typeof(ComboBoxAssist), new FrameworkPropertyMetadata(null));

        public static SolidColorBrush GetItemMouseOverBackground(DependencyObject element)
        {
            return (SolidColorBrush)element.GetValue(ItemMouseOverBackgroundProperty);
        }

        public static void SetItemMouseOverBackground(DependencyObject element,SolidColorBrush background)
        {
            element.SetValue(ItemMouseOverBackgroundProperty, background);
        }

        public static readonly DependencyProperty ItemMouseOverForegroundProperty =
                 DependencyProperty.RegisterAttached("ItemMouseOverForeground", typeof(SolidColorBrush),
                 typeof(ComboBoxAssist), new FrameworkPropertyMetadata(null));

        public static SolidColorBrush GetItemMouseOverForeground(DependencyObject element)
        {
            return (SolidColorBrush)element.GetValue(ItemMouseOverForegroundProperty);
        }

        public static void SetItemMouseOverForeground(DependencyObject element, SolidColorBrush colorBrush)
        {
            element.SetValue(ItemMouseOverForegroundProperty, colorBrush);
        }

        /// <summary>
        /// Unlike the Item properties, this one names the ComboBox's toggle button rather than its
        /// items; it is still only a stored brush with a null default.
        /// </summary>
        public static readonly DependencyProperty ToggleButtonBackgroundProperty =
            DependencyProperty.RegisterAttached("ToggleButtonBackground", typeof(SolidColorBrush),
            typeof(ComboBoxAssist), new FrameworkPropertyMetadata(null));

        public static SolidColorBrush GetToggleButtonBackground(DependencyObject element)
        {
            return (SolidColorBrush)element.GetValue(ToggleButtonBackgroundProperty);
        }

        public static void SetToggleButtonBackground(DependencyObject element,SolidColorBrush background)
        {
            element.SetValue(ToggleButtonBackgroundProperty, background);
        }
    }
}
