using System.Collections.Generic;
using PelriBex.NaviT.DataBase.Device.Model;

namespace PelriBex.Navitir.Device.Model
{
    /// <summary>
    ///     聚合Task对象
    /// </summary>
    public class AggregationTaskModel
    {
        /// <summary>
        ///     构造函数初始化
        /// </summary>
        /// <param name="taskModel">Task对象</param>
        /// <param name="itemList">TaskItem列表</param>
        public AggregationTaskModel(TaskModel taskModel, List<AggregationTaskItemModel> itemList)
        {
            this.TaskModel = taskModel;
            this.AggItemList = itemList;
        }

        /// <summary>
        ///     Task对象
        /// </summary>
        public TaskModel TaskModel { get; private set; }

        /// <summary>
        ///     TaskItem列表
        /// </summary>
        public List<AggregationTaskItemModel> AggItemList { get; private set; }
    }
}
