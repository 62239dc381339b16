/*
 * Plain holder pairing a template Key and ReportType with English and Chinese package names,
 * chosen by UI language.
 */
namespace PelriBex.XCloud.Report.Model
{
    /// <summary>
    /// 报表模板英文ReportKey和中文ReportKey对应实体
    /// </summary>
    public class ReportTranslate
    {
        public ReportTranslate()
        { }

        public string Key { get; set; }
        public int ReportType { get; set; }
        public string English { get; set; }
        public string Chinese { get; set; }
    }
}
