/*
 * Bundles a task item with its TaskItemRoiModel and TaskItemExModel records, built per item by
 * ReportDataRepositoryImpl. A null ROI list becomes empty, and the Ex list starts empty.
 */
using System.Collections.Generic;
using PelriBex.XCloud.Repository.DataBase.Model;
using NORVAVAN.PdmIR.Domain.Task.Entity;

namespace PelriBex.XCloud.Repository.Model
{
    public class AggregationTaskItemModel
    {
        public TaskItemModel TaskItemModel { get; private set; }
        public List<TaskItemRoiModel> TaskItemRoiModels { get; private set; }

        public List<TaskItemExModel> TaskItemExModels { get; private set; }

        public AggregationTaskItemModel(TaskItemModel taskItemModel, List<TaskItemRoiModel> taskItemRoiModels)
        {
            TaskItemRoiModels = new List<TaskItemRoiModel>();
            TaskItemModel = taskItemModel;
            if (taskItemRoiModels != null)
            {
                TaskItemRoiModels = taskItemRoiModels;
            }

            TaskItemExModels = new List<TaskItemExModel>();
        }

        public void AddExModels(List<TaskItemExModel> TaskItemExModels)
        {
            // Replaces the whole list rather than appending, so the complete set must be passed in
            // one call; null is stored as is.
            this.TaskItemExModels = TaskItemExModels;
        }
    }
}
