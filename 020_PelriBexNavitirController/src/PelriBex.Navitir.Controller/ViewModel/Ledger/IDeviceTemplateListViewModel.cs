/*
 * Device template list. The controller gets and sets the device rows, opens a template edit form
 * with a controller, shows messages and asks yes or no.
 */
namespace PelriBex.Navitir.Controller.ViewModel.Ledger
{
    using PelriBex.Navitir.Controller.Device;
    using PelriBex.Navitir.Controller.Ledger;
    using PelriBex.Navitir.Controller.VO.Ledger;
    using System.Collections.Generic;

    public interface IDeviceTemplateListViewModel
    {
        List<DeviceVO> DeviceVOs
        {
            get;
            set;
        }

        bool ShowEditTemplateForm(PointTemplateController controller);

        void ShowMessage(string message);

        bool AskYesORNo(string message);
    }
}
