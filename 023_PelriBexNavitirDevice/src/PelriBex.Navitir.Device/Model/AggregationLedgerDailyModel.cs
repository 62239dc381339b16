/*
 * Holds one ledger's daily inspection data as a list of per-point models. AddPointDailyDataModel
 * ignores null and replaces an entry that has the same PointID instead of appending a second one.
 * The list itself is publicly mutable, so adding to it directly skips this replacement rule.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.Device.Model
{
    /// <summary>
    ///     聚合计划每日检测数据
    /// </summary>
    public class AggregationLedgerDailyModel
    {
        /// <summary>
        ///     构造函数初始化
        /// </summary>
        /// <param name="ledgerId">计划编号</param>
        public AggregationLedgerDailyModel(string ledgerId)
        {
            this.LedgerID = ledgerId;
            this.PointDailyDataModelList = new List<PointDailyDataModel>();
        }

        /// <summary>
        ///     计划编号
        /// </summary>
        public string LedgerID { get; private set; }

        /// <summary>
        ///     聚合每日检测点数据
        /// </summary>
        public List<PointDailyDataModel> PointDailyDataModelList { get; private set; }

        /// <summary>
        ///     添加每个检测点对应的检测数据
        /// </summary>
        /// <param name="pointDailyDataModel"></param>
        public void AddPointDailyDataModel(PointDailyDataModel pointDailyDataModel)
        {
            if (pointDailyDataModel == null)
                return;
            // string.Equals is ordinal and case-sensitive, and two null PointIDs count as equal.
            // For example, adding "A" and then "A" again leaves one entry, which is the second
            // model.
            int index = this.PointDailyDataModelList.FindIndex(a =>
                string.Equals(a.PointID, pointDailyDataModel.PointID));
            if (index >= 0)
                this.PointDailyDataModelList[index] = pointDailyDataModel;
            else
                this.PointDailyDataModelList.Add(pointDailyDataModel);
        }
    }
}
