namespace PelriBex.NaviTiR.ViewModel.Overview.Model {
    /// <summary>
    /// 选择查询条件
    /// </summary>
    public enum DateType {
        /// <summary>
        /// 什么都不选
        /// </summary>
        UnAll = -1,
        /// <summary>
        /// 全部
        /// </summary>
        All = 0,
        /// <summary>
        /// 今天
        /// </summary>
        Today = 1,
        /// <summary>
        /// 本周一
        /// </summary>
        ThisWeek = 2,
        /// <summary>
        /// 本月
        /// </summary>
        ThisMonth = 3,
        /// <summary>
        /// 今年
        /// </summary>
        ThisYear = 4,
    }
}
