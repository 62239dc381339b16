/*
 * Pairs a database-layer detail record with its list of temperature-box ROI records. Both are
 * stored as given, with no null checks. The record type must be fully qualified, because inside
 * this namespace the simple name resolves to this class.
 */
using System.Collections.Generic;
using PelriBex.NaviT.DataBase.Device.Model;

namespace PelriBex.Navitir.Device.Model
{
    /// <summary>
    ///     检测明细数据
    /// </summary>
    public class DailyItemDataModel
    {
        /// <summary>
        ///     构造函数初始化
        /// </summary>
        /// <param name="dailyModel">检测明细数据模型</param>
        /// <param name="targetModels">测温框数据列表</param>
        public DailyItemDataModel(PelriBex.NaviT.DataBase.Device.Model.DailyItemDataModel dailyModel,
            List<DailyItemROIModel> targetModels)
        {
            this.DailyModel = dailyModel;
            // TargetModels can be null if the caller passes null.
            this.TargetModels = targetModels;
        }

        /// <summary>
        ///     检测明细数据模型
        /// </summary>
        public PelriBex.NaviT.DataBase.Device.Model.DailyItemDataModel DailyModel { get; private set; }

        /// <summary>
        ///     测温框数据列表
        /// </summary>
        public List<DailyItemROIModel> TargetModels { get; private set; }
    }
}
