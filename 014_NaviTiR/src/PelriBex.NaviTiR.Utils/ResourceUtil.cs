/*
 * Supplies WPF resources for the UI. GetResource reads a keyed value from a XAML resource
 * dictionary in the BaseUIV2 assembly's Themes folder and casts it to the requested type.
 * GetColors hands out a fixed palette of named WPF colors, built on the first call and then cached
 * in a static field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace PelriBex.NaviTiR.Utils
{
    public class ResourceUtil
    {
        /// <summary>
        /// Null until the first GetColors call, then the single palette instance that every later
        /// call returns.
        /// </summary>
        private static List<Color> listColor;

        /// <summary>
        /// 获取样式对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xmlName"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static T GetResource<T>(string xmlName, string fieldName)
        {
            // xmlName is appended to the component's Themes path, so "Generic.xaml" gives
            // .../component/Themes/Generic.xaml. It must name a XAML dictionary compiled into that
            // assembly.
            Uri uri = new Uri("pack://application:,,,/PelriBex.Navitir.BaseUIV2;component/Themes/" + xmlName, UriKind.RelativeOrAbsolute);
            // A new ResourceDictionary object is created and given this Source on every call, and
            // this method keeps no cache of it.
            ResourceDictionary rd = new ResourceDictionary() { Source = uri };
            if (rd.Contains(fieldName))
            {
                // The cast throws InvalidCastException when the stored value is not a T, for
                // example when a SolidColorBrush is requested where a Color is stored.
                return (T)rd[fieldName];
            }
            // A missing key is an error, not a default, so callers such as the defect color lookup
            // get an exception instead of null.
            throw new Exception("未找到key，[fieldName]");
        }

        /// <summary>
        /// Builds the palette on the first call only; later calls skip the list of additions
        /// entirely.
        /// </summary>
        public static List<Color> GetColors()
        {
            // Every later call returns this same list object, so any entry a caller adds, removes
            // or reorders is seen by all later callers.
            if (listColor != null) return listColor;

            // The palette holds 131 entries in this fixed order, starting with White, Red, Green
            // and Blue. Fuchsia and Magenta are both included and share the same ARGB value, so
            // not every entry is a distinct color.
            listColor = new List<Color>();
            #region
            listColor.Add(Colors.White);
            listColor.Add(Colors.Red);
            listColor.Add(Colors.Green);
            listColor.Add(Colors.Blue);
            listColor.Add(Colors.Orange);
            listColor.Add(Colors.Yellow);
            listColor.Add(Colors.BlanchedAlmond);
            listColor.Add(Colors.Brown);
            listColor.Add(Colors.BurlyWood);
            listColor.Add(Colors.CadetBlue);
            listColor.Add(Colors.Chartreuse);
            listColor.Add(Colors.Chocolate);
            listColor.Add(Colors.Coral);
            listColor.Add(Colors.CornflowerBlue);
            listColor.Add(Colors.Cornsilk);
            listColor.Add(Colors.Crimson);
            listColor.Add(Colors.Cyan);
            listColor.Add(Colors.DarkBlue);
            listColor.Add(Colors.DarkCyan);
            listColor.Add(Colors.DarkGoldenrod);
            listColor.Add(Colors.DarkGray);
            listColor.Add(Colors.DarkGreen);
            listColor.Add(Colors.DarkKhaki);
            listColor.Add(Colors.DarkMagenta);
            listColor.Add(Colors.DarkOliveGreen);
            listColor.Add(Colors.DarkOrange);
            listColor.Add(Colors.DarkOrchid);
            listColor.Add(Colors.DarkRed);
            listColor.Add(Colors.DarkSalmon);
            listColor.Add(Colors.DarkSeaGreen);
            listColor.Add(Colors.DarkSlateBlue);
            listColor.Add(Colors.DarkSlateGray);
            listColor.Add(Colors.DarkTurquoise);
            listColor.Add(Colors.DarkViolet);
            listColor.Add(Colors.DeepPink);
            listColor.Add(Colors.DeepSkyBlue);
            listColor.Add(Colors.DimGray);
            listColor.Add(Colors.DodgerBlue);
            listColor.Add(Colors.Firebrick);
            listColor.Add(Colors.FloralWhite);
            listColor.Add(Colors.ForestGreen);
            listColor.Add(Colors.Fuchsia);
            listColor.Add(Colors.Gainsboro);
            listColor.Add(Colors.GhostWhite);
            listColor.Add(Colors.Gold);
            listColor.Add(Colors.Goldenrod);
            listColor.Add(Colors.Gray);
            listColor.Add(Colors.GreenYellow);
            listColor.Add(Colors.Honeydew);
            listColor.Add(Colors.HotPink);
            listColor.Add(Colors.IndianRed);
            listColor.Add(Colors.Indigo);
            listColor.Add(Colors.Ivory);
            listColor.Add(Colors.Khaki);
            listColor.Add(Colors.Lavender);
            listColor.Add(Colors.LavenderBlush);
            listColor.Add(Colors.LawnGreen);
            listColor.Add(Colors.LemonChiffon);
            listColor.Add(Colors.LightBlue);
            listColor.Add(Colors.LightCoral);
            listColor.Add(Colors.LightCyan);
            listColor.Add(Colors.LightGoldenrodYellow);
            listColor.Add(Colors.LightGreen);
            listColor.Add(Colors.LightGray);
            listColor.Add(Colors.LightPink);
            listColor.Add(Colors.LightSalmon);
            listColor.Add(Colors.LightSeaGreen);
            listColor.Add(Colors.LightSkyBlue);
            listColor.Add(Colors.LightSlateGray);
            listColor.Add(Colors.LightSteelBlue);
            listColor.Add(Colors.LightYellow);
            listColor.Add(Colors.Lime);
            listColor.Add(Colors.LimeGreen);
            listColor.Add(Colors.Linen);
            listColor.Add(Colors.Magenta);
            listColor.Add(Colors.Maroon);
            listColor.Add(Colors.MediumAquamarine);
            listColor.Add(Colors.MediumBlue);
            listColor.Add(Colors.MediumOrchid);
            listColor.Add(Colors.MediumPurple);
            listColor.Add(Colors.MediumSeaGreen);
            listColor.Add(Colors.MediumSlateBlue);
            listColor.Add(Colors.MediumSpringGreen);
            listColor.Add(Colors.MediumTurquoise);
            listColor.Add(Colors.MediumVioletRed);
            listColor.Add(Colors.MidnightBlue);
            listColor.Add(Colors.MintCream);
            listColor.Add(Colors.MistyRose);
            listColor.Add(Colors.Moccasin);
            listColor.Add(Colors.NavajoWhite);
            listColor.Add(Colors.Navy);
            listColor.Add(Colors.OldLace);
            listColor.Add(Colors.Olive);
            listColor.Add(Colors.OliveDrab);
            listColor.Add(Colors.OrangeRed);
            listColor.Add(Colors.Orchid);
            listColor.Add(Colors.PaleGoldenrod);
            listColor.Add(Colors.PaleGreen);
            listColor.Add(Colors.PaleTurquoise);
            listColor.Add(Colors.PaleVioletRed);
            listColor.Add(Colors.PapayaWhip);
            listColor.Add(Colors.PeachPuff);
            listColor.Add(Colors.Peru);
            listColor.Add(Colors.Pink);
            listColor.Add(Colors.Plum);
            listColor.Add(Colors.PowderBlue);
            listColor.Add(Colors.Purple);
            listColor.Add(Colors.RosyBrown);
            listColor.Add(Colors.RoyalBlue);
            listColor.Add(Colors.SaddleBrown);
            listColor.Add(Colors.Salmon);
            listColor.Add(Colors.SandyBrown);
            listColor.Add(Colors.SeaGreen);
            listColor.Add(Colors.SeaShell);
            listColor.Add(Colors.Sienna);
            listColor.Add(Colors.Silver);
            listColor.Add(Colors.SkyBlue);
            listColor.Add(Colors.SlateBlue);
            listColor.Add(Colors.SlateGray);
            listColor.Add(Colors.Snow);
            listColor.Add(Colors.SpringGreen);
            listColor.Add(Colors.SteelBlue);
            listColor.Add(Colors.Tan);
            listColor.Add(Colors.Teal);
            listColor.Add(Colors.Thistle);
            listColor.Add(Colors.Tomato);
            listColor.Add(Colors.Turquoise);
            listColor.Add(Colors.Violet);
            listColor.Add(Colors.Wheat);
            listColor.Add(Colors.WhiteSmoke);
            listColor.Add(Colors.YellowGreen);

            #endregion
            return listColor;
        }
    }
}
