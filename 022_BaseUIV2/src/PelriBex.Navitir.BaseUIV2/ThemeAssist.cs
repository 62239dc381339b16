/*
 * Maps a language index, 0 or 1, to a font family name and replaces the font stored under
 * "ThemeFont" in the first merged application dictionary.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace PelriBex.Navitir.BaseUIV2
{
    public static class ThemeAssist
    {
        public static Dictionary<int, string> LangFontFamily;
        static ThemeAssist()
        {
            LangFontFamily = new Dictionary<int, string>();
            LangFontFamily.Add(0, "Microsoft YaHei UI");
            LangFontFamily.Add(1, "Segoe UI");
        }


        public static void ChangeFontFamily(int lang) 
        {            
            // Any other index throws KeyNotFoundException, and at least one merged dictionary must
            // exist. Only references that resolve the key dynamically pick up the new font.
            Application.Current.Resources.MergedDictionaries[0]["ThemeFont"] = new FontFamily(LangFontFamily[lang]);
        }
    }
}
