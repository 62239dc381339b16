/*
 * Startup view: reads the product version, asks or shows errors, signals load success, closes and
 * offers an update dialog.
 */
namespace PelriBex.Navitir.Controller.ViewModel.Main
{
    public interface ILauncherViewModel
    {
        string ProductVersion
        {
            get;
        }

        bool AskMessage(string message);

        void ShowErrorMsg(string message);

        void LoadSuccess();

        void Close();

        bool ShowUpdateDialog();
    }
}
