/*
 * Window for the diagnostic log; its view model calls back through SelectExportPath to ask where
 * to export.
 */
using PelriBex.Navitir.BaseUIV2;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using PelriBex.LanguageUtils;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PelriBex.NaviTiR.View.Device {
    /// <summary>
    /// DiagnosticLoggerForm.xaml 的交互逻辑
    /// </summary>
    public partial class DiagnosticLoggerForm : BaseCustomWindow,IDiagnosticLoggerNotice {
        public DiagnosticLoggerForm() {
            InitializeComponent();
            this.DataContext = new DiagnosticLoggerViewModel(this);
        }

        #region IDiagnosticLoggerNotice 接口

        /// <summary>
        /// Shows a save dialog filtered to .txt and titled from the ResExport language string,
        /// suggesting today's date in yyyy-MM-dd form as the file name.
        /// </summary>
        public string SelectExportPath() => ShowSaveFileDialog($"{DateTime.Now.ToString("yyyy-MM-dd")}.txt", LanguageUtil.GetLanguageStr("ResExport"), "*.txt|*.txt");
        #endregion
    }
}
