/*
 * Lists a report template by key, name and creation date as text.
 */
namespace PelriBex.Navitir.Controller.VO.Report
{
    public class ReportTemplateVO
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public string CreateDate { get; set; }
    }
}
