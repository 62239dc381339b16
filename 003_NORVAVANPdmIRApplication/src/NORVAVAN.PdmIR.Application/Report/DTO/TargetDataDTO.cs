/*
 * Holds one row of target data for a report, with index, shot date, name, defect types and
 * temperatures all kept as text.
 */
namespace NORVAVAN.PdmIR.Application.Report.DTO
{
    public class TargetDataDTO
    {
        public string Index { get; set; }
        public string ShotDate { get; set; }
        public string Name { get; set; }
        public string SystemDefect { get; set; }
        public string UserDefect { get; set; }
        public string MaxTemperature { get; set; }
        public string MinTemperature { get; set; }
    }

}
