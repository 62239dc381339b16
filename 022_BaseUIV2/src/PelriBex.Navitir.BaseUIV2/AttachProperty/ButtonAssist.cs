/*
 * Attached brush properties that a Button style or template can bind to for its hover and pressed
 * backgrounds; each static Get/Set pair only reads or writes the registered value on the given
 * element.
 */
using System.Windows;
using System.Windows.Media;


namespace PelriBex.Navitir.BaseUIV2.AttachProperty
{
    public static class ButtonAssist
    {
        /// <summary>
        /// Typed as SolidColorBrush, so SetValue rejects a gradient or image brush with an
        /// ArgumentException; the default is null until a style or element sets it.
        /// </summary>
        public static readonly DependencyProperty MouseOverBackgroundProperty =
                   DependencyProperty.RegisterAttached("MouseOverBackground", typeof(SolidColorBrush),
                   typeof(ButtonAssist), new FrameworkPropertyMetadata(null));

        public static SolidColorBrush GetMouseOverBackground(DependencyObject element)
        {
            return (SolidColorBrush)element.GetValue(MouseOverBackgroundProperty);
        }

        public static void SetMouseOverBackground(DependencyObject element, SolidColorBrush colorBrush)
        {
            element.SetValue(MouseOverBackgroundProperty, colorBrush);
        }

        /// <summary>
        /// Same shape as the hover property above, and also null by default.
        /// </summary>
        public static readonly DependencyProperty PressedBackgroundProperty =
            DependencyProperty.RegisterAttached("PressedBackground", typeof(SolidColorBrush),
            typeof(ButtonAssist), new FrameworkPropertyMetadata(null));

        public static SolidColorBrush GetPressedBackground(DependencyObject element)
        {
            return (SolidColorBrush)element.GetValue(PressedBackgroundProperty);
        }

        public static void SetPressedBackground(DependencyObject element, SolidColorBrush colorBrush)
        {
            element.SetValue(PressedBackgroundProperty, colorBrush);
        }
    }
}
