/*
 * Gathers every currently attached device from removable drives, MTP devices and the WiFi UDP
 * detector into one list of DeviceModel objects. For each device found, a DeviceFactory method
 * builds the model and also registers a matching file transporter in FileTransportManager. The
 * results are always ordered SD cards first, then MTP, then WiFi. Release shuts down only the WiFi
 * detector.
 */
using System.Collections.Generic;
using PelriBex.XCloud.Infrastructure.Drives;
using System.Net.NetworkInformation;
using PelriBex.XCloud.Infrastructure.Drives.DTO;
using PelriBex.Navitir.Device.Model;

namespace PelriBex.Navitir.Device.Detector
{
    internal class DeviceDetector
    {
        private PelriBex.XCloud.Infrastructure.Drives.MTPDriveDetector mtpDriveDetector;
        private PelriBex.XCloud.Infrastructure.Drives.RemovableDriveDetector removableDriveDetector;
        private PelriBex.XCloud.Infrastructure.Drives.WiFiUdpDetector wifiUDPBroadcast;

        public DeviceDetector()
        {
            removableDriveDetector = new PelriBex.XCloud.Infrastructure.Drives.RemovableDriveDetector();
            mtpDriveDetector = new PelriBex.XCloud.Infrastructure.Drives.MTPDriveDetector(DeviceConstant.MANUFACTURER);
            // Taking the detector from the WiFiDetectorManager singleton lets its AddIP and Delete
            // act on this same detector. Each new DeviceDetector replaces the detector that the
            // manager holds.
            wifiUDPBroadcast = WiFiDetectorManager.GetInstance().CreateWiFiUdpDetector();
        }

        /// <summary>
        /// 检测设备
        /// </summary>
        /// <returns></returns>
        public List<DeviceModel> Detect()
        {          
            List<DeviceModel> detectDeviceList = new List<DeviceModel>();
            removableDriveDetector.Detect().ForEach(device => { detectDeviceList.Add(DeviceFactory.CreateSDCardModelDevice(device)); }); 
            mtpDriveDetector.Detect().ForEach(device => { detectDeviceList.Add(DeviceFactory.CreateMTPModelDevice(device)); });
            wifiUDPBroadcast.Detect().ForEach(device => {
                var devicemodel = DeviceFactory.CreateWIFIModelDevice(device);
                // The WiFi factory returns null when the DTO is not a WiFiPCInfoDTO or when the
                // HTTP address has no http/https scheme. Those devices are left out. The SD and
                // MTP factories always return a model.
                if (devicemodel != null)
                {
                    detectDeviceList.Add(devicemodel);
                }
            });
          
            return detectDeviceList;
        }

        public void Release()
        {
            wifiUDPBroadcast.Release();
        }
    }
}
