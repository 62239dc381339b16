/*
 * Thin static wrappers over LocalizedLangExtension for setting the UI language and reading
 * localized strings and the current language type.
 */
using System.Windows;

namespace PelriBex.NaviTiR.Utils
{
    /// <summary>
    /// NavitiR中使用LocalizedLangExtension的工具类
    /// </summary>
    public static class AppLanguageUtil
    {
        public static void SetLanguage(string lang)
        {
            // A fresh instance is created and initialized before the static SetLocalLanguage call,
            // and the instance itself is not kept afterwards.
            LocalizedLangExtension temp = new LocalizedLangExtension();
            temp.Init();
            LocalizedLangExtension.SetLocalLanguage(lang);
        }

        public static string GetLanguageStr(string key)
        {
            return LocalizedLangExtension.GetString(key);
        }

        public static string GetLanguageType()
        {
            return LocalizedLangExtension.GetLanguageType();
        }

    }


}
