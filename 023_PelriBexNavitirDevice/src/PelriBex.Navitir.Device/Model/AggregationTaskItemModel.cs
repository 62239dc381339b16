/*
 * Groups one TaskItemModel with its ROI list and its ex-model list. The constructor gives both
 * lists a value, so they are non-null after construction. The ROI list keeps the caller's own list
 * when one is given. AddExModels later swaps in a whole new ex-model list.
 */
using System.Collections.Generic;
using PelriBex.NaviT.DataBase.Device.Model;

namespace PelriBex.Navitir.Device.Model
{
    /// <summary>
    ///     聚合TaskItem模型对象
    /// </summary>
    public class AggregationTaskItemModel
    {
        /// <summary>
        ///     构造函数初始化
        /// </summary>
        /// <param name="taskItemModel">TaskItem模型对象</param>
        /// <param name="taskItemRoiModels">TaskItemROI模型对象列表</param>
        public AggregationTaskItemModel(TaskItemModel taskItemModel, List<TaskItemROIModel> taskItemRoiModels)
        {
            // The empty default covers a null ROI argument.
            this.TaskItemRoiModels = new List<TaskItemROIModel>();
            this.TaskItemExModels = new List<TaskItemExsModel>();
            this.TaskItemModel = taskItemModel;
            // The caller's list reference is stored rather than copied, so changes on either side
            // are shared.
            if (taskItemRoiModels != null)
                this.TaskItemRoiModels = taskItemRoiModels;
        }

        /// <summary>
        ///     TaskItem模型对象
        /// </summary>
        public TaskItemModel TaskItemModel { get; private set; }

        /// <summary>
        ///     TaskItemROI模型对象列表
        /// </summary>
        public List<TaskItemROIModel> TaskItemRoiModels { get; private set; }

        /// <summary>
        ///     TaskItemEx模型对象列表
        /// </summary>
        public List<TaskItemExsModel> TaskItemExModels { get; private set; }

        /// <summary>
        ///     添加TaskItemEx
        /// </summary>
        /// <param name="TaskItemExModels">TaskItemEx列表</param>
        public void AddExModels(List<TaskItemExsModel> TaskItemExModels)
        {
            // This replaces the list rather than appending to it. Earlier entries are dropped, and
            // a null argument leaves the property null.
            this.TaskItemExModels = TaskItemExModels;
        }
    }
}
