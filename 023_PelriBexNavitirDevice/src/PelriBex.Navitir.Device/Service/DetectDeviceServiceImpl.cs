/*
 * Runs a background loop that polls for connected devices about once a second and keeps the device
 * registry, sync downloads and caches in step with what it finds. Start sets serviceState and
 * launches SearchDevice on a task; Stop clears the flag, releases the detector and stops
 * SynServiceManager. On each pass, known devices get their config refreshed and new ones must pass
 * CheckValidService. Devices whose AppType the configuration accepts may trigger a download and
 * are merged by serial number. Devices no longer present are removed from the registry and have
 * their cached data cleared. Detect and ExistDevice only read DeviceModelManager's current models.
 */
using PelriBex.Navitir.Config;
using PelriBex.XCloud.Infrastructure.Log;
using PelriBex.Navitir.Device.Cache;
using PelriBex.Navitir.Device.Detector;
using PelriBex.Navitir.Device.Model;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Cache;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Device.Entity;
using NORVAVAN.PdmIR.Domain.Device.Service;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace PelriBex.Navitir.Device.Service
{
    public class DetectDeviceServiceImpl : IDetectDeviceService
    {

        /// <summary>
        /// Holds the single instance in a nested static class, so the private constructor runs once
        /// through the type's static initialization.
        /// </summary>
        private static class Nested
        {
            internal static readonly DetectDeviceServiceImpl instance = new DetectDeviceServiceImpl();
        }

        private DeviceDetector deviceDetector;
        /// <summary>
        /// Doubles as the loop condition of SearchDevice and as the guard that keeps Start from
        /// launching a second loop.
        /// </summary>
        private bool serviceState = false;
        private NORVAVAN.PdmIR.Domain.Cache.ICacheProvider cacheProvider;
        private PelriBex.Navitir.Config.IConfiguration configuration;
        public static DetectDeviceServiceImpl Instance
        {
            get
            {
                return Nested.instance;
            }
        }
        private DetectDeviceServiceImpl()
        {
            // Both dependencies come from the IoC container at construction, so the container must
            // be set up before Instance is first read.
            cacheProvider = IoCHelper.GetInstance<NORVAVAN.PdmIR.Domain.Cache.ICacheProvider>();
            configuration = IoCHelper.GetInstance<PelriBex.Navitir.Config.IConfiguration>();
            Console.WriteLine("DetectDeviceServiceImpl:" + DateTime.Now.ToString());
        }

        public void Start()
        {
            if (serviceState)
            {
                return;
            }
            serviceState = true;
            deviceDetector = new DeviceDetector();
            Task task = new Task(SearchDevice);
            task.Start();
        }

        /// <summary>
        /// Clearing the flag does not interrupt a pass already running; the loop ends after its
        /// current pass and one-second sleep.
        /// </summary>
        public void Stop()
        {
            this.serviceState = false;
            if (this.deviceDetector != null)
            {
                this.deviceDetector.Release();
            }

            SynServiceManager.Stop();
        }

        /// <summary>
        /// Converts the models DeviceModelManager currently holds, not a fresh scan. An empty
        /// registry gives an empty list.
        /// </summary>
        public List<IRDevice> Detect()
        {
            List<IRDevice> irDeviceList = new List<IRDevice>();
            foreach (DeviceModel deviceModel in DeviceModelManager.GetDeviceModels())
            {
                IRDevice irDevice = Converter.IRDeviceConverter.ToIRDevcie(deviceModel);
                irDeviceList.Add(irDevice);
            }
            return irDeviceList;
        }

        public bool ExistDevice(IPAddress ipAddresss)
        {
            foreach (var item in DeviceModelManager.GetDeviceModels())
            {
                if (item.RootPath.Contains(ipAddresss.ToString()))
                {
                    return true;
                }
            }
            return false;
        }

        private void SearchDevice()
        {

            while (serviceState)
            {
                try
                {

                    var deviceModels = this.deviceDetector.Detect();
                    DiagnosticLogger.Info(deviceModels,"SearchDevice ", "Device", this.configuration.ToString());
                    List<DeviceModel> deviceModelNoReapaets = new List<DeviceModel>();


                    // The pass is needed because device.Config must be set before the AppType
                    // check below. Known devices get their config from SetDeviceConfig. New
                    // devices take it from CheckValid's result and are skipped when validation
                    // fails.
                    foreach (var device in deviceModels)
                    {
                        if (DeviceModelManager.IsExistDevice(device))
                        {
                            DeviceModelManager.SetDeviceConfig(device);
                        }
                        else
                        {
                            CheckValidService checkValidService = new CheckValidService();
                            var result = checkValidService.CheckValid(device);
                            if (!result.IsSuccess)
                            {
                                DiagnosticLogger.Info(result.Message, "CheckValid");
                                continue;
                            }
                            device.Config = result.Data;
                        }



                        if (this.configuration.CheckDeviceType(device.Config.AppType))
                        {
                            // A download is started only when the registry reports that the device
                            // needs a sync and no upload is flagged for its ID in UploadingStatus.
                            if (DeviceModelManager.IsNeedSyn(device) && !UploadingStatus.IsLoading(device.ID))
                            {
                                SynServiceManager.AsyncDownload(device);
                            }

                            // One physical device can be reported twice with the same serial
                            // number, for example over WiFi and over USB. The first report is kept
                            // and marked WiFi_USB, and the second is dropped.
                            DeviceModel deviceModelNoReapaet = deviceModelNoReapaets.Find(a => string.Equals(a.Config.SerialNumber, device.Config.SerialNumber));
                            if (deviceModelNoReapaet != null)
                            {
                                deviceModelNoReapaet.ConnectType = ConnectType.WiFi_USB;
                            }
                            else
                            {
                                deviceModelNoReapaets.Add(device);
                            }
                        }

                    }


                    // Whatever RemoveDisConnectList returns is treated as disconnected and has its
                    // caches purged by serial number. The deduplicated survivors then get their
                    // connect type recorded.
                    List<DeviceModel> deviceModels1 = DeviceModelManager.RemoveDisConnectList(deviceModelNoReapaets);

                    RemoveCache(deviceModels1);
                    foreach (var deviceModel in deviceModelNoReapaets)
                    {
                        DeviceModelManager.SetConnectType(deviceModel);
                    }


                }
                catch (Exception ex) { Console.WriteLine(ex.Message); }
                finally
                {
                    // Sits in finally so a pass that throws still waits one second, rather than
                    // spinning on a repeating error.
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Drops the seven cached data kinds kept per device, all keyed by a CacheTag built from
        /// the serial number.
        /// </summary>
        private void RemoveCache(List<DeviceModel> deviceModels)
        {
            deviceModels.ForEach(a =>
            {
                this.cacheProvider.Remove<LedgerDailyData>(new CacheTag(a.Config.SerialNumber));
                this.cacheProvider.Remove<PointDailyData>(new CacheTag(a.Config.SerialNumber));
                this.cacheProvider.Remove<Ledger>(new CacheTag(a.Config.SerialNumber));
                this.cacheProvider.Remove<TaskData>(new CacheTag(a.Config.SerialNumber));
                this.cacheProvider.Remove<DeviceLedgerCacheModel>(new CacheTag(a.Config.SerialNumber));
                this.cacheProvider.Remove<DeviceTaskCacheModel>(new CacheTag(a.Config.SerialNumber));
                this.cacheProvider.Remove<DeviceLedgerDailyCacheModel>(new CacheTag(a.Config.SerialNumber));
            });
        }

    }
}
