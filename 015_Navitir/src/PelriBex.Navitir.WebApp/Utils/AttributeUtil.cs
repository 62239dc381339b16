/*
 * Extends int with a lookup that finds the ApiCode field equal to the number and returns that
 * field's Description text localized through LanguageUtil, or an empty string.
 */
using PelriBex.Navitir.WebApp.Result;
using PelriBex.LanguageUtils;
using System;
using System.ComponentModel;
using System.Reflection;

namespace PelriBex.Navitir.WebApp.Utils
{
    public static class AttributeUtil
    {
        static ApiCode apiCode = new ApiCode();

        /// <summary>
        ///  获取属性描述
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static String GetDescription(this int code)
        {
            FieldInfo[] fields = typeof(ApiCode).GetFields();

            foreach (FieldInfo info in fields)
            {
                // Values are compared through their string form, so any field whose text parses as
                // an integer can match; the first match that GetFields returns wins.
                var value = info.GetValue(apiCode);
                int tmp = 0;
                if (value != null && int.TryParse(value.ToString(), out tmp) && tmp == code)
                {
                    return LanguageUtil.GetLanguageStr(((DescriptionAttribute)info.GetCustomAttribute(typeof(DescriptionAttribute))).Description);
                }
            }
            return "";
        }
    }
}
