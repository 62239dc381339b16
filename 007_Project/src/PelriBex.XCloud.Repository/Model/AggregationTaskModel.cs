/*
 * Groups a task record with its aggregated items; the constructor stores the given list as is, so
 * a null list stays null.
 */
using System.Collections.Generic;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.Model
{
    public class AggregationTaskModel
    {
        public TaskModel TaskModel { get; private set; }

        public List<AggregationTaskItemModel> AggItemList { get; private set; }

        public AggregationTaskModel(TaskModel taskModel, List<AggregationTaskItemModel> itemList)
        {
            this.TaskModel = taskModel;
            this.AggItemList = itemList;
        }
    }
}
