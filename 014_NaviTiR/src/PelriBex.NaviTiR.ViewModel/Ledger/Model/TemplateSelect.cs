namespace PelriBex.NaviTiR.ViewModel.Ledger.Model {
    /// <summary>
    /// 模板是否选择
    /// </summary>
    public enum TemplateSelect {
        /// <summary>
        /// 所有
        /// </summary>
        All = 0,
        /// <summary>
        /// 使用模板的设备
        /// </summary>
        Template = 1,
        /// <summary>
        /// 未使用模板的设备
        /// </summary>
        UnTemplate = 2,
    }
}
