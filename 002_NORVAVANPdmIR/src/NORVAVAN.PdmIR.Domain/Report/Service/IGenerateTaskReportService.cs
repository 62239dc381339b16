using NORVAVAN.PdmIR.Domain.Report.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using PelriBex.Utils.IR;

namespace NORVAVAN.PdmIR.Domain.Report.Service
{
    /// <summary>
    /// 生成任务报告
    /// </summary>
    public interface IGenerateTaskReportService
    {
        /// <summary>
        /// 生成报告
        /// </summary>
        Result GenerateReport(TaskReport report, TemperatureConverter temperatureConverter);
    }

}
