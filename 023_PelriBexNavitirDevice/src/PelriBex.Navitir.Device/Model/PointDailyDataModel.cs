using System.Collections.Generic;

namespace PelriBex.Navitir.Device.Model
{
    /// <summary>
    ///     检测点每日添加模型对象
    /// </summary>
    public class PointDailyDataModel
    {
        /// <summary>
        ///     构造函数初始化
        /// </summary>
        /// <param name="pointId">检测点编号</param>
        /// <param name="itemList">检测明细列表</param>
        public PointDailyDataModel(string pointId, List<DailyItemDataModel> itemList)
        {
            this.PointID = pointId;
            this.DailyItemDataList = itemList;
        }

        /// <summary>
        ///     检测点编号
        /// </summary>
        public string PointID { get; private set; }

        /// <summary>
        ///     检测明细模型列表
        /// </summary>
        public List<DailyItemDataModel> DailyItemDataList { get; private set; }
    }
}
