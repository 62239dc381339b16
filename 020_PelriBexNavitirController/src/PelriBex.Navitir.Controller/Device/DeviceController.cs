/*
 * Drives one device's view from the DeviceDTO given at construction. BindView must run before
 * LoadData, Referesh or Release, because each of them dereferences the bound view. LoadData copies
 * the serial number and model into a DeviceVO. Referesh re-reads the device through
 * RefreshDeviceService inside the view's wait form. The Create methods pass the same DTO to the
 * ledger, task and daily child controllers.
 */
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;

namespace PelriBex.Navitir.Controller.Device
{
    public class DeviceController
    {
        private IDeviceViewModel view;
        private DeviceDTO deviceDTO;

        public DeviceController(DeviceDTO deviceDTO)
        {
            this.deviceDTO = deviceDTO;
        }

        public void BindView(IDeviceViewModel view)
        {
            this.view = view;
        }

        public void LoadData()
        {
            view.DeviceVO = new DeviceVO
            {
                SerialNumber = deviceDTO.SerialNumber,
                Model = deviceDTO.Model
            };
        }

        public void Referesh()
        {
            // The refresh button stays disabled while the service runs, and the finally block
            // re-enables it even if ShowWaitForm or the service throws.
            view.BtnRefreshEnabled = false;
            try
            {
                view.ShowWaitForm(() =>
                {
                    RefreshDeviceService refreshDeviceService=new RefreshDeviceService();
                     refreshDeviceService.RefreshDeviceData(new Navitir.Types.DeviceID(deviceDTO.SerialNumber));
                });
            }
            finally
            {
                view.BtnRefreshEnabled = true;
            }
        }

        public void Release()
        {
            // The serial number tells the view which form to close.
            view.CloseForm(deviceDTO.SerialNumber);
        }

        public DeviceLedgerController CreateDeviceLedgerController()
        {
            return new DeviceLedgerController(deviceDTO);
        }

        public DeviceTaskController CreateDeviceTaskController()
        {
            return new DeviceTaskController(deviceDTO);
        }

        public DeviceDailyController CreateDeviceDailyController()
        {
            return new DeviceDailyController(deviceDTO);
        }
    }
}
