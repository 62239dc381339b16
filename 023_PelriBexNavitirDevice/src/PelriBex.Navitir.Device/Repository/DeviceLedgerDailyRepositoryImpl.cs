/*
 * Reads a device's daily inspection records for a ledger or a single inspection point and turns
 * them into domain objects. Each read first gets the device's model from DeviceModelManager,
 * builds per-call DAOs from it, queries daily item rows and then, for each row, its ROI rows.
 * Ledger-wide reads without a time range and point reads are stored in the shared cache under a
 * key tagged with the device ID, so later calls return the stored object. Downloading inspection
 * data, fetching a single item and syncing to local storage are handed to separate service
 * classes.
 */
#region

using System.Collections.Generic;
using PelriBex.Navitir.Device.Base;
using PelriBex.Navitir.Device.Cache;
using PelriBex.Navitir.Device.Converter;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Service;
using PelriBex.Navitir.Types;
using PelriBex.NaviT.DataBase.Device.Model;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Cache;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.IO;
using DailyItemDataModel = PelriBex.NaviT.DataBase.Device.Model.DailyItemDataModel;

#endregion

namespace PelriBex.Navitir.Device.Repository
{
    /// <summary>
    ///     设备点检计划每日检测数据接口实现
    /// </summary>
    public class DeviceLedgerDailyRepositoryImpl : IDeviceLedgerDailyRepository
    {
        #region

        /// <summary>
        /// Holds LedgerDailyData and PointDailyData entries keyed by ledger or point ID with a
        /// CacheTag of the device ID, so the same ledger read from two devices is kept under two
        /// different keys.
        /// </summary>
        private readonly ICacheProvider cacheProvider;
        /// <summary>
        /// Used only to build the permanent StorageDirectory of each item in GetPointDailyData.
        /// </summary>
        private readonly IStorageProvider storageProvider;

        #endregion

        /// <summary>
        /// Tracks single daily items already downloaded; GetDailyItemData checks it before
        /// downloading.
        /// </summary>
        private DeviceCacheManager deviceCacheManager;

        /// <summary>
        ///     构造函数初始化
        /// </summary>
        /// <param name="cacheProvider"></param>
        /// <param name="storageProvider"></param>
        public DeviceLedgerDailyRepositoryImpl(ICacheProvider cacheProvider, IStorageProvider storageProvider)
        {
            this.cacheProvider = cacheProvider;
            this.storageProvider = storageProvider;
            // The manager wraps the same cache provider, so its entries live alongside the ledger
            // and point entries.
            this.deviceCacheManager = new DeviceCacheManager(cacheProvider);
        }

        /// <summary>
        ///     获取计划对应的每日数据列表
        /// </summary>
        /// <param name="ledger">计划</param>
        /// <param name="deviceID">设备编号</param>
        /// <returns>计划对应的每日数据列表</returns>
        public LedgerDailyData GetLedgerDailyData(Ledger ledger, DeviceID deviceID)
        {
            // A failed device lookup makes this overload return null rather than an empty
            // LedgerDailyData.
            Result<DeviceModel> deviceModelResult = DeviceModelManager.GetDeviceModel(deviceID);
            if (!deviceModelResult.IsSuccess)
                return null;
            // The DAOs are created from the device model on every call, so they target that
            // device's database.
            IDAOBase<DailyItemDataModel> dailyDAO = DAOFactory<DailyItemDataModel>.CreateDAO(deviceModelResult.Data);
            IDAOBase<DailyItemROIModel> dailyItemTargetDAO =
                DAOFactory<DailyItemROIModel>.CreateDAO(deviceModelResult.Data);
            // The key is the ledger ID tagged with the device ID; it does not depend on any time
            // range.
            CacheDataKey cacheDataKey = new CacheDataKey(ledger.ID, new CacheTag(deviceID.ID));
            LedgerDailyData ledgerDailyData = this.cacheProvider.Get<LedgerDailyData>(cacheDataKey);

            // Only a cache miss touches the database; any later call with the same ledger and
            // device returns the stored object without querying again.
            if (ledgerDailyData == null)
            {
                AggregationLedgerDailyModel ledgerDailyModel = new AggregationLedgerDailyModel(ledger.ID);
                ledger.InspectionPointList.ForEach(p =>
                {
                    // One query per inspection point. A null result leaves the point out of the
                    // model, while an empty list still adds the point with an empty item list.
                    List<DailyItemDataModel> dailyDataModelList = dailyDAO.QueryList("where LedgerItemID=@LedgerItemID ",
                        new DailyItemDataModel { LedgerItemID = p.ID }, deviceID.ID);
                    if (dailyDataModelList != null)
                    {
                        List<Model.DailyItemDataModel> dailyItemDataList = new List<Model.DailyItemDataModel>();
                        dailyDataModelList.ForEach(item =>
                        {
                            // One ROI query per daily row, so for 3 points with 4 rows each this
                            // overload runs 3 + 12 = 15 queries on a cache miss.
                            List<DailyItemROIModel> targetList = dailyItemTargetDAO.QueryList(
                                "where ItemDataId=@ItemDataId", new DailyItemROIModel { ItemDataId = item.ID },
                                deviceID.ID);
                            Model.DailyItemDataModel dailyItemDataModel = new Model.DailyItemDataModel(item, targetList);
                            dailyItemDataList.Add(dailyItemDataModel);
                        });
                        ledgerDailyModel.AddPointDailyDataModel(new PointDailyDataModel(p.ID, dailyItemDataList));
                    }
                });
                // The aggregated model is converted with the device ID before being cached, so the
                // cache holds the converted domain object, not the DAO rows.
                ledgerDailyData = LedgerDailyConverter.ToLedgerDailyData(ledgerDailyModel, deviceID);
                this.cacheProvider.Add(ledgerDailyData, cacheDataKey);
            }
            return ledgerDailyData;
        }

        /// <summary>
        ///     获取计划对应的每日数据列表
        /// </summary>
        /// <param name="ledger">计划</param>
        /// <param name="queryTime">查询日期范围</param>
        /// <param name="deviceID">设备编号</param>
        /// <returns>计划对应的每日数据列表</returns>
        public LedgerDailyData GetLedgerDailyData(Ledger ledger, QueryTime queryTime, DeviceID deviceID)
        {
            // Same steps as the other overload, but this one neither reads nor writes the cache,
            // so every call queries the device database.
            Result<DeviceModel> deviceModelResult = DeviceModelManager.GetDeviceModel(deviceID);
            if (!deviceModelResult.IsSuccess)
                return null;
            IDAOBase<DailyItemDataModel> dailyDAO = DAOFactory<DailyItemDataModel>.CreateDAO(deviceModelResult.Data);
            IDAOBase<DailyItemROIModel> dailyItemTargetDAO =
                DAOFactory<DailyItemROIModel>.CreateDAO(deviceModelResult.Data);

            AggregationLedgerDailyModel ledgerDailyModel = new AggregationLedgerDailyModel(ledger.ID);
            ledger.InspectionPointList.ForEach(p =>
            {
                string sql = "where LedgerItemID=@LedgerItemID ";
                // Both bounds are formatted as yyyy-MM-dd HH:mm:ss text and compared through
                // datetime() on createDate; the >= and <= make both ends of the range inclusive.
                sql += " and datetime(createDate) >= datetime('" + queryTime.StartDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "') ";
                sql += " and datetime(createDate) <= datetime('" + queryTime.EndDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "') ";
                List<DailyItemDataModel> dailyDataModelList = dailyDAO.QueryList(sql,
                    new DailyItemDataModel { LedgerItemID = p.ID }, deviceID.ID);
                if (dailyDataModelList != null)
                {
                    List<Model.DailyItemDataModel> dailyItemDataList = new List<Model.DailyItemDataModel>();
                    dailyDataModelList.ForEach(item =>
                    {
                        List<DailyItemROIModel> targetList = dailyItemTargetDAO.QueryList(
                            "where ItemDataId=@ItemDataId", new DailyItemROIModel { ItemDataId = item.ID },
                            deviceID.ID);
                        Model.DailyItemDataModel dailyItemDataModel = new Model.DailyItemDataModel(item, targetList);
                        dailyItemDataList.Add(dailyItemDataModel);
                    });
                    ledgerDailyModel.AddPointDailyDataModel(new PointDailyDataModel(p.ID, dailyItemDataList));
                }
            });
            // Points whose query returned null are missing from the result, the same as in the
            // cached overload.
            return LedgerDailyConverter.ToLedgerDailyData(ledgerDailyModel, deviceID);
        }

        /// <summary>
        ///     下载计划对应的检测点的检测数据
        /// </summary>
        /// <param name="ledger">点检计划</param>
        /// <param name="dailyItemDataList"></param>
        /// <param name="deviceID">设备编号</param>
        /// <returns>下载检测数据结果</returns>
        public Result DownloadInspectData(Ledger ledger, List<DailyInspectData> dailyItemDataList, DeviceID deviceID)
        {
            // A new DownloadDailyService is created for each call.
            DownloadDailyService downloadDailyService = new DownloadDailyService();
            Result result = downloadDailyService.Download(ledger, dailyItemDataList, deviceID);
            // On success only a bare true result is returned; on failure only Message and Code are
            // copied from the service result.
            if (result.IsSuccess)
                return new Result(true);
            return new Result(false) { Message = result.Message, Code = result.Code };
        }

        /// <summary>
        ///     获取检测数据的SD卡存储明细
        /// </summary>
        /// <param name="ledger">点检计划</param>
        /// <param name="dailyItemData"></param>
        /// <param name="deviceID">设备编号</param>
        /// <returns>检测数据对应的每日数据列表</returns>
        public Result<DailyInspectData> GetDailyItemData(Ledger ledger, DailyInspectData dailyItemData,
            DeviceID deviceID)
        {
            // Looks the item up by ledger in the device cache manager; on a hit the cached
            // instance is returned and nothing is downloaded.
            DailyInspectData dailyInspectData = this.deviceCacheManager.GetDailyItem(ledger, dailyItemData);
            if (dailyInspectData == null)
            {
                DownloadDailyService downloadDailyService = new DownloadDailyService();
                // On a miss just this one item is downloaded, wrapped in a one-element list.
                Result result = downloadDailyService.Download(ledger, new List<DailyInspectData> { dailyItemData },
                    deviceID);
                if (result.IsSuccess)
                {
                    // The caller's own object is cached and returned after a successful download;
                    // a failed download caches nothing, so the next call tries again.
                    this.deviceCacheManager.AddDailyItem(ledger, dailyItemData);
                    return new Result<DailyInspectData>(true) { Data = dailyItemData };
                }
                else
                {
                    return new Result<DailyInspectData>(false) { Code = result.Code, Message = result.Message };
                }
            }
            return new Result<DailyInspectData>(true) { Data = dailyInspectData };
        }

        /// <summary>
        ///     获取检测点下面的所有检测数据
        /// </summary>
        /// <param name="ledgerID">计划编号</param>
        /// <param name="pointID">检测点编号</param>
        /// <param name="deviceID">设备编号</param>
        /// <returns>检测点对应的每日数据</returns>
        public Result<PointDailyData> GetPointDailyData(LedgerID ledgerID, PointID pointID, DeviceID deviceID)
        {
            // Unlike GetLedgerDailyData, a failed device lookup is reported as a failed Result
            // carrying the lookup's code and message.
            Result<DeviceModel> deviceModelResult = DeviceModelManager.GetDeviceModel(deviceID);
            if (!deviceModelResult.IsSuccess)
                return new Result<PointDailyData>(false) { Code = deviceModelResult.Code, Message = deviceModelResult.Message };
            IDAOBase<DailyItemDataModel> dailyDAO = DAOFactory<DailyItemDataModel>.CreateDAO(deviceModelResult.Data);
            IDAOBase<DailyItemROIModel> dailyItemTargetDAO =
                DAOFactory<DailyItemROIModel>.CreateDAO(deviceModelResult.Data);

            // The cache key uses only the point ID and device ID; the ledger ID is not part of it.
            PointDailyData pointDailyData =
                this.cacheProvider.Get<PointDailyData>(new CacheDataKey(pointID.ID, new CacheTag(deviceID.ID)));
            if (pointDailyData != null)
                return new Result<PointDailyData>(true) { Data = pointDailyData };

            // Reads every daily row for the point with no date filter.
            List<DailyItemDataModel> dailyDataModelList = dailyDAO.QueryList("where LedgerItemID=@LedgerItemID",
                new DailyItemDataModel { LedgerItemID = pointID.ID }, deviceID.ID);
            pointDailyData = new PointDailyData();
            pointDailyData.PointID = pointID.ID;
            // Resolved from the IoC container on each call rather than injected like the permanent
            // storage provider.
            IEphemeralStorageProvider ephemeralStorageProvider = IoCHelper.GetInstance<IEphemeralStorageProvider>();

            dailyDataModelList.ForEach(model =>
            {
                DailyInspectData dailyInspectData = new DailyInspectData();
                dailyInspectData.ID = model.ID;
                dailyInspectData.PointID = pointID.ID;
                // Data directory is the device-and-ledger ephemeral daily root, then the point ID,
                // then the row's CreateDate as yyyy-MM-dd; for point P1 this gives
                // root/P1/yyyy-MM-dd, and StorageDirectory follows the same pattern under
                // permanent daily storage for the ledger.
                dailyInspectData.DataDirectory =
                    Path.Combine(ephemeralStorageProvider.GetDailyEphemeralStorage(deviceID, ledgerID), pointID.ID, DateTime.Parse(model.CreateDate).ToString("yyyy-MM-dd"));
                dailyInspectData.StorageDirectory =
                    Path.Combine(this.storageProvider.GetDailyStorage(ledgerID), pointID.ID, DateTime.Parse(model.CreateDate).ToString("yyyy-MM-dd"));
                #region environment info

                // Environment is optional JSON; an empty string or a null parse result leaves the
                // weather fields at their defaults.
                if (!string.IsNullOrEmpty(model.Environment))
                {
                    Model.Environment environment = JsonUtil.FromJson<Model.Environment>(model.Environment);

                    if (environment != null)
                    {
                        dailyInspectData.Weather = environment.Weather;
                        // WindSpeed is stored as a string in the JSON and parsed here, while
                        // temperature and humidity are doubles turned into floats by way of their
                        // string form.
                        dailyInspectData.WindSpeed = float.Parse(environment.WindSpeed);
                        dailyInspectData.Temperature = float.Parse(environment.Temperature.ToString());
                        dailyInspectData.Humidity = float.Parse(environment.Humidity.ToString());
                    }
                }

                #endregion

                #region measure info

                // Measure JSON supplies shooting distance and emissivity; when it is empty they
                // keep their defaults.
                if (!string.IsNullOrEmpty(model.Measure))
                {
                    IRParameters irParameter = JsonUtil.FromJson<IRParameters>(model.Measure);
                    if (irParameter != null)
                    {
                        dailyInspectData.Distance = irParameter.Distance;
                        dailyInspectData.Emissivity = irParameter.Emissivity;
                    }
                }
                #endregion

                #region device info

                dailyInspectData.UpdateTicks = model.UpdateTicks;

                #endregion

                // CreateDate is the same text used for the directory names, so the shot time and
                // the date folder match.
                dailyInspectData.ShotDateTime = DateTime.Parse(model.CreateDate);
                // IRPath and DCPath in the row are joined onto DataDirectory, so both point into
                // the ephemeral folder, not StorageDirectory.
                dailyInspectData.IRPath = Path.Combine(dailyInspectData.DataDirectory, model.IRPath);
                dailyInspectData.DCPath = Path.Combine(dailyInspectData.DataDirectory, model.DCPath);
                dailyInspectData.TargetList = new List<TargetData>();
                // Each ROI row of this daily item becomes a TargetData; the numeric ID becomes a
                // string and the stored defect type numbers are cast directly to DefectType.
                dailyItemTargetDAO.QueryList("where ItemDataId=@ItemDataId", new DailyItemROIModel { ItemDataId = model.ID }, deviceID.ID)
                    .ForEach(td =>
                    {
                        TargetData targetData = new TargetData();
                        targetData.ID = td.ID.ToString();
                        targetData.Emissivity = td.Emissivity;
                        targetData.MaxTemperature = td.MaxTemperature;
                        targetData.MinTemperature = td.MinTemperature;
                        targetData.Name = td.Name;
                        targetData.SystemDefectText = td.SystemDefectText;
                        targetData.SystemDefectType = (DefectType)td.SystemDefectType;
                        targetData.UserDefectText = td.UserDefectText;
                        targetData.UserDefectType = (DefectType)td.UserDefectType;
                        dailyInspectData.TargetList.Add(targetData);
                    });
                pointDailyData.AddDailyItemData(dailyInspectData);
            });
            // Cached only after all items are built, so a later call with the same point and
            // device returns this object without querying.
            this.cacheProvider.Add(pointDailyData, new CacheDataKey(pointID.ID, new CacheTag(deviceID.ID)));
            return new Result<PointDailyData>(true) { Data = pointDailyData };
        }

        /// <summary>
        /// 同步单台设备计划每日数据
        /// </summary>
        /// <param name="deviceLedger">设备上的点检计划</param>
        /// <param name="localLedger">本地的点检计划</param>
        /// <param name="dailyInspectDataList">每日检测明细数据列表</param>
        /// <param name="deviceID">设备编号</param>
        /// <param name="synDeviceDailyListener">同步检测数据事件监听</param>
        /// <returns>同步每日数据结果</returns>
        public Result SynToLocal(Ledger deviceLedger, Ledger localLedger, List<DailyInspectData> dailyInspectDataList,
            DeviceID deviceID, ISynDeviceDailyListener synDeviceDailyListener)
        {
            // A new multithreaded sync service is created for each call, and its result is
            // returned unchanged.
            SynDeviceLedgerDailyMultithreadService synDeviceLedgerDailyMultithreadService = new SynDeviceLedgerDailyMultithreadService();
            return synDeviceLedgerDailyMultithreadService.SynToLocal(deviceLedger, localLedger, dailyInspectDataList, deviceID, synDeviceDailyListener);
        }
    }
}
