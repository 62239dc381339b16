/*
 * Decides whether a device is reached through an HTTP-style API by checking that its root path
 * contains the "/api/" segment; a null model or a null root path counts as not an API.
 */
using PelriBex.Navitir.Device.Model;
using System;
using System.Linq;

namespace PelriBex.Navitir.Device.Service
{
    static class CheckServiceTypeService
    {
        public static bool IsApiServie(DeviceModel deviceModel)
        {
            if(deviceModel != null && deviceModel.RootPath != null)
            {
                if (deviceModel.RootPath.Contains("/api/"))
                    return true;
            }

            return false;
        }
    }
}
