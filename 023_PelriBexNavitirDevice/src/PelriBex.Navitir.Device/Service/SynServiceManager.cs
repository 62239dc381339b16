/*
 * Keeps one database sync service per device serial number and picks its kind through
 * CheckServiceTypeService: the API variant or the file-based variant. AsyncDownload and
 * SyncDownload register the service, mark the device as loading and start it with SynComplated as
 * the callback. SynComplated sets the device's final state, clears its cache on success and
 * unregisters the service. Stop asks every registered service to stop.
 */
using PelriBex.XCloud.Infrastructure.Log;
using PelriBex.Navitir.Device.Cache;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Service;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Storage;
using System.Collections.Concurrent;
using System.IO;

namespace PelriBex.Navitir.Device.Service
{
    class SynServiceManager
    {
        /// <summary>
        /// Keyed by serial number. An entry means a sync for that device has been started;
        /// SynComplated removes it.
        /// </summary>
        static ConcurrentDictionary<string, SynDBBaseService> synDatabseServiceList = new ConcurrentDictionary<string, SynDBBaseService>();

        public static void AsyncDownload(DeviceModel deviceModel)
        {
            // A call made while the device's sync is still registered does nothing.
            if (!synDatabseServiceList.ContainsKey(deviceModel.Config.SerialNumber))
            {
                IEphemeralStorageProvider ephemeralStorage = IoCHelper.GetInstance<IEphemeralStorageProvider>();
                string ledgerDir = Path.GetDirectoryName(deviceModel.Config.LedgerPath);

                // The local copy of the database goes into the device's ephemeral storage folder.
                deviceModel.DBStoragePath = Path.Combine(ephemeralStorage.GetDeviceDBEphemeralStorage(new DeviceID(deviceModel.Config.SerialNumber)), DeviceConstant.DATABASE_NAME);

                if (CheckServiceTypeService.IsApiServie(deviceModel))
                {
                    // API devices read the database from a fixed remote folder. Other devices
                    // resolve it next to the ledger file under the device root path.
                    deviceModel.DBSourcePath = "/data/download";
                }
                else
                {
                    deviceModel.DBSourcePath = Path.Combine(deviceModel.RootPath, ledgerDir, DeviceConstant.DATABASE_NAME);
                }
                SynDBBaseService synDBBaseService;
                if (CheckServiceTypeService.IsApiServie(deviceModel))
                {
                    synDBBaseService = new SynDBApiServcie();
                }
                else
                {
                    synDBBaseService = new SynDBServcie();
                }
                synDatabseServiceList.TryAdd(deviceModel.Config.SerialNumber, synDBBaseService);
                DeviceModelManager.SetLoading(deviceModel);
                synDBBaseService.Async(deviceModel, SynComplated);
            }
        }

        /// <summary>
        /// Unlike AsyncDownload, this sets no paths and starts even when a service is already
        /// registered. In that case TryAdd keeps the existing entry.
        /// </summary>
        public static Result SyncDownload(DeviceModel deviceModel)
        {
            SynDBBaseService synDBBaseService;
            if (CheckServiceTypeService.IsApiServie(deviceModel))
            {
                synDBBaseService = new SynDBApiServcie();
            }
            else
            {
                synDBBaseService = new SynDBServcie();
            }
            synDatabseServiceList.TryAdd(deviceModel.Config.SerialNumber, synDBBaseService);
            DeviceModelManager.SetLoading(deviceModel);
            return synDBBaseService.Sync(deviceModel, SynComplated);
        }

        /// <summary>
        /// Runs for both outcomes, and the entry is removed either way, so the device can be synced
        /// again.
        /// </summary>
        static void SynComplated(Result<DeviceModel> result)
        {
            if (result.IsSuccess)
            {
                DeviceModelManager.SetComplated(result.Data);
                DeviceCacheManager cacheManager = new DeviceCacheManager();
                cacheManager.ClearCache(new DeviceID(result.Data.Config.SerialNumber));
            }
            else
            {
                DeviceModelManager.SetError(result.Data);
                // A failed sync is logged with the device model.
                DiagnosticLogger.Info<DeviceModel>(result.Data, "SynComplated", "Device", "");
            }
            SynDBBaseService synDBBaseService;
            synDatabseServiceList.TryRemove(result.Data.Config.SerialNumber, out synDBBaseService);
        }
        public static void Stop()
        {
            foreach (var item in synDatabseServiceList)
            {
                item.Value.Stop();
            }
        }
    }
}
