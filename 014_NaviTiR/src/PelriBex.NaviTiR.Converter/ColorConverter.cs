/*
 * Picks the brush used to draw a defect of a given severity. Each severity loads its own
 * ThemeColor entry from the Generic.xaml theme dictionary through ResourceUtil.GetResource.
 */
using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.Utils;
using System.Windows.Media;

namespace PelriBex.NaviTiR.Converter
{
    public static class ColorConverter
    {
        public static SolidColorBrush GetDefectColor(DefectType defectType)
        {
            if (defectType == DefectType.Attention)
            {
                return ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor18");
            }
            else if (defectType == DefectType.Critical)
            {
                return ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor16");
            }
            else if (defectType == DefectType.Emergency)
            {
                return ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor15");
            }
            else if (defectType == DefectType.General)
            {
                return ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor17");
            }
            // Any other DefectType falls back to ThemeColor19. A key missing from the dictionary
            // throws from GetResource instead of returning null.
            return ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor19");
        }
    }
}
