/*
 * Gives a TreeViewItem a left margin of 5 plus 30 for each TreeViewItem ancestor, and a fixed
 * right margin of 10.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace PelriBex.Navitir.BaseUIV2.Converter
{
    public class IndentConverter : IValueConverter
    {
        public double Indent { get; set; }
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var i = 30.0;
            var x = 0.0;
            try
            {
                UIElement element = value as TreeViewItem;
                // The walk stops at an exact TreeView and counts only exact TreeViewItem
                // ancestors, not the item itself. For example, a top-level item gets
                // Thickness(5,0,10,0), and an item with two such ancestors gets
                // Thickness(65,0,10,0).
                while (element.GetType() != typeof(TreeView))
                {
                    element = (UIElement)VisualTreeHelper.GetParent(element);
                    if (element.GetType() == typeof(TreeViewItem))
                    {
                        x = x + i;
                    }
                }

            }
            catch (System.Exception)
            {

            }
            // Any exception, such as one from a null value, ends the walk and keeps the count
            // reached so far.
            return new Thickness(x + 5, 0, 10, 0);
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
