/*
 * Carries the task item aggregates and daily item records that ReportDataRepositoryImpl gathers
 * for one point and time range, handed together to the report converter.
 */
using System.Collections.Generic;

namespace PelriBex.XCloud.Repository.Model
{
    public class ReportDataModel
    {
        public List<AggregationTaskItemModel> AggregationTaskItemModelList { get; set; }

        public List<DailyItemDataModel> DailyItemDataModelList { get; set; }

        public ReportDataModel(List<AggregationTaskItemModel> aggregationTaskItemModelList, List<DailyItemDataModel> dailyItemDataModelList)
        {
            AggregationTaskItemModelList = aggregationTaskItemModelList;
            DailyItemDataModelList = dailyItemDataModelList;
        }
    }
}
