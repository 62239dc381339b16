namespace PelriBex.NaviTiR.ViewModel.Device.Notice {
    /// <summary>
    /// 诊断日志通知接口
    /// </summary>
    public interface IDiagnosticLoggerNotice {
        /// <summary>
        /// 选择导出路径
        /// </summary>
        string SelectExportPath();
    }
}
