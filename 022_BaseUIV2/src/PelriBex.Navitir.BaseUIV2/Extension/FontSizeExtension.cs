/*
 * A markup extension that returns Size as it is. The FontSizeConverter on Size lets XAML write it
 * as text with units such as pt or cm, converted to device-independent pixels.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;

namespace PelriBex.Navitir.BaseUIV2.Extension
{
    public class FontSizeExtension : MarkupExtension
    {
        [TypeConverter(typeof(FontSizeConverter))]
        public double Size
        {
            get;
            set;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Size;
        }
    }
}
