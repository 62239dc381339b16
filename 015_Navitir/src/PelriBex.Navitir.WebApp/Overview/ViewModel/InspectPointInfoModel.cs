/*
 * Records one measuring point's ID with an int count for each status level.
 * LedgerInspectPointInfoModel keeps a list of these.
 */
namespace PelriBex.Navitir.WebApp.Overview.ViewModel
{
    public class InspectPointInfoModel
    {
        public string PointID { get; set; }//测点ID

        public int Attention { get; set; }//关注数

        public int General { get; set; }//一般数

        public int Emergency { get; set; }//严重数

        public int Critical { get; set; }//危急数

        public int Normal { get; set; }//正常数

        public int Unknown { get; set; }//未知数
    }
}
