/*
 * Holds one device's DTO and shares it with the view and with child view models. The title shows
 * the model and serial number, Load hands the DTO to the bound view, the factory methods build the
 * overview and ledger view models for the same device, and RemoveForm unregisters a form by its
 * name and this device's serial number. BindView must be called before Load, because Load uses the
 * view.
 */
using NORVAVAN.PdmIR.Application.Device.DTO;
using System.Windows;
using PelriBex.NaviTiR.Controller.Device;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Utils;
using NORVAVAN.PdmIR.Application.Device.Service;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    public class DeviceMainViewModel : BaseViewModel
    {
        private DeviceDTO deviceDTO;
        private IDeviceMainNotice view;

        public DeviceMainViewModel(DeviceDTO deviceDTO)
        {
            this.deviceDTO = deviceDTO;
            // For example, model "A1" with serial "123" gives the title "A1 / 123"; deviceDTO must
            // not be null.
            TitleConent = deviceDTO.Model + @" / " + deviceDTO.SerialNumber;
        }

        public void BindView(IDeviceMainNotice view)
        {
            this.view = view;
        }

        public void Load()
        {
            view.BindDevice(deviceDTO);
        }
        
        public global::Navitir.ViewModel.Device.DeviceOverviewMainViewModel CreateDeviceOverviewMainViewModel()
        {
            return new global::Navitir.ViewModel.Device.DeviceOverviewMainViewModel(deviceDTO);
        }

        /// <summary>
        /// The ledger view model receives only the serial number, not the whole DTO.
        /// </summary>
        public DeviceLedgerViewModel CreateDeviceLedgerViewModell()
        {
            return new DeviceLedgerViewModel(deviceDTO.SerialNumber);
        }

        public void RemoveForm(string formName)
        {
            DeviceOpenFormManager.RemoveForm(formName, deviceDTO.SerialNumber);
        }

        private string titleConent;
        
        public string TitleConent
        {
            get
            {
                return titleConent;
            }

            set
            {
                titleConent = value;
                OnPropertyChanged("TitleConent");
            }
        }
    }
}
