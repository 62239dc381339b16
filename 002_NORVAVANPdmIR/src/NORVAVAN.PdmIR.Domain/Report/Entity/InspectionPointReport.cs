/*
 * Gathers what a point inspection report needs, namely a ledger, a report template, an output path
 * and the inspection data, and hands itself to a report-generation service resolved from the
 * dependency container in the constructor. Callers fill the properties first, then call
 * GenerateReport with a temperature converter; its Result comes straight from the service.
 */
using PelriBex.Dependency;
using PelriBex.Utils.IR;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Report.Service;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Domain.Report.Entity
{
    public class InspectionPointReport
    {

        private readonly IGeneratePointInspectionReportServcie generatePointInspectionReportServcie;
        public InspectionPointReport()
        {
            generatePointInspectionReportServcie = DependencyContainer.Current.Resolve<IGeneratePointInspectionReportServcie>();
        }

        public Ledger.Entity.Ledger Ledger { get; set; }

        public ReportTemplate Template { get; set; }

        public string SaveFilePath { get; set; }

        public List<InspectionData> InspectionPointList { get; set; }

        public Result GenerateReport(TemperatureConverter temperatureConverter)
        {
            return generatePointInspectionReportServcie.GenerateReport(this, temperatureConverter);
        }

    }
}
