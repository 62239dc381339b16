/*
 * Looks up localized strings in the assembly's embedded Resource resources for one process-wide
 * culture, which starts as the UI culture and changes through SetLanguage. Lookups fall back
 * through the culture's parents to the neutral resources, and a missing key gives "Error".
 */
using System;
using System.Globalization;
using System.Resources;

namespace PelriBex.LanguageUtils
{
    /// <summary>
    /// 多语言工具类：从嵌入的Resource.resx（中文）及其英文附属资源中读取文本
    /// </summary>
    public static class LanguageUtil
    {
        private const string ResourcePath = "PelriBex.LanguageUtils.Resource";

        private static readonly ResourceManager ResourceManager = new ResourceManager(ResourcePath, typeof(LanguageUtil).Assembly);

        /// <summary>
        /// Static state shared by all threads: one SetLanguage call changes every later lookup.
        /// </summary>
        private static CultureInfo CurrentCulture = CultureInfo.CurrentUICulture;

        /// <summary>
        /// 切换语言，如"zh-CN"、"EN"、"en-us"
        /// </summary>
        /// <param name="lang"></param>
        public static void SetLanguage(string lang)
        {
            // Culture names are not case-sensitive, so "EN" and "en-us" both select the English
            // resources.
            CurrentCulture = new CultureInfo(lang);
        }

        /// <summary>
        /// 获取当前语言的文本，找不到时返回"Error"
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetLanguageStr(string key)
        {
            string result = null;
            try
            {
                // GetString gives null for a missing key and throws when no resources can be found
                // at all; both cases end as "Error".
                result = ResourceManager.GetString(key, CurrentCulture);
            }
            catch (Exception)
            {
            }
            return result ?? "Error";
        }

        /// <summary>
        /// 当前语言的名称，如"zh-CN"、"en"、"en-US"
        /// </summary>
        /// <returns></returns>
        public static string GetLanguageType()
        {
            return CurrentCulture.Name;
        }
    }
}
