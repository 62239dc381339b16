/*
 * Answer to a three-way question, with Yes as the default zero.
 */
namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public enum EnumAsk
    {
        Yes = 0,
        No = 1,
        Cancel = 2,
    }
}
