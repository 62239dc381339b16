/*
 * Holds four severity thresholds, attention, general, critical and emergency, each as a value
 * paired with its own enable flag.
 */
namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public class PointTargetRuleVO
    {
        public bool AttentionEnable { get; set; }
        public float AttentionValue { get; set; }
        public bool GeneralEnable { get; set; }
        public float GeneralValue { get; set; }
        public bool CriticalEnable { get; set; }
        public float CriticalValue { get; set; }
        public bool EmergencyEnable { get; set; }
        public float EmergencyValue { get; set; }
    }
}
