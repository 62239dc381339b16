/*
 * Wraps a report template key; the constructor takes it as name and stores it in Key.
 */
namespace PelriBex.Navitir.Types
{
    public class ReportTemplateID
    {
        public string Key { set; get; }

        public ReportTemplateID(string name)
        {
            this.Key = name;
        }
    }
}
