/*
 * Describes one ledger: its ID, name, optional creation date, point count and a nullable count of
 * points with a template, plus an int count for each status level.
 */
using System;

namespace PelriBex.Navitir.WebApp.Overview.ViewModel
{
    /*
     * 台账信息实体类
     */
    public class LedgerInfoModel
    {
        public string LedgerID { get; set; }//台账ID

        public string Name { get; set; }//台账名称

        public DateTime? CreateDate { get; set; }//创建日期

        public int PointCount { get; set; }//测点数量

        public int? HaveModelCount { get; set; }//具备模板数量

        public int Attention { get; set; }//关注数

        public int General { get; set; }//一般数

        public int Emergency { get; set; }//严重数

        public int Critical { get; set; }//危急数

        public int Normal { get; set; }//正常数

        public int Unknown { get; set; }//未知数
    }
}
