/*
 * Carries a ledger's ID, name, optional creation date and status-level counts, together with a
 * list of its inspected points.
 */
using System;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Overview.ViewModel
{
    public class LedgerInspectPointInfoModel
    {
        public string LedgerID { get; set; }//台账ID

        public string Name { get; set; }//台账名称

        public DateTime? CreateDate { get; set; }//创建日期

        public int Attention { get; set; }//关注数

        public int General { get; set; }//一般数

        public int Emergency { get; set; }//严重数

        public int Critical { get; set; }//危急数

        public int Normal { get; set; }//正常数

        public int Unknown { get; set; }//未知数

        /// <summary>
        /// Starts empty, so a ledger with no points has an empty list rather than null unless it is
        /// replaced.
        /// </summary>
        public List<InspectPointInfoModel> InspectPointInfoList { get; set; } = new List<InspectPointInfoModel>();
    }
}
