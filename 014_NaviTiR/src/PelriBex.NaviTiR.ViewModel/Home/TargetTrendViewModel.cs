/*
 * Backs the WPF target trend view for one test point. The constructor binds it to a
 * TargetController, and its commands pass load, record, chart export and data export requests to
 * that controller. The controller then calls back through ITargetTrendViewModel to push data and
 * ask for dialogs. Message boxes and the save dialog go to the IBaseNotice, and chart images are
 * written through the saveImage callback.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Main;
using PelriBex.Navitir.Controller.ViewModel.Main;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.View.Home;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Home
{
    /// <summary>
    /// 测温点各测温目标的缺陷统计（趋势）
    /// </summary>
    public class TargetTrendViewModel : BaseViewModel, ITargetTrendViewModel
    {
        private TargetController controller;
        private IBaseNotice viewNotice;
        private Action<string> saveImage;
        private List<TargetVO> targets;
        private string siteName;
        private string bay;
        private string equipment;
        private string testPoint;
        private string sumCount;
        private string defectResult;

        /// <summary>
        /// Binds this instance to the controller so the controller can push data and request
        /// dialogs. viewNotice provides message and file dialogs, and saveImage writes the chart to
        /// a file.
        /// </summary>
        public TargetTrendViewModel(TargetController controller, IBaseNotice viewNotice, Action<string> saveImage)
        {
            this.controller = controller;
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
            this.saveImage = saveImage;
        }

        public List<TargetVO> Targets { get { return targets; } set { targets = value; OnPropertyChanged("Targets"); } }

        /// <summary>
        /// Write-only name required by ITargetTrendViewModel; it goes through Targets so the change
        /// notification still fires.
        /// </summary>
        public List<TargetVO> targetList { set { this.Targets = value; } }

        public string SiteName { get { return siteName; } set { siteName = value; OnPropertyChanged("SiteName"); } }

        public string Bay { get { return bay; } set { bay = value; OnPropertyChanged("Bay"); } }

        public string Equipment { get { return equipment; } set { equipment = value; OnPropertyChanged("Equipment"); } }

        public string TestPoint { get { return testPoint; } set { testPoint = value; OnPropertyChanged("TestPoint"); } }

        public string SumCount { get { return sumCount; } set { sumCount = value; OnPropertyChanged("SumCount"); } }

        public string DefectResult { get { return defectResult; } set { defectResult = value; OnPropertyChanged("DefectResult"); } }

        /// <summary>
        /// The tooltip values and IsReadOnly are plain auto-properties and raise no change
        /// notification, so a bound view only sees new values when it reads them again.
        /// </summary>
        public string TipDate { get; set; }
        public string TipWeather { get; set; }
        public string TipWindSpeed { get; set; }
        public string TipTemperature { get; set; }
        public string TipHumidity { get; set; }
        public string TipDistance { get; set; }
        public bool TipShoudShow { get; set; }

        public bool IsReadOnly { set; get; }

        public string Filter
        {
            get { return "PNG|*.png"; }
        }

        /// <summary>
        /// Suggested export name built from four parts: SiteName A, Bay B, Equipment C and
        /// TestPoint D give A_B_C_D. A null part is joined as empty, so a null Bay gives A__C_D.
        /// </summary>
        public string FileName
        {
            get { return this.SiteName + "_" + this.Bay + "_" + this.Equipment + "_" + this.TestPoint; }
        }

        /// <summary>
        /// Each getter builds a new DelegateCommand on every read, and all of the work runs in the
        /// controller.
        /// </summary>
        public ICommand LoadCommand { get { return new DelegateCommand(obj => this.controller.LoadData()); } }

        public ICommand RecordCommand { get { return new DelegateCommand(obj => this.controller.ShowTaskRecord()); } }

        public ICommand ExportChartCommand { get { return new DelegateCommand(obj => this.controller.ExportChart()); } }

        public ICommand ExportDataCommand { get { return new DelegateCommand(obj => this.controller.ExportPartData()); } }

        public void ExportSucceed()
        {
            this.viewNotice.ShowInformation(LanguageUtil.GetLanguageStr("ResExportSucess"));
        }

        public void ExportFailed(string message)
        {
            this.viewNotice.ShowError(message);
        }

        public string ShowSaveFileDialog(string fileName, string title, string filter)
        {
            return this.viewNotice.ShowSaveFileDialog(fileName, title, filter);
        }

        public void OpenTaskItemRecordForm(InspectionItemRecordBaseController controller)
        {
            // Opens the record form modally. Owner is set only when viewNotice is a Window;
            // otherwise the as cast yields null and the form has no owner.
            new TaskItemRecordForm(controller) { Owner = this.viewNotice as Window }.ShowDialog();
        }

        public void SaveImage(string fileName)
        {
            this.saveImage(fileName);
        }

        public void ShowMessage(string message)
        {
            this.viewNotice.ShowInformation(message);
        }
    }
}
