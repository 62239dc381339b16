/*
 * Translates between DefectType values and localized display text via LanguageUtil resource keys.
 * GetDefectDescribe turns a value into text, and GetDefectType turns that text back by comparing
 * it with each key's localized string, so both methods must use the same key for each value.
 */
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
namespace PelriBex.Navitir.TypeConverter
{
    public static class DefectTypeConvert
    {
        /// <summary>
        /// 根据缺陷Type获取顶替information
        /// </summary>
        public static string GetDefectDescribe(DefectType defectType)
        {
            // Unknown and any value not listed fall to default, giving the "ResUnknow" text.
            switch (defectType)
            {
                case DefectType.OK: return LanguageUtil.GetLanguageStr("ResNormal");
                case DefectType.Attention:return LanguageUtil.GetLanguageStr("ResAttention"); ;
                case DefectType.General: return LanguageUtil.GetLanguageStr("ResGeneralDefect");
                // Critical and Emergency use the keys "ResSevere" and "ResCritical" respectively,
                // the same pairing GetDefectType reverses.
                case DefectType.Critical: return LanguageUtil.GetLanguageStr("ResSevere");
                case DefectType.Emergency: return LanguageUtil.GetLanguageStr("ResCritical");
                default: return LanguageUtil.GetLanguageStr("ResUnknow");

            }
        }
        /// <summary>
        /// 根据缺陷information获取顶替的Defect type
        /// </summary>
        public static DefectType GetDefectType(string defectTypeDescribe)
        {
            // The comparison is exact and case-sensitive against the current language's text, so
            // text produced under another language returns Unknown.
            if (defectTypeDescribe == LanguageUtil.GetLanguageStr("ResCritical"))
                return DefectType.Emergency;
            else if (defectTypeDescribe == LanguageUtil.GetLanguageStr("ResSevere"))
                return DefectType.Critical;
            else if (defectTypeDescribe == LanguageUtil.GetLanguageStr("ResGeneralDefect"))
                return DefectType.General;
            else if (defectTypeDescribe == LanguageUtil.GetLanguageStr("ResNormal"))
                return DefectType.OK;
            else if (defectTypeDescribe == LanguageUtil.GetLanguageStr("ResAttention"))
                return DefectType.Attention;
            else
                return DefectType.Unknown;
        }
    }
}
