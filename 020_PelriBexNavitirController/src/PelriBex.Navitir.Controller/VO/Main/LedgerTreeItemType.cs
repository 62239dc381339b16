/*
 * Ledger tree node kinds, Bay 0 and Device 1, with display descriptions.
 */
using System.ComponentModel;

namespace PelriBex.Navitir.Controller.VO.Main
{
    public enum LedgerTreeItemType
    {
        [Description("区域")]
        Bay=0,
        [Description("设备")]
        Device=1
    }

}
