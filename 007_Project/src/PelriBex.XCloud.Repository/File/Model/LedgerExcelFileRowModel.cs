/*
 * Maps localized Excel column headers to the property names of an imported ledger row, and checks
 * an imported row's text fields. Headers are resolved through LanguageUtil once, when the type is
 * first used; a leading '*' marks exactly the four columns that IsValid requires. The second map
 * is a narrower header set without the site and phase columns.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Utils;

namespace PelriBex.XCloud.Repository.File.Model
{
    public class LedgerExcelFileRowModel
    {
        public static readonly Dictionary<string, string> ExcelRowMap;

        public static readonly Dictionary<string, string> ExcelNaviTiRRowMap;

        /// <summary>
        /// Dictionary.Add throws if two resource strings resolve to the same header text, and that
        /// exception makes type initialization fail, so every later use of the class fails too.
        /// </summary>
        static LedgerExcelFileRowModel()
        {
            ExcelRowMap = new Dictionary<string, string>();
            ExcelNaviTiRRowMap = new Dictionary<string, string>();
            ExcelRowMap.Add("*" + LanguageUtil.GetLanguageStr("ResSiteName"), "LedgerName");
            ExcelRowMap.Add("*" + LanguageUtil.GetLanguageStr("ResLocationName"), "LocationName");
            ExcelRowMap.Add("*" + LanguageUtil.GetLanguageStr("ResDeviceName"), "DeviceName");
            ExcelRowMap.Add(LanguageUtil.GetLanguageStr("ResDeviceNo"), "DeviceNo");
            ExcelRowMap.Add(LanguageUtil.GetLanguageStr("ResPhase2"), "Phase");
            ExcelRowMap.Add("*" + LanguageUtil.GetLanguageStr("ResPart2"), "Part");

            ExcelNaviTiRRowMap.Add("*" + LanguageUtil.GetLanguageStr("ResLocationName"), "LocationName");
            ExcelNaviTiRRowMap.Add("*" + LanguageUtil.GetLanguageStr("ResDeviceName"), "DeviceName");
            ExcelNaviTiRRowMap.Add(LanguageUtil.GetLanguageStr("ResDeviceNo"), "DeviceNo");
            ExcelNaviTiRRowMap.Add("*" + LanguageUtil.GetLanguageStr("ResPart2"), "Part");
        }

        public string LedgerName { get; set; }
        public string LocationName { get; set; }
        public string DeviceNo { get; set; }
        public string DeviceName { get; set; }
        public string Phase { get; set; }
        public string Part { get; set; }

        /// <summary>
        /// Each required field must be non-empty, within its TextUtil.GetTextLength limit (48 for
        /// LedgerName, 32 for LocationName and DeviceName, 12 for Part) and made only of Latin
        /// letters, digits, CJK ideographs in U+4E00–U+9FA5 and whitespace; DeviceName's character
        /// class also lists '-' and '#'. For example "Site A1" passes, while "Site_A1" fails on the
        /// underscore. DeviceNo and Phase are not checked.
        /// </summary>
        public bool IsValid()
        {
            //验证site 输入长度 输入合法
            if (string.IsNullOrEmpty(LedgerName) || TextUtil.GetTextLength(LedgerName) > 48 || !Regex.IsMatch(LedgerName, @"^[a-zA-Z0-9\u4e00-\u9fa5\s]{1,48}$", RegexOptions.IgnoreCase))
            {
                return false;
            }
            //验证LocationName 输入长度 输入合法
            if (string.IsNullOrEmpty(LocationName) || TextUtil.GetTextLength(LocationName) > 32 || !Regex.IsMatch(LocationName, @"^[a-zA-Z0-9\u4e00-\u9fa5\s]{1,32}$", RegexOptions.IgnoreCase))
            {
                return false;
            }
            //验证 DeviceName 输入长度 输入合法
            if (string.IsNullOrEmpty(DeviceName) || TextUtil.GetTextLength(DeviceName) > 32 || !Regex.IsMatch(DeviceName, @"^[a-zA-Z0-9\u4e00-\u9fa5-#\s]{1,32}$", RegexOptions.IgnoreCase))
            {
                return false;
            }
            //验证 Part 输入长度 输入合法
            if (string.IsNullOrEmpty(Part) || TextUtil.GetTextLength(Part) > 12 || !Regex.IsMatch(Part, @"^[a-zA-Z0-9\u4e00-\u9fa5\s]{1,12}$", RegexOptions.IgnoreCase))
            {
                return false;
            }
            //验证LedgerName,LocationName,DeviceName,Part不能为空
            return !string.IsNullOrEmpty(LedgerName) && !string.IsNullOrEmpty(LocationName)  && !string.IsNullOrEmpty(DeviceName) && !string.IsNullOrEmpty(Part);
        }
    }
}
