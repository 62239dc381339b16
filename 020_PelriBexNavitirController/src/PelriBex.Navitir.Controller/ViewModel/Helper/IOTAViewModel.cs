/*
 * Update view: the controller reads the running product version, loads version info, installs a
 * package from a full path, closes the form and shows messages.
 */
namespace PelriBex.Navitir.Controller.ViewModel.Helper
{
    using PelriBex.Navitir.Controller.VO.Helper;

    public interface IOTAViewModel
    {
        string ProductVersion
        {
            get;
        }

        void LoadVersionInfo(VersionVO versionDto);

        void InstallPackage(string packageFullPath);

        void CloseForm();

        void ShowMessage(string message);
    }
}
