/*
 * Two attached properties for grids: a column-header brush, and an inherited flag that turns on
 * character ellipsis in TextBlocks. The flag flows down the element tree, and its callback acts on
 * each TextBlock that receives it.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace PelriBex.Navitir.BaseUIV2.AttachProperty
{
    public static class GridAssist
    {
        /// <summary>
        /// Typed as the base Brush, so unlike the SolidColorBrush properties elsewhere it also
        /// accepts gradient or image brushes; the default is null.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderBackgroundProperty =
               DependencyProperty.RegisterAttached("ColumnHeaderBackground", typeof(Brush),
               typeof(GridAssist), new FrameworkPropertyMetadata(null));

        public static Brush GetColumnHeaderBackground(DependencyObject element)
        {
            return (Brush)element.GetValue(ColumnHeaderBackgroundProperty);
        }

        public static void SetColumnHeaderBackground(DependencyObject element, Brush columnHeaderBackground)
        {
            element.SetValue(ColumnHeaderBackgroundProperty, columnHeaderBackground);
        }

        /// <summary>
        /// Inherits makes a value set on a container reach every descendant, so the callback runs
        /// for each element whose inherited value changes, not only for the element it was set on.
        /// </summary>
        public static readonly DependencyProperty CharacterEllipsisProperty = DependencyProperty.RegisterAttached("CharacterEllipsis", typeof(bool),
             typeof(GridAssist), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits,
            new PropertyChangedCallback(OnCharacterEllipsisChanged)));

        private static void OnCharacterEllipsisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true has any effect, and only on a TextBlock; other elements are
            // skipped, and a change back to false leaves TextTrimming as it is.
            if (d is TextBlock && (bool)e.NewValue)
                ((TextBlock)d).TextTrimming = TextTrimming.CharacterEllipsis;
        }

        public static bool GetCharacterEllipsis(DependencyObject obj)
        {
            return (bool)obj.GetValue(CharacterEllipsisProperty);
        }

        public static void SetCharacterEllipsis(DependencyObject obj, bool value)
        {
            obj.SetValue(CharacterEllipsisProperty, value);
        }
    }
}
