/*
 * Test point name edit form: the controller reads and writes the EditTestPointVO and shows
 * messages.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Ledger;
namespace PelriBex.Navitir.Controller.ViewModel.Ledger
{
    public interface IEditTestPointNameViewModel
    {
        EditTestPointVO EditTestPoint
        {
            get;
            set;
        }

        void ShowMessage(string message);
    }
}
