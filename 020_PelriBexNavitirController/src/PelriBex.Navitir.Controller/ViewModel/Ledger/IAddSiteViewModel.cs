/*
 * Add-site form: the controller sets the title, reads and writes the AddSiteVO, and shows errors.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Ledger;
namespace PelriBex.Navitir.Controller.ViewModel.Ledger
{
    public interface IAddSiteViewModel
    {
        string Title
        {
            set;
        }

        AddSiteVO AddSite
        {
            get;
            set;
        }

        void ShowErrorMessage(string message);
    }
}
