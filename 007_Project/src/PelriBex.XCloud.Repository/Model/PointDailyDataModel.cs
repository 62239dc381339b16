/*
 * Groups the daily item records of one point under its ID; AggregationLedgerDailyModel holds
 * these, one per PointID. The list is stored as given and can be null.
 */
using System.Collections.Generic;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.Model
{
    /// <summary>
    /// 巡视点的日常巡视数据
    /// </summary>
    public class PointDailyDataModel
    {
        /// <summary>
        /// 巡视点的ID
        /// </summary>
        public string PointID { get; private set; }
        /// <summary>
        /// 巡视点相关的记录列表
        /// </summary>
        public List<DailyItemDataModel> DailyItemDataList { get; private set; }

        public PointDailyDataModel(string pointId, List<DailyItemDataModel> itemList)
        {
            this.PointID = pointId;
            this.DailyItemDataList = itemList;
        }
    }
}
