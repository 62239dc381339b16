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
            switch (defectType)
            {
                case DefectType.ORNORMAL: return LanguageUtil.GetLanguageStr("ResNormal");
                case DefectType.ORATTENTION:return LanguageUtil.GetLanguageStr("ResAttention"); ;
                case DefectType.ORTYPEI: return LanguageUtil.GetLanguageStr("ResGeneralDefect");
                case DefectType.ORTYPEII: return LanguageUtil.GetLanguageStr("ResSevere");
                case DefectType.ORTYPEIII: return LanguageUtil.GetLanguageStr("ResCritical");
                default: return LanguageUtil.GetLanguageStr("ResUnknow");

            }
        }
        /// <summary>
        /// 根据缺陷information获取顶替的Defect type
        /// </summary>
        public static DefectType GetDefectType(string defectTypeDescribe)
        {
            if (defectTypeDescribe == LanguageUtil.GetLanguageStr("ResCritical"))
                return DefectType.ORTYPEIII;
            else if (defectTypeDescribe == LanguageUtil.GetLanguageStr("ResSevere"))
                return DefectType.ORTYPEII;
            else if (defectTypeDescribe == LanguageUtil.GetLanguageStr("ResGeneralDefect"))
                return DefectType.ORTYPEI;
            else if (defectTypeDescribe == LanguageUtil.GetLanguageStr("ResNormal"))
                return DefectType.ORNORMAL;
            else if (defectTypeDescribe == LanguageUtil.GetLanguageStr("ResAttention"))
                return DefectType.ORATTENTION;
            else
                return DefectType.ORERROR;
        }
    }
}
