/*
 * Carries the single input, a site name, for adding a site.
 */
namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public class AddSiteVO
    {
        /// <summary>
        /// 站点名
        /// </summary>
        public string SiteName
        {
            get;
            set;
        }
    }
}
