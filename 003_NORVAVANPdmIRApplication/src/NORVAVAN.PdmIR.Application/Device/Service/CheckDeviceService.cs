/*
 * Asks the device repository whether a device's directory can be written and turns the
 * repository's result into a plain bool. The repository is fetched once through IoCHelper when the
 * service is built.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Event;
using NORVAVAN.PdmIR.Application.Event;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;

namespace NORVAVAN.PdmIR.Application.Device.Service
{
    public class CheckDeviceService
    {
        private readonly IDeviceRepository checkDeviceRepository;

        public CheckDeviceService()
        {
            checkDeviceRepository = IoCHelper.GetInstance<IDeviceRepository>();
        }

        public bool CheckDirectoryWritable(DeviceID deviceID)
        {
            // Only a success result counts, and any failure becomes false with its details
            // dropped.
            if (this.checkDeviceRepository.CheckDirectoryWritable(deviceID).IsSuccess)
            {
                return true;
            }

            return false;
        }
    }
}
