/*
 * Reads the minimum and current version strings for the app and the PC side through the device
 * repository, which is fetched once through IoCHelper at construction. Each method unwraps the
 * repository's result the same way: the data on success, otherwise an empty string. Callers
 * therefore cannot tell a failed lookup from an empty version.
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
    public class QueryDeviceService
    {
        private readonly IDeviceRepository checkDeviceRepository;

        public QueryDeviceService()
        {
            checkDeviceRepository = IoCHelper.GetInstance<IDeviceRepository>();
        }

        public string GetMinAppVersion(DeviceID deviceID)
        {
            Result<string> result = this.checkDeviceRepository.GetMinAppVersion(deviceID);
            if (result.IsSuccess)
            {
                return result.Data;
            }

            // An empty string marks failure here and in the other getters, so check for
            // string.Empty before parsing a version.
            return string.Empty;
        }

        public string GetCurentAppVersion(DeviceID deviceID)
        {
            Result<string> result = this.checkDeviceRepository.GetCurentAppVersion(deviceID);
            if (result.IsSuccess)
            {
                return result.Data;
            }

            return string.Empty;
        }

        public string GetMinPCVersion(DeviceID deviceID)
        {
            Result<string> result = this.checkDeviceRepository.GetMinPCVersion(deviceID);
            if (result.IsSuccess)
            {
                return result.Data;
            }

            return string.Empty;
        }

        /// <summary>
        /// Unlike the other getters this takes no device, so the current PC version does not depend
        /// on which device is asked about.
        /// </summary>
        public string GetCurentPCVersion()
        {
            Result<string> result = this.checkDeviceRepository.GetCurentPCVersion();
            if (result.IsSuccess)
            {
                return result.Data;
            }

            return string.Empty;
        }
    }
}
