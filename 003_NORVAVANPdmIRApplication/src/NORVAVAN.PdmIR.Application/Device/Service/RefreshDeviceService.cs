/*
 * Converts the domain refresh service's Result for a device into an AppServiceResult, carrying the
 * failure message over unchanged.
 */
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Device.Service;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Application.Device.Service
{
   public class RefreshDeviceService
    {
        private readonly IRefreshDeviceService refreshDeviceService;

        public RefreshDeviceService()
        {
            refreshDeviceService = IoCHelper.GetInstance<IRefreshDeviceService>();
        }

        public AppServiceResult RefreshDeviceData(DeviceID deviceID)
        {
            Result result = refreshDeviceService.RefreshDevice(deviceID);
            if (result.IsSuccess)
            {
                return AppServiceResult.Successed();
            }
            return AppServiceResult.Failed(result.Message);
        }
    }
}
