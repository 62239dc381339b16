namespace PelriBex.NaviTiR.ViewModel.Overview.Model {
    /// <summary>
    /// 界面类型
    /// </summary>
    public enum FormType {
        /// <summary>
        /// 趋势图界面
        /// </summary>
        TrendChart = 0,
        /// <summary>
        /// 巡检记录界面
        /// </summary>
        Record = 1,
    }
}
