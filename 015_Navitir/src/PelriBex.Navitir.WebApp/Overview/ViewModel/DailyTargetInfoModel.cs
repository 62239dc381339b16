/*
 * Holds overall int counts for each status level, alongside a list of named per-target counts.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Overview.ViewModel
{
    public class DailyTargetInfoModel
    {
        /// <summary>
        /// Starts as an empty list, so callers can add entries without first checking for null.
        /// </summary>
        public List<DailyPointTargetInfoModel> DailyPointTargetInfoList { get; set; } = new List<DailyPointTargetInfoModel>();

        public int Attention { get; set; }//关注

        public int General { get; set; }//一般

        public int Emergency { get; set; }//严重

        public int Critical { get; set; }//危急

        public int Normal { get; set; }//正常

        public int Unknown { get; set; }//未知
    }
}
