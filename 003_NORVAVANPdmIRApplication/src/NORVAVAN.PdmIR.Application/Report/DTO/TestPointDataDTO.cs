/*
 * Holds one row of per-task test point data for a report, including task date and name, target,
 * defect types and temperatures, all as text.
 */
namespace NORVAVAN.PdmIR.Application.Report.DTO
{
    public class TestPointDataDTO
    {
        public string Index { get; set; }
        public string TaskDate { get; set; }
        public string TaskName { get; set; }
        public string TargetName { get; set; }
        public string SystemDefectType { get; set; }
        public string UserDefectType { get; set; }
        public string MaxTemperature { get; set; }
        public string MinTemperature { get; set; }
    }
}
