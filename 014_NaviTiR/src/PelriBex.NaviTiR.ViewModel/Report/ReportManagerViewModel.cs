/*
 * Lists report templates and generates a report from the selected one into a Word file the user
 * picks. The constructor binds the controller to this view model, and templates arrive through the
 * write-only ReportTemplateList. The view model wraps them as numbered rows and selects the first
 * row by default. A selection change rebuilds the selected template from the clicked row.
 * GenerateCommand asks for a save path and only then calls the controller, which can read the
 * choices through SelectReportTemplateVO and SelectedPath.
 */
using PelriBex.Navitir.Controller.Report;
using PelriBex.Navitir.Controller.VO.Report;
using PelriBex.Navitir.Controller.ViewModel.Report;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Report.Model;
using PelriBex.NaviTiR.ViewModel.Report.Notice;
using PelriBex.LanguageUtils;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Report
{
    public partial class ReportManagerViewModel : BaseViewModel, IReportManagerViewModel
    {
        private ReportManagerBaseController controller;
        private IReportManagerNotice viewNotice;

        /// <summary>
        /// Null until the first non-empty list arrives or a row is selected; while it is null,
        /// Generate does nothing.
        /// </summary>
        private ReportTemplateVO selectReportTemplateVO;

        private String selectedPath;


        private List<ReportTemplateModel> reportTemplateModelList;

        public ReportManagerViewModel(ReportManagerBaseController controller, IReportManagerNotice viewNotice)
        {
            this.controller = controller;
            this.viewNotice = viewNotice;
            controller.BindView(this);
        }

        public List<ReportTemplateVO> ReportTemplateList
        {
            set
            {
                reportTemplateModelList = new List<ReportTemplateModel>();
                // Index is read before Add, so numbering starts at 1: three templates become rows
                // 1, 2 and 3. The incoming list must not be null.
                value.ForEach(o => { reportTemplateModelList.Add(new ReportTemplateModel() { Index = reportTemplateModelList.Count + 1, Key = o.Key, Name = o.Name, CreateDate = o.CreateDate }); });
                this.ReportTemplateModelList = reportTemplateModelList;
            }
        }

        public ReportTemplateVO SelectReportTemplateVO
        {
            get { return selectReportTemplateVO; }
        }
        public string SelectedPath
        {
            get { return selectedPath; }
        }

        public void ShowMessage(string message)
        {
            this.viewNotice.ShowInformation(message);
        }

        public List<ReportTemplateModel> ReportTemplateModelList
        {
            get { return reportTemplateModelList; }
            set
            {
                reportTemplateModelList = value;
                // An empty list leaves any earlier selection in place instead of clearing it.
                if (value.Count > 0)
                {
                    selectReportTemplateVO = new ReportTemplateVO() { Key = reportTemplateModelList[0].Key, Name = reportTemplateModelList[0].Name, CreateDate = reportTemplateModelList[0].CreateDate };
                }
                OnPropertyChanged("ReportTemplateModelList");
            }
        }

        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                    {
                        controller.LoadData();
                    });
            }
        }

        public ICommand SelectedCellsChangedCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                    {
                        ReportTemplateModel selectModel = obj as ReportTemplateModel;
                        // Expects the command parameter to be a ReportTemplateModel row. The
                        // selection becomes a new VO copied from that row, not the row itself.
                        this.selectReportTemplateVO = new ReportTemplateVO() { Key = selectModel.Key, Name = selectModel.Name, CreateDate = selectModel.CreateDate };
                    });
            }
        }
        public ICommand GenerateCommand
        {
            get
            {
                return new DelegateCommand(Generate);
            }
        }
        /// <summary>
        /// 选择保存的报告文件后生成报告
        /// </summary>
        private void Generate(object obj)
        {
            // The previous path, or an empty string the first time, seeds the dialog, which
            // filters for .docx files.
            string path = viewNotice.ShowSaveFileDialog(selectedPath ?? "", LanguageUtil.GetLanguageStr("ResPointInspectionReport"), "Word|*.docx");
            if (string.IsNullOrEmpty(path) || selectReportTemplateVO == null)
            {
                return;
            }
            // Stored before the controller call, so SelectedPath already holds the new file during
            // generation and becomes the dialog's starting path next time.
            selectedPath = path;
            controller.GerenateReport();
        }
        public ICommand MouseDoubleClickCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                    {
                        // Opens the template selection form with a new controller created by the
                        // current one.
                        viewNotice.OpenReportTemplateSelectForm(controller.CreateReportTemplateViewController());
                    });
            }
        }
    }
}
