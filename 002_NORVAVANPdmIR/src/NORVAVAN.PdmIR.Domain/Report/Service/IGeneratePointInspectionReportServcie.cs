using PelriBex.Utils.IR;
using NORVAVAN.PdmIR.Domain.Report.Entity;

namespace NORVAVAN.PdmIR.Domain.Report.Service
{
    /// <summary>
    /// 生成任务历史趋势
    /// </summary>
    public interface IGeneratePointInspectionReportServcie
    {
        /// <summary>
        /// 生成报告
        /// </summary>
        Result GenerateReport(InspectionPointReport report, TemperatureConverter temperatureConverter);
    }
}
