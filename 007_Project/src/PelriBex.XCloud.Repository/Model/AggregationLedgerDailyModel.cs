/*
 * Collects one ledger's daily point data. AddPointDailyDataModel keeps at most one entry per
 * PointID: it ignores null, replaces an entry with the same PointID in place, and otherwise
 * appends.
 */
using System.Collections.Generic;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.Model
{
    public class AggregationLedgerDailyModel
    {
        public string LedgerID { get; private set; }
        public List<PointDailyDataModel> PointDailyDataModelList { get; private set; }

        public AggregationLedgerDailyModel(string ledgerId)
        {
            this.LedgerID = ledgerId;
            this.PointDailyDataModelList = new List<PointDailyDataModel>();
        }

        public void AddPointDailyDataModel(PointDailyDataModel pointDailyDataModel)
        {
            if (pointDailyDataModel == null)
            {
                return;
            }
            // This is an ordinal string match, so two null PointIDs also match; adding A2 to [A1,
            // B] gives [A2, B] and the count stays two.
            int index = this.PointDailyDataModelList.FindIndex(a => { return string.Equals(a.PointID, pointDailyDataModel.PointID); });
            if (index >= 0)
            {
                this.PointDailyDataModelList[index] = pointDailyDataModel;
            }
            else
            {
                this.PointDailyDataModelList.Add(pointDailyDataModel);
            }
        }
    }
}
