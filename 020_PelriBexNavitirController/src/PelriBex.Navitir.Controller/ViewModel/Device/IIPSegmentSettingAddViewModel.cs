/*
 * Form contract for adding an IP segment. The controller reads and writes the begin and end
 * addresses, sets the title, shows errors and signals a successful save.
 */
namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    using PelriBex.Navitir.Controller.Device;
    using PelriBex.Navitir.Controller.VO.Device;

    public interface IIPSegmentSettingAddViewModel
    {
        void ShowErrorMsg(string message);

        /// <summary>
        /// BeginIP and EndIP are plain strings here, so the interface imposes no address format or
        /// range.
        /// </summary>
        string BeginIP
        {
            get;
            set;
        }

        string EndIP
        {
            get;
            set;
        }

        string Title
        {
            set;
        }

        void SaveSuccess();
    }
}
