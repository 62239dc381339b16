/*
 * A plain data holder for a name and five string values. It raises no change notification, so
 * later edits do not refresh a bound view.
 */
namespace PelriBex.NaviTiR.ViewModel.Ledger.Model
{
    public class DeviceTargetVO
    {
        public string Name { get; set; }
        public string AttentionValue { get; set; }
        public string GeneralValue { get; set; }
        public string EmergencyValue { get; set; }
        public string CriticalValue { get; set; }
        public string EmiValue { get; set; }
    }
}
