/*
 * Singleton that creates the WiFi UDP detector and remembers the last one created, so that IP
 * ranges added or deleted here reach the detector DeviceDetector uses. Each CreateWiFiUdpDetector
 * call replaces the stored detector.
 */
using PelriBex.XCloud.Infrastructure.Drives;

namespace PelriBex.Navitir.Device.Detector
{
    public class WiFiDetectorManager
    {
        private PelriBex.XCloud.Infrastructure.Drives.WiFiUdpDetector wifiUDPBroadcast;
        private static WiFiDetectorManager instance;

        public static WiFiDetectorManager GetInstance()
        {
            if (instance == null)
            {
                instance = new WiFiDetectorManager();                
            }
            return instance;
        }

        private WiFiDetectorManager() { }

        public WiFiUdpDetector CreateWiFiUdpDetector()
        {
            wifiUDPBroadcast = new PelriBex.XCloud.Infrastructure.Drives.WiFiUdpDetector();
            return wifiUDPBroadcast;
        }

        public void AddIP(string StartIP, string EndIP)
        {
            // CreateWiFiUdpDetector must have run first; otherwise the field is null and this call
            // throws NullReferenceException.
            wifiUDPBroadcast.AddIP(StartIP, EndIP);
        }

        public void Delete(string StartIP, string EndIP)
        {
            wifiUDPBroadcast.Delete(StartIP, EndIP);
        }
    }
}
