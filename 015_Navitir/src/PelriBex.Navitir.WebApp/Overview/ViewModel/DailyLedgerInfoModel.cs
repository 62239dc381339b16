/*
 * Summarises one ledger for a day: a list of per-point entries, plus ledger-wide counts for each
 * status level stored as long, and a nullable point count.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Overview.ViewModel
{
    public class DailyLedgerInfoModel
    {
        public List<DailyPointInfoModel> DailyPointInfoList { get; set; } = new List<DailyPointInfoModel>();

        public long? PointCount { get; set; }//测点量

        public long Attention { get; set; }//关注

        public long General { get; set; }//一般

        public long Emergency { get; set; }//严重

        public long Critical { get; set; }//危急

        public long Normal { get; set; }//正常

        public long Unknown { get; set; }//未知
    }
}
