/*
 * Plain settings objects stored as JSON by SystemSettings: two service ports, and an auto-start
 * flag with start time text.
 */
namespace NORVAVAN.PdmIR.Application.Settings.ValObject
{
    public class WebApiPortDTO
    {
        public int ApiPort { get; set; }
        public int WebSitePort { get; set; }
    }

    public class WebApiInfoDTO
    {
        public bool IsAutoStartEnable { get; set; }
        public string StartTime { get; set; }
    }
}
