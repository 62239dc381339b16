/*
 * Static lifecycle entry points. Initialize registers dependencies with the given configuration,
 * or null from the parameterless overload, and then sets up the database mappers. StartSystem
 * starts the device-detection singleton and then loads the customised IP segments. Stop stops that
 * same singleton.
 */
using PelriBex.Navitir.Config;
using PelriBex.Navitir.Common;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Device.DTO;

namespace NORVAVAN.PdmIR.Application
{
    public static class SystemManager
    {
        public static void Initialize()
        {
            Initialize(null);
        }

        public static void Initialize(IConfiguration configuration)
        {
            PelriBex.Navitir.Common.DIManager.RegisterDependency(configuration);
            DataBaseMapperManager.InitMapper();
        }

        public static void StartSystem()
        {
            DetectDeviceService.GetInstance().Start();
            SetIPConfig();
        }

        private static void SetIPConfig()
        {
            var wiFiDetectorConfigService = new WiFiDetectorConfigService();
            // Each customised IP segment that is read back is passed to Add on the same service
            // instance that queried it.
            wiFiDetectorConfigService.QueryCustomizeIPSegmentList().ForEach(ip => wiFiDetectorConfigService.Add(ip));
        }

        public static void Stop()
        {
            DetectDeviceService.GetInstance().Stop();
        }
    }
}
