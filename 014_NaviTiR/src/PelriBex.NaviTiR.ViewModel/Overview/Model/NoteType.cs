using System.ComponentModel;

namespace PelriBex.NaviTiR.ViewModel.Overview.Model {
    /// <summary>
    /// 检测说明类型  台账 区域 设备
    /// </summary>
    public enum NoteType {
        /// <summary>
        /// 台账
        /// </summary>
        [Description("站点")]
        Ledger = 0,
        /// <summary>
        /// 区域
        /// </summary>
        [Description("区域")]
        Bay = 1,
        /// <summary>
        /// 设备
        /// </summary>
        [Description("设备")]
        Device = 2,
    }
}
