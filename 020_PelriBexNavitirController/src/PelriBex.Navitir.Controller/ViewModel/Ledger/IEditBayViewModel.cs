/*
 * Bay edit form: the controller reads and writes the EditBayVO and shows messages.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Ledger;
namespace PelriBex.Navitir.Controller.ViewModel.Ledger
{
    public interface IEditBayViewModel
    {
        EditBayVO EditBay
        {
            get;
            set;
        }

        void ShowMessage(string message);
    }
}
