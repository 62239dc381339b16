/*
 * Bundles a ledger, a task, a report template and an output path, and generates a task report by
 * passing itself to a service resolved from the dependency container when the instance is created.
 * Set the properties before calling GenerateReport.
 */
using System.Threading.Tasks;
using NORVAVAN.PdmIR.Domain.Report.Service;
using PelriBex.Dependency;
using PelriBex.Utils.IR;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;

namespace NORVAVAN.PdmIR.Domain.Report.Entity
{
    public class TaskReport
    {
        private readonly IGenerateTaskReportService generateTaskReportService = DependencyContainer.Current.Resolve<IGenerateTaskReportService>();


        public Ledger.Entity.Ledger Ledger { get; set; }

        public TaskData Task { get; set; }

        public ReportTemplate Template { get; set; }

        public string SaveFilePath { get; set; }

        public Result GenerateReport(TemperatureConverter temperatureConverter)
        {
            return generateTaskReportService.GenerateReport(this, temperatureConverter);
        }
    }
}
