/*
 * Template state codes with explicit values 0 to 2; Default is 0.
 */
namespace PelriBex.Navitir.Types
{
    public enum TemplateState
    {
        Default=0,
        Template=1,
        BatchTemplate = 2,
    }
}
