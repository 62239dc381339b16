/*
 * Read-write API and web site port text, plus a message box.
 */
namespace PelriBex.Navitir.Controller.ViewModel.Service
{
    public interface IAPIServicePortViewModel
    {
        string APIPort { set; get; }
        string WebSitePort { set; get; }

        void ShowMessage(string message);
    }
}
