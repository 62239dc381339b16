/*
 * Add-test-point form: the controller reads and writes the AddTestPointVO and shows messages.
 */
namespace PelriBex.Navitir.Controller.ViewModel.Ledger
{
    using PelriBex.Navitir.Controller.Ledger;
    using PelriBex.Navitir.Controller.VO.Ledger;

    public interface IAddTestPointViewModel
    {
        AddTestPointVO AddTestPoint
        {
            get;
            set;
        }

        void ShowMessage(string message);
    }
}
