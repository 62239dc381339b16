/*
 * List view of IP segments. The controller pushes the list, reads the selected row, confirms with
 * a yes/no prompt and opens the add form by handing it a controller.
 */
namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    using PelriBex.Navitir.Controller.Device;
    using PelriBex.Navitir.Controller.VO.Device;
    using System.Collections.Generic;

    public interface IIPSegmentSettingViewModel
    {
        List<IPSegmentVO> IPSegmentList
        {
            set;
        }

        IPSegmentVO SelectIPSegmentVO
        {
            get;
        }

        bool AskYesORNo(string message);

        bool ShowSettingIPAddForm(IPSegmentSettingBaseController controller);
    }
}
