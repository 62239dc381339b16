/*
 * Viewing modes for an IR image, selected through IIRViewController.SetViewMode.
 */
namespace PelriBex.Navitir.Controller.VO.IR
{
    public enum IRMode
    {
        IR,
        Mix,
        DC
    }
}
