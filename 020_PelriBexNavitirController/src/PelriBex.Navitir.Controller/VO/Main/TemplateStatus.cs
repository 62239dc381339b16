/*
 * Template state values 0 to 2, with NoTemplate as the default zero.
 */
namespace PelriBex.Navitir.Controller.VO.Main
{
    public enum TemplateStatus
    {
        NoTemplate = 0,
        Template = 1,
        BatchTemplate = 2
    }
}
