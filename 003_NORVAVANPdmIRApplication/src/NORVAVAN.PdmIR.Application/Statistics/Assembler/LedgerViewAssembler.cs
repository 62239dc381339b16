/*
 * Turns ledger and point inspection domain data into statistics and inspection DTOs.
 * ToLedgerInspectionStatisticsDTO summarises a whole ledger and each of its points.
 * ToPointInspectionDataDTO expands one point: it converts its task and daily records through the
 * two ToInspectDataDTO overloads, then regroups the resulting per-target rows by target. A
 * target's name and deleted flag come from the point template while it still lists the target, and
 * from the recorded data otherwise.
 */
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Assembler;
using NORVAVAN.PdmIR.Application.Statistics.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Statistics.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORVAVAN.PdmIR.Application.Statistics.Assembler
{
    /// <summary>
    /// 台账视图对象装配器
    /// </summary>
    public class LedgerViewAssembler
    {
        /// <summary>
        /// Copies the ledger-level counts, then adds one statistics entry per point in the order of
        /// pointInspectionDatas; LedgerAssembler converts the ledger object itself.
        /// </summary>
        public static LedgerInspectionStatisticsDTO ToLedgerInspectionStatisticsDTO(Domain.Ledger.Entity.Ledger ledger, LedgerInspectionData ledgerInspectionData)
        {
            LedgerInspectionStatisticsDTO result = new LedgerInspectionStatisticsDTO();
            result.Ledger = LedgerAssembler.ToLedgerDTO(ledger);
            // Each count is taken as-is from the domain object's method and is not recomputed from
            // the point list.
            result.EmergencyDefectCount = ledgerInspectionData.GetEmergencyCount();
            result.CriticalDefectCount = ledgerInspectionData.GetCriticalCount();
            result.GeneralDefectCount = ledgerInspectionData.GetGeneralCount();
            result.AttentionCount = ledgerInspectionData.GetAttentionCount();
            result.NormalCount = ledgerInspectionData.GetNormalCount();
            result.TotalCount = ledgerInspectionData.GetTotalCount();
            result.PointInspectionStaticsList = new List<PointInspectionStatisticsDTO>();
            foreach (PointInspectionData pointInspectionData in ledgerInspectionData.pointInspectionDatas)
            {
                PointInspectionStatisticsDTO pointInspectionStatisticsDTO = new PointInspectionStatisticsDTO();
                pointInspectionStatisticsDTO.PointID = pointInspectionData.ID;
                pointInspectionStatisticsDTO.EmergencyDefectCount = pointInspectionData.GetEmergencyCount();
                pointInspectionStatisticsDTO.CriticalDefectCount = pointInspectionData.GetCriticalCount();
                pointInspectionStatisticsDTO.GeneralDefectCount = pointInspectionData.GetGeneralCount();
                pointInspectionStatisticsDTO.AttentionCount = pointInspectionData.GetAttentionCount();
                pointInspectionStatisticsDTO.NormalCount = pointInspectionData.GetNormalCount();
                pointInspectionStatisticsDTO.TotalCount = pointInspectionData.GetTotalCount();
                // Only the point entries carry an inspection count; the ledger-level result has
                // none.
                pointInspectionStatisticsDTO.InspectCount = pointInspectionData.GetInspectCount();
                result.PointInspectionStaticsList.Add(pointInspectionStatisticsDTO);
            }
            return result;
        }

        /// <summary>
        /// pointTemplate may be null; every target is then marked deleted and keeps its recorded
        /// name.
        /// </summary>
        public static PointInspectionDataDTO ToPointInspectionDataDTO(PointTemplate pointTemplate, PointInspectionData pointInspectionData)
        {
            PointInspectionDataDTO result = new PointInspectionDataDTO();
            result.PointID = pointInspectionData.ID;
            result.EmergencyDefectCount = pointInspectionData.GetEmergencyCount();
            result.CriticalDefectCount = pointInspectionData.GetCriticalCount();
            result.GeneralDefectCount = pointInspectionData.GetGeneralCount();
            result.AttentionCount = pointInspectionData.GetAttentionCount();
            result.NormalCount = pointInspectionData.GetNormalCount();
            result.TotalCount = pointInspectionData.GetTotalCount();
            result.InspectionDataList = new List<InspectDataDTO>();
            // Task records are added before daily records, and the per-target lists built below
            // follow this order.
            foreach (TaskItemData taskItemData in pointInspectionData.TaskItemDatas)
            {
                result.InspectionDataList.Add(ToInspectDataDTO(taskItemData));
            }

            foreach (DailyInspectData dailyInspectData in pointInspectionData.DailyItemDatas)
            {
                result.InspectionDataList.Add(ToInspectDataDTO(dailyInspectData));
            }
            result.TargetInspectionStatisticsList = new List<TargetInspectionStatisticsDTO>();
            // GroupBy with a key-only result selector yields each distinct target ID once, in
            // order of first appearance; e.g. TargetDatas with IDs A, B, A give A then B.
            IEnumerable<string> targetKeys = pointInspectionData.TargetDatas.GroupBy(p => p.ID, (k, g) => k);
            foreach (string targetDataID in targetKeys)
            {
                // The first TargetData with that ID supplies the fallback name; later entries with
                // the same ID are not used for naming.
                TargetData targetData = pointInspectionData.TargetDatas.Find(a => string.Equals(a.ID, targetDataID));
                TargetInspectionStatisticsDTO targetInspectionStatisticsDTO = new TargetInspectionStatisticsDTO();
                targetInspectionStatisticsDTO.TargetID = targetData.ID;
                // The name and deleted flag come from the template when it lists the target;
                // otherwise the target counts as deleted and its recorded name is used.
                if (pointTemplate == null)
                {
                    targetInspectionStatisticsDTO.IsDeleted = true;
                    targetInspectionStatisticsDTO.TargetName = targetData.Name;
                }
                else
                {
                    // Matching is ordinal string equality of the template Id against the recorded
                    // ID.
                    InspectionTarget it = pointTemplate.InspectionTargetList.Find(t => string.Equals(t.Id, targetData.ID));
                    if (it == null)
                    {
                        targetInspectionStatisticsDTO.IsDeleted = true;
                        targetInspectionStatisticsDTO.TargetName = targetData.Name;
                    }
                    else
                    {
                        targetInspectionStatisticsDTO.IsDeleted = it.IsDeleted;
                        targetInspectionStatisticsDTO.TargetName = it.Name;
                    }
                }
                // Each target gets its own list, filled with the rows whose ID equals this
                // target's ID.
                targetInspectionStatisticsDTO.TargetInspectionDataList = new List<TargetInspectDataDTO>();
                // Gathers matching rows across all converted task and daily records, so one
                // target's history spans both sources.
                foreach (InspectDataDTO inspectDataDTO in result.InspectionDataList)
                {
                    targetInspectionStatisticsDTO.TargetInspectionDataList.AddRange(inspectDataDTO.TargetInspectDataList.FindAll(p => p.ID == targetData.ID));
                }
                result.TargetInspectionStatisticsList.Add(targetInspectionStatisticsDTO);
            }

            return result;
        }

        /// <summary>
        /// Builds one inspection DTO from a task record, with one row per measured target. Each row
        /// repeats the record's weather, wind speed, ambient temperature, humidity, distance and
        /// shot time, and the record's attachments are also copied.
        /// </summary>
        public static InspectDataDTO ToInspectDataDTO(TaskItemData taskItemData)
        {
            InspectDataDTO inspectData = new InspectDataDTO();
            taskItemData.TargetList.ForEach(td => {
                // InspectDataID is left unset for task rows, unlike in the daily overload.
                TargetInspectDataDTO tid = new TargetInspectDataDTO();
                tid.ID = td.ID;
                tid.Name = td.Name;
                tid.MaxTemperature = td.MaxTemperature;
                tid.MinTemperature = td.MinTemperature;
                tid.SystemDefectText = td.SystemDefectText;
                tid.SystemDefectType = td.SystemDefectType;
                tid.UserDefectType = td.UserDefectType;
                tid.UserDefectText = td.UserDefectText;
                tid.Weather = taskItemData.Weather;
                tid.WindSpeed = taskItemData.WindSpeed;
                tid.Temperature = taskItemData.Temperature;
                tid.Humidity = taskItemData.Humidity;
                tid.Distance = taskItemData.Distance;
                // Per-target emissivity comes from the target, while the record-level Emissivity
                // below comes from the task item.
                tid.Emissivity = td.Emissivity;
                tid.ShotDateTime = taskItemData.ShotDate;
                inspectData.TargetInspectDataList.Add(tid);
            });
            // A null attachment list leaves the DTO's attachment list as constructed.
            if (taskItemData.AttachmentList != null)
                taskItemData.AttachmentList.ForEach(at=>inspectData.AttachmentList.Add(new AttachmentDTO() { ID = at.ID, DCPath = at.DCPath, IRPath = at.IRPath, ShotDate = at.ShotDate}));
            // Type records the source: Task here and Daily in the other overload.
            inspectData.Type = PelriBex.Navitir.Types.DataType.Task;
            inspectData.Humidity = taskItemData.Humidity;
            inspectData.ID = taskItemData.ID;
            inspectData.PointID = taskItemData.PointID;
            inspectData.ModifiedDateTime = taskItemData.ModifiedDate;
            inspectData.ShotDateTime = taskItemData.ShotDate;
            inspectData.Temperature = taskItemData.Temperature;
            inspectData.Weather = taskItemData.Weather;
            inspectData.WindSpeed = taskItemData.WindSpeed;
            inspectData.Distance = taskItemData.Distance;
            inspectData.Emissivity = taskItemData.Emissivity;
            inspectData.IRPath = taskItemData.IRPath;
            inspectData.DCPath = taskItemData.DCPath;
            return inspectData;
        }

        /// <summary>
        /// Daily counterpart of the task overload, with the same field mapping. Each row also
        /// records its TaskItemID as InspectDataID, no attachments are copied, and dates come from
        /// ShotDateTime and ModifiedDateTime.
        /// </summary>
        public static InspectDataDTO ToInspectDataDTO(DailyInspectData dailyInspectData)
        {
            InspectDataDTO inspectData = new InspectDataDTO();
            dailyInspectData.TargetList.ForEach(td =>
            {
                TargetInspectDataDTO tid = new TargetInspectDataDTO();
                tid.InspectDataID = td.TaskItemID;
                tid.ID = td.ID;
                tid.Name = td.Name;
                tid.MaxTemperature = td.MaxTemperature;
                tid.MinTemperature = td.MinTemperature;
                tid.Emissivity = td.Emissivity;
                tid.SystemDefectText = td.SystemDefectText;
                tid.SystemDefectType = td.SystemDefectType;
                tid.UserDefectType = td.UserDefectType;
                tid.UserDefectText = td.UserDefectText;
                tid.Weather = dailyInspectData.Weather;
                tid.WindSpeed = dailyInspectData.WindSpeed;
                tid.Temperature = dailyInspectData.Temperature;
                tid.Humidity = dailyInspectData.Humidity;
                tid.Distance = dailyInspectData.Distance;
                tid.ShotDateTime = dailyInspectData.ShotDateTime;
                inspectData.TargetInspectDataList.Add(tid);
            });
            // Marked Daily so the record can still be told apart from task data after the two are
            // merged in ToPointInspectionDataDTO.
            inspectData.Type = PelriBex.Navitir.Types.DataType.Daily;
            inspectData.Humidity = dailyInspectData.Humidity;
            inspectData.ID = dailyInspectData.ID;
            inspectData.PointID = dailyInspectData.PointID;
            inspectData.ModifiedDateTime = dailyInspectData.ModifiedDateTime;
            inspectData.ShotDateTime = dailyInspectData.ShotDateTime;
            inspectData.Temperature = dailyInspectData.Temperature;
            inspectData.Weather = dailyInspectData.Weather;
            inspectData.WindSpeed = dailyInspectData.WindSpeed;
            inspectData.Distance = dailyInspectData.Distance;
            inspectData.Emissivity = dailyInspectData.Emissivity;
            inspectData.IRPath = dailyInspectData.IRPath;
            inspectData.DCPath = dailyInspectData.DCPath;
            return inspectData;
        }
    }
}
