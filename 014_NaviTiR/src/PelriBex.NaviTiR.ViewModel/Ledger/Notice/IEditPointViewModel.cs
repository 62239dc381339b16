namespace PelriBex.NaviTiR.ViewModel.Ledger.Notice {
    /// <summary>
    /// 编辑测试点名称视图模型接口
    /// </summary>
    public interface IEditPointViewModel {
        /// <summary>
        /// 编辑测试点属性
        /// </summary>
        string EditPoint { get; set; }

        /// <summary>
        /// 显示消息
        /// </summary>
        /// <param name="message">显示的消息</param>
        void ShowMessage(string message);
    }
}
