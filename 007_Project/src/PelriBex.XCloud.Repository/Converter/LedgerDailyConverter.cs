/*
 * Converts daily inspection data between the aggregated database form (an
 * AggregationLedgerDailyModel holding per-point lists of DailyItemDataModel) and the
 * LedgerDailyData object tree. ToLedgerDailyData walks ledger, then point, then daily item, and
 * builds full file paths under the ledger's daily storage folder from the point ID and the shot
 * day. ToLedgerDaily walks the same tree the other way and calls ToDailyItemDataModel for each
 * inspection. That method strips the paths back to bare file names. The two ToDailyItemDataModel
 * overloads differ only in where EquipmentLedgerId comes from. No state is kept between calls.
 */
using System;
using PelriBex.Navitir.Types;
using System.Collections.Generic;
using System.Linq;
using PelriBex.XCloud.Repository.DataBase.Model;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using PelriBex.XCloud.Repository.Model;

namespace PelriBex.XCloud.Repository.Converter
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal to this assembly; every member
    /// is static.
    /// </summary>
    class LedgerDailyConverter
    {
        /// <summary>
        /// 转换为每日巡检数据
        /// </summary>
        /// <param name="aggregationModel">通知信息</param>
        /// <param name="storageProvider">图片、视频等附件信息</param>
        /// <returns></returns>
        internal static LedgerDailyData ToLedgerDailyData(AggregationLedgerDailyModel aggregationModel, IStorageProvider storageProvider)
        {
            // Only LedgerID is set here; the directories and the point list are filled in below.
            LedgerDailyData ledgerDailyData = new LedgerDailyData
            {
                LedgerID = aggregationModel.LedgerID,
            };
            // The ledger's daily storage folder is the root for every path built below: point
            // folders sit under it, and day folders sit under those.
            ledgerDailyData.DataDirectory = storageProvider.GetDailyStorage(new LedgerID(aggregationModel.LedgerID));
            // StorageDirectory gets the same folder from a second call to the provider.
            ledgerDailyData.StorageDirectory = storageProvider.GetDailyStorage(new LedgerID(aggregationModel.LedgerID));
            // Each point model becomes one PointDailyData, which is added to the ledger only after
            // all of its items are converted.
            aggregationModel.PointDailyDataModelList.ForEach(pointDailyDataModel =>
            {
                var pointDailyData = new PointDailyData();
                pointDailyData.PointID = pointDailyDataModel.PointID;
                // Example: data folder D and point ID P1 give D\P1, and an item is then placed in
                // D\P1\<ShootTime as yyyy-MM-dd>.
                var pointDataDirectory = System.IO.Path.Combine(ledgerDailyData.DataDirectory, pointDailyData.PointID);
                pointDailyDataModel.DailyItemDataList.ForEach(dataModel =>
                {
                    // The day folder is named from ShootTime, and the model's IRPath and DCPath
                    // are joined onto it, so the model holds names relative to that folder.
                    var dailyPath = System.IO.Path.Combine(pointDataDirectory, dataModel.DailyModel.ShootTime.ToString("yyyy-MM-dd"));
                    var dailyInspectData = new DailyInspectData();
                    dailyInspectData.ID = dataModel.DailyModel.UUID;
                    dailyInspectData.Weather = dataModel.DailyModel.Weather;
                    dailyInspectData.WindSpeed = dataModel.DailyModel.WindSpeed;
                    dailyInspectData.Temperature = dataModel.DailyModel.Temperature;
                    dailyInspectData.Humidity = dataModel.DailyModel.Humidity;
                    dailyInspectData.Distance = dataModel.DailyModel.Distance;
                    dailyInspectData.Emissivity = dataModel.DailyModel.Emissivity;
                    dailyInspectData.IRPath = System.IO.Path.Combine(dailyPath, dataModel.DailyModel.IRPath);
                    dailyInspectData.DCPath = System.IO.Path.Combine(dailyPath, dataModel.DailyModel.DCPath);
                    dailyInspectData.ShotDateTime = dataModel.DailyModel.ShootTime;
                    dailyInspectData.UpdateTicks = dataModel.DailyModel.UpdateTicks;
                    // ModifiedDateTime defaults to the shot time and is replaced only when
                    // UpdateTicks is positive.
                    dailyInspectData.ModifiedDateTime = dailyInspectData.ShotDateTime;
                    if (dataModel.DailyModel.UpdateTicks > 0)
                    {
                        // If AddMilliseconds throws (a value beyond DateTime.MaxValue), the
                        // exception is swallowed and ModifiedDateTime stays at the shot time.
                        try
                        {
                            // UpdateTicks is read as milliseconds since the Unix epoch, with the
                            // epoch passed through the current time zone's ToLocalTime so the
                            // result is in local time; for example, 3,600,000 lands one hour after
                            // that local epoch.
                            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                            DateTime dt = startTime.AddMilliseconds(dataModel.DailyModel.UpdateTicks);
                            dailyInspectData.ModifiedDateTime = dt;
                        }
                        catch
                        {
                        }
                    }
                    // PointID comes from the daily record's EquipmentLedgerId, not from the
                    // enclosing point model.
                    dailyInspectData.PointID = dataModel.DailyModel.EquipmentLedgerId;
                    var roiModels = dataModel.TargetModels;
                    // StorageDirectory is fixed to the inspection's own day folder here, before
                    // the attachment loop below reuses the dailyPath variable.
                    dailyInspectData.StorageDirectory = dailyPath;
                    // A null target list leaves TargetList unset; an empty list gives an empty
                    // TargetList.
                    if (roiModels != null)
                    {
                        dailyInspectData.TargetList = new List<TargetData>();
                        foreach (var roiModel in roiModels)
                        {
                            // The integer ROI ID becomes text here and is parsed back with
                            // int.Parse in ToDailyItemDataModel. Defect codes are cast to
                            // DefectType, and each target's Emissivity is set to 0 rather than
                            // copied.
                            var target = new TargetData
                            {
                                ID = roiModel.ID.ToString(),
                                TaskItemID = roiModel.TaskItemUUID,
                                Name = roiModel.Name,
                                MaxTemperature = roiModel.Max,
                                MinTemperature = roiModel.Min,
                                SystemDefectType = (PelriBex.Navitir.Types.DefectType)roiModel.SystemDefectType,
                                SystemDefectText = roiModel.SystemDefectText,
                                UserDefectType = (PelriBex.Navitir.Types.DefectType)roiModel.UserDefectType,
                                UserDefectText = roiModel.UserDefectText,
                                Emissivity = 0
                            };
                            dailyInspectData.TargetList.Add(target);
                        }
                    }
                    var attachmentModels = dataModel.AttachmentModels;
                    // A null attachment list leaves AttachmentList unset.
                    if (attachmentModels != null)
                    {
                        dailyInspectData.AttachmentList = new List<AttachData>();
                        foreach (var attachmentModel in attachmentModels)
                        {
                            // ShotDate text is parsed by Convert.ToDateTime under the current
                            // culture; text it cannot parse throws, and nothing here catches it.
                            var attachData = new AttachData()
                            {
                                ID = attachmentModel.ID,
                                TaskItemID = attachmentModel.TaskItemUUID,
                                ShotDate = Convert.ToDateTime(attachmentModel.ShotDate),
                            };
                            // Each attachment gets a day folder from its own ShotDate, which can
                            // differ from the inspection's day. Reassigning dailyPath does not
                            // touch StorageDirectory or the inspection's IR and DC paths, which
                            // were set earlier.
                            dailyPath = System.IO.Path.Combine(pointDataDirectory, attachData.ShotDate.ToString("yyyy-MM-dd"));
                            attachData.IRPath = System.IO.Path.Combine(dailyPath, attachmentModel.IRPath);
                            attachData.DCPath = System.IO.Path.Combine(dailyPath, attachmentModel.DCPath);
                            dailyInspectData.AttachmentList.Add(attachData);
                        }
                    }
                    //添加巡检的图谱信息
                    pointDailyData.AddDailyItemData(dailyInspectData);
                });
                ledgerDailyData.AddPointDailyData(pointDailyData);
            });
            return ledgerDailyData;
        }
        /// <summary>
        /// Rebuilds the aggregated model from a LedgerDailyData. The point's ID is passed into
        /// every conversion, so EquipmentLedgerId follows the enclosing point, and the ledger's
        /// directories are not carried back.
        /// </summary>
        public static AggregationLedgerDailyModel ToLedgerDaily(LedgerDailyData ledgerDailyData)
        {
            AggregationLedgerDailyModel ledgerDaily = new AggregationLedgerDailyModel(ledgerDailyData.LedgerID);
            ledgerDailyData.PointDailyDataList.ForEach(pointDailyData =>
            {
                List<DailyItemDataModel> modelList = new List<DailyItemDataModel>();
                pointDailyData.InspectDataList.ForEach(data =>
                {
                    // Each inspection of the point is converted in list order into one
                    // DailyItemDataModel.
                    modelList.Add(ToDailyItemDataModel(new PointID(pointDailyData.PointID), data));
                });
                var model = new PointDailyDataModel(pointDailyData.PointID,modelList);
                ledgerDaily.AddPointDailyDataModel(model);
            });
            return ledgerDaily;
        }

        /// <summary>
        /// Reverse of the inner loop of ToLedgerDailyData, with the caller's point ID used as
        /// EquipmentLedgerId.
        /// </summary>
        public static DailyItemDataModel ToDailyItemDataModel(PointID localPointID, DailyInspectData dailyInspectData)
        {
            var daily = new DailyModel();
            daily.UUID = dailyInspectData.ID;
            daily.Weather = dailyInspectData.Weather;
            daily.WindSpeed = dailyInspectData.WindSpeed;
            daily.Temperature = dailyInspectData.Temperature;
            daily.Humidity = dailyInspectData.Humidity;
            daily.Distance = dailyInspectData.Distance;
            daily.Emissivity = dailyInspectData.Emissivity;
            // Only the file name is kept; for example, D\P1\<day>\a.jpg becomes a.jpg. This undoes
            // the folder joins made when the model was loaded.
            daily.IRPath = System.IO.Path.GetFileName(dailyInspectData.IRPath);
            daily.DCPath = System.IO.Path.GetFileName(dailyInspectData.DCPath);
            // ShootDate, ShootTime and CreateTime all take ShotDateTime. ModifiedDateTime is not
            // written back, but UpdateTicks is.
            daily.ShootDate = dailyInspectData.ShotDateTime;
            daily.ShootTime = dailyInspectData.ShotDateTime;
            // Defect results are stored as the GetHashCode of each enum value.
            daily.SystemDefectType = dailyInspectData.SystemDefectResult.GetHashCode();
            daily.UserDefectType = dailyInspectData.UserDefectResult.GetHashCode();
            daily.CreateTime = dailyInspectData.ShotDateTime;
            daily.EquipmentLedgerId = localPointID.ID;
            daily.DataId = "";
            daily.UpdateTicks = dailyInspectData.UpdateTicks;
            List<TaskItemRoiModel> targetModels = new List<TaskItemRoiModel>();
            // Every target ID must be numeric text, because int.Parse throws on anything else.
            // TaskItemUUID is taken from the inspection ID, not from the target's own TaskItemID.
            dailyInspectData.TargetList.ForEach(tag =>
            {
                var tagModel = new TaskItemRoiModel
                {
                    TaskItemUUID = dailyInspectData.ID,
                    ID = int.Parse(tag.ID),
                    Name = tag.Name,
                    Max = tag.MaxTemperature,
                    Min = tag.MinTemperature,
                    SystemDefectType = tag.SystemDefectType.GetHashCode(),
                    SystemDefectText = tag.SystemDefectText,
                    UserDefectType = tag.UserDefectType.GetHashCode(),
                    UserDefectText = tag.UserDefectText
                };
                targetModels.Add(tagModel);
            });
            List<TaskItemExModel> attachmentModelList = new List<TaskItemExModel>();
            // A null AttachmentList yields an empty AttachmentModels list, not null.
            if (dailyInspectData.AttachmentList != null)
            {
                dailyInspectData.AttachmentList.ForEach(attach =>
                {
                    var attachmentModel = new TaskItemExModel()
                    {
                        TaskItemUUID = dailyInspectData.ID,
                        IRPath = System.IO.Path.GetFileName(attach.IRPath),
                        DCPath = System.IO.Path.GetFileName(attach.DCPath),
                        ID = attach.ID,
                        ShotDate = attach.ShotDate.ToString("G"),
                    };
                    attachmentModelList.Add(attachmentModel);
                });
            }
            DailyItemDataModel dailyItemDataModel = new DailyItemDataModel(daily, targetModels)
            {
                AttachmentModels = attachmentModelList
            };
            return dailyItemDataModel;
        }
        /// <summary>
        /// 转换为DailyItemDataModel模型
        /// </summary>
        /// <param name="dailyInspectData"></param>
        /// <returns></returns>
        public static DailyItemDataModel ToDailyItemDataModel(DailyInspectData dailyInspectData)
        {
            // Same mapping as the overload above, except that EquipmentLedgerId comes from the
            // inspection's own PointID.
            var daily = new DailyModel();
            daily.UUID = dailyInspectData.ID;
            daily.Weather = dailyInspectData.Weather;
            daily.WindSpeed = dailyInspectData.WindSpeed;
            daily.Temperature = dailyInspectData.Temperature;
            daily.Humidity = dailyInspectData.Humidity;
            daily.Distance = dailyInspectData.Distance;
            daily.Emissivity = dailyInspectData.Emissivity;
            daily.IRPath = System.IO.Path.GetFileName(dailyInspectData.IRPath);
            daily.DCPath = System.IO.Path.GetFileName(dailyInspectData.DCPath);
            daily.ShootDate = dailyInspectData.ShotDateTime;
            daily.ShootTime = dailyInspectData.ShotDateTime;
            daily.SystemDefectType = dailyInspectData.SystemDefectResult.GetHashCode();
            daily.UserDefectType = dailyInspectData.UserDefectResult.GetHashCode();
            daily.CreateTime = dailyInspectData.ShotDateTime;
            // The ID that ToLedgerDailyData filled from EquipmentLedgerId goes back to the same
            // field.
            daily.EquipmentLedgerId = dailyInspectData.PointID;
            daily.DataId = "";
            daily.UpdateTicks = dailyInspectData.UpdateTicks;
            List<TaskItemRoiModel> targetModels = new List<TaskItemRoiModel>();
            // The same int.Parse rule on target IDs applies here.
            dailyInspectData.TargetList.ForEach(tag =>
            {
                var tagModel = new TaskItemRoiModel
                {
                    TaskItemUUID = dailyInspectData.ID,
                    ID = int.Parse(tag.ID),
                    Name = tag.Name,
                    Max = tag.MaxTemperature,
                    Min = tag.MinTemperature,
                    SystemDefectType = tag.SystemDefectType.GetHashCode(),
                    SystemDefectText = tag.SystemDefectText,
                    UserDefectType = tag.UserDefectType.GetHashCode(),
                    UserDefectText = tag.UserDefectText
                };
                targetModels.Add(tagModel);
            });
            List<TaskItemExModel> attachmentModelList = new List<TaskItemExModel>();
            if (dailyInspectData.AttachmentList != null)
            {
                dailyInspectData.AttachmentList.ForEach(attach =>
                {
                    var attachmentModel = new TaskItemExModel()
                    {
                        TaskItemUUID = dailyInspectData.ID,
                        IRPath = System.IO.Path.GetFileName(attach.IRPath),
                        DCPath = System.IO.Path.GetFileName(attach.DCPath),
                        ID = attach.ID,
                        ShotDate = attach.ShotDate.ToString("G"),
                    };
                    attachmentModelList.Add(attachmentModel);
                });
            }
            DailyItemDataModel dailyItemDataModel = new DailyItemDataModel(daily, targetModels)
            {
                AttachmentModels = attachmentModelList
            };
            return dailyItemDataModel;
        }
    }
}
