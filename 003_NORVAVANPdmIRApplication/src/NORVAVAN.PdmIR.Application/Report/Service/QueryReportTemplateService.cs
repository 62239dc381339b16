/*
 * Reads report templates from the repository, resolved through the IoC helper at construction, and
 * converts them to DTOs with TemplateConverter.
 */
using NORVAVAN.PdmIR.Application.Report.Converter;
using NORVAVAN.PdmIR.Application.DTO;
using NORVAVAN.PdmIR.Domain.Report.Entity;
using NORVAVAN.PdmIR.Domain.Report.Repository;
using PelriBex.Navitir.Types;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Report.Service
{
    public class QueryReportTemplateService
    {
        private readonly IReportTemplateRepository reportTemplateRepository;
        public QueryReportTemplateService()
        {
            this.reportTemplateRepository = NORVAVAN.PdmIR.Domain.IoCHelper.GetInstance<IReportTemplateRepository>();
        }

        public List<ReportTemplateDTO> QueryList(ReportType reportType)
        {
            // Returns every template of the given report type as a list of DTOs, in repository
            // order.
            return TemplateConverter.ToTemplateDTO(this.reportTemplateRepository.QueryList(reportType));
        }

        public ReportTemplateDTO GetReport(ReportTemplateID templateID) 
        {
            // Looks up one template by ID and converts it to a single DTO.
            return TemplateConverter.ToTemplateDTO(this.reportTemplateRepository.GetReportTemplate(templateID));
        }
    }
}
