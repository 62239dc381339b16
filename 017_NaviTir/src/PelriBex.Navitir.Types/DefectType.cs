/*
 * Six defect levels with Unknown first, so Unknown is 0 and the default value.
 */
namespace PelriBex.Navitir.Types
{
    public enum DefectType
    {
        Unknown,
        OK,
        Attention,
        General,
        Critical,
        Emergency
    }
}
