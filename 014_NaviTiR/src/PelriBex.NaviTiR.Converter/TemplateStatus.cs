/*
 * Value converters for bindings. Three map a TemplateStatus to a color, a brush or a localized
 * label; one maps DateType to and from a number; and one unwraps a SolidColorBrush into its Color.
 * In the template converters a null status is treated like NoTemplate. Only DateTypeConvert
 * implements ConvertBack; the others throw NotImplementedException, so they suit one-way bindings
 * only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.NaviTiR.Utils;
using PelriBex.LanguageUtils;
using PelriBex.NaviTiR.ViewModel.Overview.Model;
namespace PelriBex.NaviTiR.Converter
{
    /// <summary>
    /// 功能模块 转背景色
    /// </summary>
    public class TemplateStateBackgroudConvert : IValueConverter
    {
        /// <summary>
        /// Returns a Color, not a brush: ThemeColor5 for null or NoTemplate and ThemeColor29 for
        /// any other status, both read from Generic.xaml. The direct cast means a non-null value
        /// must be a TemplateStatus.
        /// </summary>
        public object Convert(object value, Type targetType, object readOnly, CultureInfo culture)
        {
            if (value == null)
            {
                return ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor5").Color;
            }

            var status = (TemplateStatus) value;

            if (status == TemplateStatus.NoTemplate)
            {
                return ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor5").Color;
            }
            else
            {
                return ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor29").Color;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class TemplateStateForgroudConvert : IValueConverter
    {
        /// <summary>
        /// Makes the same choice as the background converter but returns the SolidColorBrush
        /// itself, which suits brush-typed targets.
        /// </summary>
        public object Convert(object value, Type targetType, object readOnly, CultureInfo culture)
        {
            if (value == null)
            {
                return ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor5");
            }

            var status = (TemplateStatus) value;

            if (status == TemplateStatus.NoTemplate)
            {
                return ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor5");
            }
            else
            {
                return ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor29");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class TemplateStateContentConvert : IValueConverter
    {
        /// <summary>
        /// Template and BatchTemplate get their own resource strings; null, NoTemplate and any
        /// other value fall back to ResModuleNotCreated.
        /// </summary>
        public object Convert(object value, Type targetType, object readOnly, CultureInfo culture)
        {
            string displayContent;
            if (value == null)
            {
                {
                    displayContent = LanguageUtil.GetLanguageStr("ResModuleNotCreated");
                }
            }
            else
            {
                var status = (TemplateStatus) value;

                if (status == TemplateStatus.Template)
                {
                    displayContent = LanguageUtil.GetLanguageStr("ResAccurateModule");
                }
                else if (status == TemplateStatus.BatchTemplate)
                {
                    displayContent = LanguageUtil.GetLanguageStr("ResBatchCreateMoodules");
                }
                else
                {
                    displayContent = LanguageUtil.GetLanguageStr("ResModuleNotCreated");
                }
            }

            return displayContent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class DateTypeConvert : IValueConverter
    {
        /// <summary>
        /// Null becomes 0; otherwise the enum's hash code is handed to the target.
        /// </summary>
        public object Convert(object value, Type targetType, object readOnly, CultureInfo culture)
        {
            if (value == null)
            {
                return 0;
            }
            return ((DateType) value).GetHashCode();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-null value is converted with Convert.ToInt32 and cast to DateType, so a
            // number with no matching member still becomes a DateType. Null gives DateType.All.
            if (value != null)
            {
                return
                    (DateType) System.Convert.ToInt32(value)
                    ;
            }
            return DateType.All;
        }
    }

    public class ColorConvert : IValueConverter
    {
        /// <summary>
        /// Null becomes Transparent; any other value must be a SolidColorBrush, and its Color is
        /// returned.
        /// </summary>
        public object Convert(object value, Type targetType, object readOnly, CultureInfo culture)
        {
            if (value == null)
            {
                return Colors.Transparent;
            }
            return ((SolidColorBrush) value).Color;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
