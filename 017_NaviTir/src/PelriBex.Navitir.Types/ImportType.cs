/*
 * Import mode, either Add or Update; Add is 0 and so is the default.
 */
namespace PelriBex.Navitir.Types
{
    public enum ImportType
    {
        Add,
        Update
    }
}
