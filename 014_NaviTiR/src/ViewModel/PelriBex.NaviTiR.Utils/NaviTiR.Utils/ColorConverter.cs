using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.Utils;
using System.Windows.Media;

namespace PelriBex.NaviTiR.Converter
{
    public static class ColorConverter
    {
        public static SolidColorBrush GetDefectColor(DefectType defectType)
        {
            if (defectType == DefectType.Minor)
            {
                return ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor18");
            }
            else if (defectType == DefectType.Significant)
            {
                return ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor16");
            }
            else if (defectType == DefectType.Serious)
            {
                return ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor15");
            }
            else if (defectType == DefectType.Medium)
            {
                return ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor17");
            }
            return ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor19");
        }
    }
}
