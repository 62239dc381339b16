/*
 * Equipment ledger item levels, numbered from zero in the declared order.
 */
namespace PelriBex.Navitir.Controller.Types
{
    public enum EquipmentLedgerItemType
    {
        BayVoltageLevel,
        Bay,
        EquipmentVoltageLevel,
        Equipment,
        TestPoint
    }
}
