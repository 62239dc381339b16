/*
 * Builds a DeviceModel for each kind of detected connection and, as a side effect, registers an
 * IFileTransporter under the model's ID in FileTransportManager so later file access can find it
 * by that ID. SD cards are keyed by drive name and MTP devices by device ID. WiFi devices take one
 * of two paths. If IsHttpEnable and IsValidHttpAddress both pass, the device is keyed by its HTTP
 * address and gets an HTTP transporter. Otherwise it is keyed by "host:port" and gets an FTP
 * transporter.
 */
using System;
using System.Net.NetworkInformation;
using PelriBex.XCloud.Infrastructure.Drives.DTO;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Transporter;
using PelriBex.XCloud.Infrastructure.FTP;

namespace PelriBex.Navitir.Device.Detector
{
    internal static class DeviceFactory
    {
        /// <summary>
        /// 创建SD卡设备
        /// </summary>
        /// <param name="removableDriveDTO"></param>
        /// <returns></returns>
        public static DeviceModel CreateSDCardModelDevice(RemovableDriveDTO removableDriveDTO)
        {
            DeviceModel deviceModel = new DeviceModel(){ID = removableDriveDTO.Name, RootPath = removableDriveDTO.RootDirectory,
            ConnectType = ConnectType.SDCard};
            // If a transporter is already registered under this drive name, FileTransportManager
            // keeps that one and discards the new instance.
            FileTransportManager.Add(deviceModel.ID, new SDCardFileTransporter());
            return deviceModel;      
        }

        /// <summary>
        /// 创建MTP设备
        /// </summary>
        /// <param name="mediaDeviceDTO"></param>
        /// <returns></returns>
        public static DeviceModel CreateMTPModelDevice(MediaDeviceDTO mediaDeviceDTO)
        {
            DeviceModel deviceModel = new DeviceModel() {ID = mediaDeviceDTO.DeviceId, RootPath = mediaDeviceDTO.RootPath,
            ConnectType = ConnectType.MTP_USB};
            FileTransportManager.Add(deviceModel.ID, new MTPFileTransporter(mediaDeviceDTO));
            return deviceModel;
        }

        public static DeviceModel CreateWIFIModelDevice(WiFiDeviceInfoDTO wiFiDeviceInfoDTO)
        {
            // Stays null when the cast below throws, so the catch then returns null.
            DeviceModel deviceModel = null;
            try
            {
                // This cast throws InvalidCastException if the DTO is not a WiFiPCInfoDTO. The
                // catch below swallows it.
                deviceModel = new DeviceModel() { RootPath = ((WiFiPCInfoDTO)wiFiDeviceInfoDTO).HttpAddress, ConnectType = ConnectType.WiFi, Config = wiFiDeviceInfoDTO.Config};
                //检测设备是否打开HTTP服务
                if (IsHttpEnable(wiFiDeviceInfoDTO))
                {
                    //验证HttpAddress是否可用
                    if (IsValidHttpAddress(((WiFiPCInfoDTO)wiFiDeviceInfoDTO).HttpAddress))
                    {
                        // The ID is set only after the scheme check passes, so the ID and the
                        // transporter key are the full HTTP address string.
                        deviceModel.ID = ((WiFiPCInfoDTO)wiFiDeviceInfoDTO).HttpAddress;
                        //创建HttpFileTransporter文件服务端实例
                        FileTransportManager.Add(deviceModel.ID, new HttpFileTransporter(deviceModel));
                    }
                    else
                    {
                        // No transporter is registered on this path, and DeviceDetector drops the
                        // null result.
                        return null;
                    }
                }
                else
                {
                    // For example, Host "cam1" and Port 2121 give the ID "cam1:2121", which is
                    // also the transporter key.
                    deviceModel.ID = string.Format("{0}:{1}"
                        , ((WiFiPCInfoDTO)wiFiDeviceInfoDTO).Host
                        , ((WiFiPCInfoDTO)wiFiDeviceInfoDTO).Port);
                    //创建FtpFileTransporter文件传输实例
                    FtpConfig ftpConfig = wiFiDeviceInfoDTO.GetFTPConfig();
                    FileTransportManager.Add(deviceModel.ID, new FTPFileTransporter(ftpConfig));                 
                }
            }
            catch (Exception)
            {
            }
            // After any swallowed exception, this returns whatever deviceModel held at that
            // moment: null if construction failed, otherwise the model as far as it had been
            // filled in.
            return deviceModel;
        }

        /// <summary>
        /// 判断url是否是有效的HTTP地址
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private static bool IsValidHttpAddress(string url)
        {
            if (url.Contains("http://")||url.Contains("https://"))
            {              
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断设备是否打开HTTP服务
        /// </summary>
        /// <param name="wiFiDeviceInfoDTO"></param>
        /// <returns></returns>
        private static bool IsHttpEnable(WiFiDeviceInfoDTO wiFiDeviceInfoDTO)
        {
            if (wiFiDeviceInfoDTO!=null)
            {
                // HTTP needs both a non-empty HttpAddress and a Config, because the version is
                // read from Config below.
                if (!String.IsNullOrEmpty(((WiFiPCInfoDTO)wiFiDeviceInfoDTO).HttpAddress)
                    && wiFiDeviceInfoDTO.Config != null)
                {
                    int deviceVersion;
                    // The version string must parse as a whole integer. "3" or "4" gives true, "2"
                    // gives false, and "3.1" or an empty string fails to parse and falls through
                    // to false.
                    if (int.TryParse(wiFiDeviceInfoDTO.Config.Version, out deviceVersion))
                    {
                        if (deviceVersion >= 3)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    return false;
                }
                return false;
            }
            return false;
        }
    }
}
