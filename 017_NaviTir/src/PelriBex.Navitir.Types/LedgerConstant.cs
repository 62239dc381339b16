/*
 * Shared default strings for ledger fields. They are static readonly, so each is set once when the
 * type is initialized and cannot be reassigned afterwards.
 */
namespace PelriBex.Navitir.Types
{
    public static class LedgerConstant
    {
        public static readonly string DEFAULT_PROVICE = "默认省级";
        public static readonly string DEFAULT_CITY = "默认市级";
        public static readonly string DEFAULT_UNIT = "默认单位";
        public static readonly string DEFAULT_VOLTAGE_LEVEL = "220kV";
    }
}
