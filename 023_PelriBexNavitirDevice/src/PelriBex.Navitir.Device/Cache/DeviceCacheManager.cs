/*
 * Keeps per-ledger and per-task records of which inspection point templates, task items and daily
 * items were already taken from a device, so unchanged ones can be reused. Each record lives in
 * the cache provider keyed by the ledger or task ID and is mirrored in a cache.db file in a data
 * directory. The Get methods build the record through a converter from cache.db on a cache miss
 * and return the given entity only when its stored update stamp matches. The Add methods change a
 * record only if it is already cached, that is after a Get has run for that ledger or task, then
 * write it to both the provider and the file.
 */
using PelriBex.Navitir.Device.Converter;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Cache;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.IO;

namespace PelriBex.Navitir.Device.Cache
{
    using File = System.IO.File;
    public class DeviceCacheManager
    {
        /// <summary>
        /// Supplied by the caller or, through the parameterless constructor, resolved from the IoC
        /// container.
        /// </summary>
        private ICacheProvider cacheProvider;
        public DeviceCacheManager(ICacheProvider cacheProvider)
        {
            this.cacheProvider = cacheProvider;
        }
        public DeviceCacheManager()
        {
            this.cacheProvider = NORVAVAN.PdmIR.Domain.IoCHelper.GetInstance<ICacheProvider>();
        }
        public void ClearCacheModel(Ledger ledger)
        {
            // Drops only the in-memory ledger record; cache.db stays, so the next GetPointTemplate
            // builds the record again from that file.
            cacheProvider.Remove<DeviceLedgerCacheModel>(new CacheDataKey(ledger.ID));
        }
        /// <summary>
        /// Returns the point's template when it is current, otherwise null. It is current only if
        /// the point's .dat file exists and the cached entry's UpdateTicks equal the point's; for
        /// example stored 100 and point 100 return the template, while point 120 or no entry
        /// returns null.
        /// </summary>
        public PointTemplate GetPointTemplate(Ledger ledger, InspectionPoint inspectionPoint)
        {
            String cacheFilePath = Path.Combine(ledger.DataDirectory, "cache.db");
            DeviceLedgerCacheModel deviceLedgerCacheModel = cacheProvider.Get<DeviceLedgerCacheModel>(new CacheDataKey(ledger.ID));
            if (deviceLedgerCacheModel == null)
            {
                deviceLedgerCacheModel = LedgerCacheConverter.ToModel(cacheFilePath);
                deviceLedgerCacheModel.ID = ledger.ID;
                deviceLedgerCacheModel.Name = ledger.Name;
                cacheProvider.Add<DeviceLedgerCacheModel>(deviceLedgerCacheModel, new CacheDataKey(ledger.ID));
            }
            // A missing .dat file gives null even when the ticks match.
            if (File.Exists(inspectionPoint.DatFilePath))
            {
                var deviceInspectionPointCacheModel = deviceLedgerCacheModel.InspectionPointList.Find(p => string.Equals(p.InspectionPointID, inspectionPoint.ID));
                if (deviceInspectionPointCacheModel != null)
                {
                    if (inspectionPoint.UpdateTicks == deviceInspectionPointCacheModel.UpdateTicks)
                    {
                        return inspectionPoint.Template;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Replaces any earlier entry for this point with its current UpdateTicks and .dat path,
        /// keeping one entry per point, then saves the record to the provider and to cache.db; with
        /// no cached record nothing is saved.
        /// </summary>
        public void AddPointTemplate(Ledger ledger, InspectionPoint inspectionPoint)
        {
            String cacheFilePath = Path.Combine(ledger.DataDirectory, "cache.db");
            DeviceLedgerCacheModel deviceLedgerCacheModel = cacheProvider.Get<DeviceLedgerCacheModel>(new CacheDataKey(ledger.ID));
            if (deviceLedgerCacheModel != null)
            {
                deviceLedgerCacheModel.InspectionPointList.RemoveAll(p => string.Equals(p.InspectionPointID, inspectionPoint.ID));
                deviceLedgerCacheModel.InspectionPointList.Add(new DeviceInspectionPointCacheModel()
                {
                    InspectionPointID = inspectionPoint.ID,
                    UpdateTicks = inspectionPoint.UpdateTicks,
                    DatFileName = inspectionPoint.DatFilePath
                });
                cacheProvider.Update<DeviceLedgerCacheModel>(deviceLedgerCacheModel, new CacheDataKey(ledger.ID));
                LedgerCacheConverter.ToFile(deviceLedgerCacheModel, cacheFilePath);
            }
        }

        /// <summary>
        /// Same check for task items, but the stamp is ModifiedDate formatted to whole seconds as
        /// text, so two modifications within the same second compare equal and return the item.
        /// </summary>
        public TaskItemData GetTaskItem(TaskData taskData, TaskItemData taskItemData) {
            String cacheFilePath = Path.Combine(taskData.DataDirectory, "cache.db");
            DeviceTaskCacheModel deviceTaskCacheModel = cacheProvider.Get<DeviceTaskCacheModel>(new CacheDataKey(taskData.ID));
            if (deviceTaskCacheModel == null)
            {
                deviceTaskCacheModel = TaskCacheConverter.ToModel(cacheFilePath);
                deviceTaskCacheModel.ID = taskData.ID;
                deviceTaskCacheModel.Name = taskData.Name;
                cacheProvider.Add<DeviceTaskCacheModel>(deviceTaskCacheModel, new CacheDataKey(taskData.ID));
            }
            // Find takes the first entry with this item ID.
            var deviceTaskItemCacheModel = deviceTaskCacheModel.TaskItemList.Find(p => string.Equals(p.ItemID, taskItemData.ID));
            if (deviceTaskItemCacheModel != null)
            {
                if (taskItemData.ModifiedDate.ToString("yyyy-MM-dd HH:mm:ss").Equals(deviceTaskItemCacheModel.ModifiedDate))
                {
                    return taskItemData;
                }
            }
            return null;
        }

        /// <summary>
        /// Appends without removing earlier entries for the same item, so GetTaskItem keeps
        /// comparing against whichever entry for that ID was added first.
        /// </summary>
        public void AddTaskItem(TaskData taskData, TaskItemData taskItemData) {
            String cacheFilePath = Path.Combine(taskData.DataDirectory, "cache.db");
            DeviceTaskCacheModel deviceTaskCacheModel = cacheProvider.Get<DeviceTaskCacheModel>(new CacheDataKey(taskData.ID));
            if (deviceTaskCacheModel != null)
            {
                deviceTaskCacheModel.TaskItemList.Add(new DeviceTaskItemCacheModel()
                {
                    ItemID = taskItemData.ID,
                    ModifiedDate = taskItemData.ModifiedDate.ToString("yyyy-MM-dd HH:mm:ss"),
                });
                cacheProvider.Update<DeviceTaskCacheModel>(deviceTaskCacheModel, new CacheDataKey(taskData.ID));
                TaskCacheConverter.ToFile(deviceTaskCacheModel, cacheFilePath);
            }
        }

        /// <summary>
        /// Daily records are keyed by ledger ID, but cache.db is taken from the daily item's own
        /// data directory: the record is loaded from the directory of the item that first misses,
        /// and each Add writes the whole record into the added item's directory.
        /// </summary>
        public DailyInspectData GetDailyItem(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger, DailyInspectData taskItemData)
        {
            String cacheFilePath = Path.Combine(taskItemData.DataDirectory, "cache.db");
            DeviceLedgerDailyCacheModel deviceLedgerDailyCacheModel = cacheProvider.Get<DeviceLedgerDailyCacheModel>(new CacheDataKey(ledger.ID));
            if (deviceLedgerDailyCacheModel == null)
            {
                deviceLedgerDailyCacheModel = DailyCacheConverter.ToModel(cacheFilePath);
                deviceLedgerDailyCacheModel.LedgerID = ledger.ID;
                // The list read from the file is replaced by an empty one, so after a fresh load
                // every daily item returns null until AddDailyItem records it in this provider.
                deviceLedgerDailyCacheModel.LedgerDailyItemList = new List<DeviceLedgerDailyItemCacheModel>();
                cacheProvider.Add<DeviceLedgerDailyCacheModel>(deviceLedgerDailyCacheModel, new CacheDataKey(ledger.ID));
            }
            var deviceLedgerDailyItemCacheModel = deviceLedgerDailyCacheModel.LedgerDailyItemList.Find(p => string.Equals(p.DailyID, taskItemData.ID));
            if (deviceLedgerDailyItemCacheModel != null)
            {
                if (taskItemData.UpdateTicks == deviceLedgerDailyItemCacheModel.UpdateTicks)
                {
                    return taskItemData;
                }
            }
            return null;
        }

        /// <summary>
        /// Like AddTaskItem, appends without removing an existing entry for the same item and does
        /// nothing unless the ledger's daily record is already cached.
        /// </summary>
        public void AddDailyItem(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger, DailyInspectData taskItemData)
        {
            String cacheFilePath = Path.Combine(taskItemData.DataDirectory, "cache.db");
            DeviceLedgerDailyCacheModel deviceLedgerDailyCacheModel = cacheProvider.Get<DeviceLedgerDailyCacheModel>(new CacheDataKey(ledger.ID));
            if (deviceLedgerDailyCacheModel != null)
            {
                deviceLedgerDailyCacheModel.LedgerDailyItemList.Add(new DeviceLedgerDailyItemCacheModel()
                {
                    DailyID = taskItemData.ID,
                    UpdateTicks = taskItemData.UpdateTicks
                });
                cacheProvider.Update<DeviceLedgerDailyCacheModel>(deviceLedgerDailyCacheModel, new CacheDataKey(ledger.ID));
                DailyCacheConverter.ToFile(deviceLedgerDailyCacheModel, cacheFilePath);
            }
        }

        /// <summary>
        /// Asks the provider to remove entries of each listed type under a tag made from the device
        /// ID; the cache.db files are not touched.
        /// </summary>
        public void ClearCache(DeviceID deviceID) {
            cacheProvider.Remove<LedgerDailyData>(new CacheTag(deviceID.ID));
            cacheProvider.Remove<PointDailyData>(new CacheTag(deviceID.ID));
            cacheProvider.Remove<Ledger>(new CacheTag(deviceID.ID));
            cacheProvider.Remove<TaskData>(new CacheTag(deviceID.ID));
            cacheProvider.Remove<DeviceLedgerDailyCacheModel>(new CacheTag(deviceID.ID));
            cacheProvider.Remove<DeviceTaskCacheModel>(new CacheTag(deviceID.ID));
            cacheProvider.Remove<DeviceLedgerCacheModel>(new CacheTag(deviceID.ID));
        }
    }
    /// <summary>
    /// Per-ledger list of daily items already taken, each with the update ticks it had then.
    /// </summary>
    public class DeviceLedgerDailyCacheModel {
        public string LedgerID { get; set; }

        public List<DeviceLedgerDailyItemCacheModel> LedgerDailyItemList { get; set; }

        public DeviceLedgerDailyCacheModel() {
            this.LedgerDailyItemList = new List<DeviceLedgerDailyItemCacheModel>();
        }
    }
    public class DeviceLedgerDailyItemCacheModel
    {
        public string DailyID { get; set; }
        public long UpdateTicks { get; set; }
    }
    public class DeviceTaskItemCacheModel
    {
        public string ItemID { get; set; }

        /// <summary>
        /// Kept as formatted text, so GetTaskItem compares strings rather than dates.
        /// </summary>
        public string ModifiedDate { get; set; }
    }
    public class DeviceTaskCacheModel
    {
        public string Name { get; set; }

        public string ID { get; set; }

        public List<DeviceTaskItemCacheModel> TaskItemList { get; set; }

        public DeviceTaskCacheModel() {
            this.TaskItemList = new List<DeviceTaskItemCacheModel>();
        }
    }
    public class DeviceLedgerCacheModel
    {
        public string Name { get; set; }

        public string ID { get; set; }

        public List<DeviceInspectionPointCacheModel> InspectionPointList { get; set; }

        public DeviceLedgerCacheModel() {
            InspectionPointList = new List<DeviceInspectionPointCacheModel>();
        }
    }

    public class DeviceInspectionPointCacheModel
    {
        public string InspectionPointID { get; set; }

        /// <summary>
        /// Holds the full .dat path taken from InspectionPoint.DatFilePath.
        /// </summary>
        public string DatFileName { get; set; }

        public long UpdateTicks { get; set; }
    }
}
