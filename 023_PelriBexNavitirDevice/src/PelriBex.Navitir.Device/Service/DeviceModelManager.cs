/*
 * Keeps the process-wide registry of known devices in one static list. Most lookups match on
 * Config.SerialNumber, and a few match on the connection ID. A device enters the registry through
 * SetLoading, has its connection details refreshed by SetConnectType, ends in SetComplated or
 * SetError, and leaves through RemoveDisConnectList, which also drops its file transporter. Only
 * the add, completion, error and removal paths take the shared lock; the other members read or
 * change entries without it.
 */
using PelriBex.Navitir.Device.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Domain;
using PelriBex.Navitir.Device.Detector;

namespace PelriBex.Navitir.Device.Service
{
    static class DeviceModelManager
    {
        /// <summary>
        /// Shared by every caller. Entries are added only through SetLoading, which allows at most
        /// one entry per serial number.
        /// </summary>
        static List<DeviceModel> deviceList = new List<DeviceModel>();

        /// <summary>
        /// Guards membership changes in SetLoading and RemoveDisConnectList and status changes in
        /// SetComplated and SetError.
        /// </summary>
        static object obj = new object();

        public static List<DeviceModel> GetDeviceModels()
        {
            return deviceList;
        }

        /// <summary>
        /// Matches the given id against each entry's config serial number, not against
        /// DeviceModel.ID, and returns null when nothing matches.
        /// </summary>
        public static DeviceModel GetDeviceModel(string id)
        {
            return deviceList.Find(a => { return string.Equals(a.Config.SerialNumber, id); });
        }

        /// <summary>
        /// Turns a missing entry into a failed Result with the localized disconnected message, so
        /// callers don't have to check for null.
        /// </summary>
        public static Result<DeviceModel> GetDeviceModel(DeviceID deviceID)
        {
            var deviceModel = GetDeviceModel(deviceID.ID);
            if (deviceModel == null)
            {
                return new Result<DeviceModel>(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }

            return new Result<DeviceModel>(true) { Data = deviceModel };
        }

        /// <summary>
        /// Unlike the serial-number lookups, this one matches on the connection ID.
        /// </summary>
        public static bool IsExistDevice(DeviceModel deviceModel)
        {
            return deviceList.Exists(a => { return string.Equals(a.ID, deviceModel.ID); });
        }

        /// <summary>
        /// Finds the registered entry by connection ID. For a non-WiFi connection the incoming
        /// model takes over the registered config. A registered entry in LoadError is moved back to
        /// DisConnected.
        /// </summary>
        public static void SetDeviceConfig(DeviceModel deviceModel)
        {
            var device = deviceList.Find(a => { return string.Equals(a.ID, deviceModel.ID); });
            if(deviceModel.ConnectType != ConnectType.WiFi)
            {
                deviceModel.Config = device.Config;
            }
            if (device.DeviceStatus == DeviceStatus.LoadError)
            {
                device.DeviceStatus = DeviceStatus.DisConnected;
            }
        }

        /// <summary>
        /// An unregistered serial number always needs a sync. When both the new and the registered
        /// connection are WiFi, a sync is needed only if DataUpdateTicks differ: registered 100
        /// against reported 120 gives true. Any other mix of connection types gives false.
        /// </summary>
        public static bool IsNeedSyn(DeviceModel deviceModel)
        {
            var device = deviceList.Find(a => { return string.Equals(a.Config.SerialNumber, deviceModel.Config.SerialNumber); });
            if (device == null)
                return true;

            if(deviceModel.ConnectType == ConnectType.WiFi && device.ConnectType == ConnectType.WiFi)
            {
                return device.Config.DataUpdateTicks != deviceModel.Config.DataUpdateTicks;
            }
            
            return false;
        }

        public static void SetLoading(DeviceModel deviceModel)
        {
            lock (obj)
            {
                // The check and the add run under the lock, so two concurrent detections of one
                // device produce a single entry. A repeat call leaves the existing entry and its
                // status untouched.
                if (deviceList.Find(a => { return string.Equals(a.Config.SerialNumber, deviceModel.Config.SerialNumber); }) == null)
                {
                    deviceModel.ConnectStatus = ConnectStatus.Loading;
                    deviceList.Add(deviceModel);
                }
            }
        }

        /// <summary>
        /// Copies connection type, ID and root path onto the registered entry with the same serial
        /// number, so the entry follows the device when it reconnects by another route. It does
        /// nothing when the model has no config or the serial number is not registered.
        /// </summary>
        public static void SetConnectType(DeviceModel deviceModel)
        {
            if (deviceModel.Config == null)
            {
                return;
            }

            deviceModel.Config.SerialNumber.Contains("2051");
            var device = deviceList.Find(a => { return string.Equals(a.Config.SerialNumber, deviceModel.Config.SerialNumber); });
             
            if(device != null)
            {
                device.ConnectType = deviceModel.ConnectType;
                device.ID = deviceModel.ID;
                device.RootPath = deviceModel.RootPath;
            }
        }

        public static void SetComplated(DeviceModel deviceModel)
        {
            lock (obj)
            {
                // Marks loading as finished and the device as connected. It also copies the new
                // DataUpdateTicks onto the registered config, so the next IsNeedSyn comparison
                // starts from this value.
                var device = deviceList.Find(a => { return string.Equals(a.Config.SerialNumber, deviceModel.Config.SerialNumber); });
                if (device != null)
                {
                    device.ConnectStatus = ConnectStatus.Complated;
                    device.DeviceStatus = DeviceStatus.Connected;
                    device.Config.DataUpdateTicks = deviceModel.Config.DataUpdateTicks;
                }
            }
        }

        public static void SetError(DeviceModel deviceModel)
        {
            lock (obj)
            {
                // Also marks loading as finished, but with LoadError; SetDeviceConfig later moves
                // this status back to DisConnected.
                var device = deviceList.Find(a => { return string.Equals(a.Config.SerialNumber, deviceModel.Config.SerialNumber); });
                if (device != null)
                {
                    device.ConnectStatus = ConnectStatus.Complated;
                    device.DeviceStatus = DeviceStatus.LoadError;
                }
            }
        }

        /// <summary>
        /// Collects every registered device whose serial number is missing from curentDeviceList,
        /// removes each one, and returns them. Collecting in one loop and removing in a second
        /// keeps the indexed loop from changing deviceList while it runs. Example: registered A, B,
        /// C with current A, C returns [B] and removes B's transporter by its connection ID.
        /// </summary>
        public static List<DeviceModel> RemoveDisConnectList(List<DeviceModel> curentDeviceList)
        {
            lock (obj)
            {
                List<DeviceModel> disconnectDeviceList = new List<DeviceModel>();

                for (int i = 0; i < deviceList.Count; i++)
                {
                    var device = deviceList[i];

                    var cur = curentDeviceList.Exists(a => { return string.Equals(device.Config.SerialNumber, a.Config.SerialNumber); });
                    if (cur == false)
                    {
                        disconnectDeviceList.Add(device);
                    }
                }
                for (int i = 0; i < disconnectDeviceList.Count; i++)
                {
                    deviceList.Remove(disconnectDeviceList[i]);
                    FileTransportManager.Remove(disconnectDeviceList[i].ID);
                }
                return disconnectDeviceList;
            }
        }
    }
}
