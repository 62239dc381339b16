/*
 * Flattens a report's task-inspection items and daily-inspection items into one list of
 * InspectionData objects, turning each item's stored relative image paths into full paths under
 * directories supplied by the storage provider. Task items are converted first, then daily items,
 * and both keep their source order. Task items resolve files under a per-task directory. Daily
 * items resolve them under one daily directory for the equipment site, plus a point folder and a
 * shoot-day folder. Regions of interest become targets, and extra shots become attachments, which
 * only task items carry.
 */
using PelriBex.XCloud.Repository.DataBase.Model;
using PelriBex.XCloud.Repository.Model;
using NORVAVAN.PdmIR.Domain.Report.Entity;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.IO;

namespace PelriBex.XCloud.Repository.Converter
{
    /// <summary>
    /// 报表数据模型/传输对象转换器
    /// </summary>
    public static class ReportConverter
    {

        /// <summary>
        /// 模型=》传输对象
        /// </summary>
        /// <param name="reportDataModel">巡检任务/点位日常数据模型</param>
        /// <param name="equipmentLedgerModel">所属设备台账</param>
        /// <param name="storageProvider">存储提供者</param>
        public static List<InspectionData> ToInspectionDataList(
            ReportDataModel reportDataModel,
            EquipmentLedgerModel equipmentLedgerModel,
            IStorageProvider storageProvider)
        {
            // Results accumulate here in insertion order, so callers see every task item before
            // any daily item.
            List<InspectionData> InspectionDataDTOList = new List<InspectionData>();
            #region 巡视任务
            foreach (var aggItem in reportDataModel.AggregationTaskItemModelList)
            {
                // The directory is looked up per item from its TaskUUID, so items from different
                // tasks can resolve to different roots. It is shared by the main image paths and
                // by every attachment path of this item.
                string taskFileStorageDirPath = storageProvider.GetTaskStorage(new PelriBex.Navitir.Types.TaskID(aggItem.TaskItemModel.TaskUUID));
                // Task items carry no emissivity or update ticks in this mapping, so both are
                // fixed at zero. Defect codes are cast straight to DefectType, which does not
                // check that the value is a defined member.
                InspectionData detectionResultItemDTO = new InspectionData()
                {
                    ID = aggItem.TaskItemModel.UUID,
                    PointID = aggItem.TaskItemModel.EquipmentLedgerId,
                    Weather = aggItem.TaskItemModel.Weather,
                    WindSpeed = aggItem.TaskItemModel.WindSpeed,
                    Temperature = aggItem.TaskItemModel.Temperature,
                    Humidity = aggItem.TaskItemModel.Humidity,
                    Distance = aggItem.TaskItemModel.Distance,
                    UserName = aggItem.TaskItemModel.UserName,
                    Emissivity = 0F,
                    IRPath = Path.Combine(taskFileStorageDirPath, aggItem.TaskItemModel.IRPath),
                    DCPath = Path.Combine(taskFileStorageDirPath, aggItem.TaskItemModel.DCPath),
                    ShotDateTime = Convert.ToDateTime(aggItem.TaskItemModel.ShotDate),
                    SystemDefectResult = (PelriBex.Navitir.Types.DefectType)aggItem.TaskItemModel.SystemDefectType,
                    UserDefectResult = (PelriBex.Navitir.Types.DefectType)aggItem.TaskItemModel.UserDefectType,
                    UserDefectText = aggItem.TaskItemModel.UserDefectText,
                    ModifiedDateTime = Convert.ToDateTime(aggItem.TaskItemModel.ModifiedDate),
                    UpdateTicks = 0L,
                    TargetList = new List<TargetData>(),
                    AttachmentList = new List<AttachData>()
                };
                // A null ROI list is skipped by the null-conditional call, leaving TargetList
                // empty rather than null.
                aggItem.TaskItemRoiModels?.ForEach(roi =>
                {
                    detectionResultItemDTO.TargetList.Add(new TargetData()
                    {
                        ID = roi.ID.ToString(),
                        TaskItemID = roi.TaskItemUUID,
                        Name = roi.Name,
                        MaxTemperature = roi.Max,
                        MinTemperature = roi.Min,
                        SystemDefectType = (PelriBex.Navitir.Types.DefectType)roi.SystemDefectType,
                        SystemDefectText = roi.SystemDefectText,
                        UserDefectType = (PelriBex.Navitir.Types.DefectType)roi.UserDefectType,
                        UserDefectText = roi.UserDefectText,
                        Emissivity = 0F,
                    });
                });
                // Attachment paths are combined with the same task directory as the main image. If
                // a stored path is absolute, Path.Combine returns it unchanged.
                aggItem.TaskItemExModels?.ForEach(ex =>
                {
                    detectionResultItemDTO.AttachmentList.Add(new AttachData()
                    {
                        ID = ex.ID,
                        TaskItemID = ex.TaskItemUUID,
                        IRPath = Path.Combine(taskFileStorageDirPath, ex.IRPath),
                        DCPath = Path.Combine(taskFileStorageDirPath, ex.DCPath),
                        ShotDate = Convert.ToDateTime(ex.ShotDate)
                    });
                });
                // The item is added only after its targets and attachments are filled.
                InspectionDataDTOList.Add(detectionResultItemDTO);
            }
            #endregion
            #region 日常巡检
            // Computed once, outside the loop, from the ledger model's EquipmentSiteUUID, so all
            // daily items share this root whatever their own ledger id.
            string dailyFileStorageDir = storageProvider.GetDailyStorage(new PelriBex.Navitir.Types.LedgerID(equipmentLedgerModel.EquipmentSiteUUID));
            foreach (var dailyItem in reportDataModel.DailyItemDataModelList)
            {
                // Builds root/EquipmentLedgerId/day, where the day folder is ShootTime formatted
                // as yyyy-MM-dd. Items shot on the same day for the same point therefore share one
                // folder.
                string pointFileStorageDirPath = Path.Combine(Path.Combine(dailyFileStorageDir, dailyItem.DailyModel.EquipmentLedgerId), dailyItem.DailyModel.ShootTime.ToString("yyyy-MM-dd"));
                // Unlike task items, daily items take emissivity and update ticks from the model.
                // ModifiedDateTime reuses ShootDate, and UserDefectText is always empty here.
                InspectionData detectionResultItemDTO = new InspectionData()
                {
                    ID = dailyItem.DailyModel.UUID,
                    PointID = dailyItem.DailyModel.EquipmentLedgerId,
                    Weather = dailyItem.DailyModel.Weather,
                    WindSpeed = dailyItem.DailyModel.WindSpeed,
                    Temperature = dailyItem.DailyModel.Temperature,
                    Humidity = dailyItem.DailyModel.Humidity,
                    Distance = dailyItem.DailyModel.Distance,
                    Emissivity = (float)dailyItem.DailyModel.Emissivity,
                    IRPath = Path.Combine(pointFileStorageDirPath, dailyItem.DailyModel.IRPath),
                    DCPath = Path.Combine(pointFileStorageDirPath, dailyItem.DailyModel.DCPath),
                    ShotDateTime = Convert.ToDateTime(dailyItem.DailyModel.ShootDate),
                    SystemDefectResult = (PelriBex.Navitir.Types.DefectType)dailyItem.DailyModel.SystemDefectType,
                    UserDefectResult = (PelriBex.Navitir.Types.DefectType)dailyItem.DailyModel.UserDefectType,
                    UserDefectText = "",
                    ModifiedDateTime = Convert.ToDateTime(dailyItem.DailyModel.ShootDate),
                    UserName = dailyItem.DailyModel.UserName,
                    UpdateTicks = dailyItem.DailyModel.UpdateTicks,
                    TargetList = new List<TargetData>(),
                    AttachmentList = new List<AttachData>()
            };
                // Daily targets are mapped exactly like task ROIs, with emissivity fixed at zero.
                // No attachments are added for daily items, so their AttachmentList stays empty.
                dailyItem.TargetModels?.ForEach(roi =>
                {
                    detectionResultItemDTO.TargetList.Add(new TargetData()
                    {
                        ID = roi.ID.ToString(),
                        TaskItemID = roi.TaskItemUUID,
                        Name = roi.Name,
                        MaxTemperature = roi.Max,
                        MinTemperature = roi.Min,
                        SystemDefectType = (PelriBex.Navitir.Types.DefectType)roi.SystemDefectType,
                        SystemDefectText = roi.SystemDefectText,
                        UserDefectType = (PelriBex.Navitir.Types.DefectType)roi.UserDefectType,
                        UserDefectText = roi.UserDefectText,
                        Emissivity = 0F,
                    });
                });
                InspectionDataDTOList.Add(detectionResultItemDTO);
            }
            #endregion
            // An empty list is returned when both source lists are empty.
            return InspectionDataDTOList;
        }
    }
}
