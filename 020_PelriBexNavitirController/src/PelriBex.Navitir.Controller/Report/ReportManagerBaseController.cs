/*
 * Shared base for report-manager screens: it loads the report templates of one report type into a
 * bound view, opens a preview of a template, and imports template files. Each subclass fixes the
 * type number in its constructor, and that number is passed to the template query service. The
 * view must be bound with BindView before LoadData, CreateReportTemplateViewController or Import,
 * since all three read or write it. Subclasses supply the two generation methods and use the
 * inherited view and generation service.
 */
using PelriBex.Navitir.Controller.ViewModel.Report;
using PelriBex.Navitir.Controller.VO.Report;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.DTO;
using NORVAVAN.PdmIR.Application.Report.Service;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.Report
{
    public abstract class ReportManagerBaseController
    {
        private int reportType;
        protected IReportManagerViewModel view;
        private List<ReportTemplateDTO> reportTemplateDTOs;
        private NORVAVAN.PdmIR.Application.Report.Service.QueryReportTemplateService queryReportTemplateService = new NORVAVAN.PdmIR.Application.Report.Service.QueryReportTemplateService();
        protected NORVAVAN.PdmIR.Application.Service.Report.GenerateReportService generateReportService = new NORVAVAN.PdmIR.Application.Service.Report.GenerateReportService();
        public ReportManagerBaseController(int reportType)
        {
            this.reportType = reportType;
        }
        public void BindView(IReportManagerViewModel view)
        {
            this.view = view;
        }
        public void LoadData()
        {
            var reportTemplateVOs = new List<ReportTemplateVO>();
            // The DTOs are kept in the field as well as mapped to VOs. Each VO keeps the raw
            // template name as Key and shows the language-table text for that name.
            reportTemplateDTOs = queryReportTemplateService.QueryList(new ReportType(reportType));
            reportTemplateDTOs.ForEach(template => {
                reportTemplateVOs.Add(new ReportTemplateVO()
                {
                    Key = template.Name,
                    Name = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr(template.Name),
                    CreateDate = template.CreateDate
                });
            });
            view.ReportTemplateList = reportTemplateVOs;
        }

        public ReportTemplateViewController CreateReportTemplateViewController()
        {
            // Needs a selected template in the view. Its Key, the template name, becomes the ID
            // the service uses to look up the report.
            var templateID = new ReportTemplateID(view.SelectReportTemplateVO.Key);
            return new ReportTemplateViewController(queryReportTemplateService.GetReport(templateID));
        }


        public void Import(string filePath)
        {
            var result = (new ImportReportTemplateService()).Import(filePath);
            // On success the list is reloaded so the imported template appears. On failure the
            // service's message is shown and the list is left as it was.
            if (result.IsSuccess)
            {
                //导入成功
                this.LoadData();
            }
            else {
                view.ShowMessage(result.Message);
            }
        }

        public abstract void GerenateReport();

        public abstract void GerenateReportOrder();
    }
}
