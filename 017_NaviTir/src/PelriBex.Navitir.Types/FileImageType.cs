/*
 * Two file image kinds, DC and IR; DC is 0 and so is the default.
 */
namespace PelriBex.Navitir.Types
{
    public enum FileImageType
    {
        DC,
        IR
    }
}
