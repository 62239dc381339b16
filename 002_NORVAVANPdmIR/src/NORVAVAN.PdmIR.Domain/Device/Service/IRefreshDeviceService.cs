/*
 * Refreshes one device, identified by DeviceID, and returns a Result.
 */
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Domain.Device.Service
{
    public interface IRefreshDeviceService
    {
        Result RefreshDevice(DeviceID deviceID);
    }
}
