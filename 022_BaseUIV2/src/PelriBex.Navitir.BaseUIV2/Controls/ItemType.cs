/*
 * Defines three item kinds with explicit values 0 to 2, each tagged with a Description attribute.
 */
using System.ComponentModel;

namespace PelriBex.Navitir.BaseUIV2.Controls
{
    public enum ItemType
    {
        [Description("站点")]
        Ledger = 0,
        [Description("区域")]
        Bay = 1,
        [Description("设备")]
        Device = 2,
    }
}
