/*
 * Report template store: list templates of one ReportType, fetch one by ReportTemplateID, or
 * import one from a file path, returning a Result.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Report.Entity;

namespace NORVAVAN.PdmIR.Domain.Report.Repository
{
    public interface IReportTemplateRepository
    {
        List<ReportTemplate> QueryList(ReportType reportType);

        ReportTemplate GetReportTemplate(ReportTemplateID templateID);

        Result Import(string filePath);
    }
}
