/*
 * Maps task data between domain entities and DTOs in both directions and derives defect statistics
 * along the way. ToTaskItemDTO builds each item, and ToTaskDTO calls it for every item and places
 * each item in one bucket by its effective defect type. The ledger overload of ToTaskDTO and
 * ToLedgerTaskDTO build on ToTaskDTO, and ToLedgerTaskDTO sums its buckets across tasks.
 * ToTaskItem maps an item DTO back to entity data. ToTaskViewDTO counts defects per item while
 * resolving each item's point, location and device from the ledger.
 */
using System.Collections.Generic;
using System.Linq;

using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Application.Task.Assembler
{
    public static class TaskAssembler
    {
        /// <summary>
        /// Copies an item's scalar fields and maps its targets and attachments. A null target or
        /// attachment list leaves the DTO's list unassigned, while an empty list gives an empty
        /// list.
        /// </summary>
        public static TaskItemDTO ToTaskItemDTO(TaskItemData taskItem)
        {
            TaskItemDTO dto = new TaskItemDTO();
            dto.ID = taskItem.ID;
            dto.Weather = taskItem.Weather;
            dto.WindSpeed = taskItem.WindSpeed;
            dto.Temperature = taskItem.Temperature;
            dto.Humidity = taskItem.Humidity;
            dto.Distance = taskItem.Distance;
            dto.Emissivity = taskItem.Emissivity;
            dto.IRPath = taskItem.IRPath;
            dto.DCPath = taskItem.DCPath;
            dto.ShotDate = taskItem.ShotDate;

            if (taskItem.TargetList != null && taskItem.TargetList.Count > 0)
            {
                // The system type and the user type are maxima taken separately over all targets
                // by enum order, so they can come from different targets. With no targets, both
                // keep their defaults.
                dto.SystemDefectType = taskItem.TargetList.Max(p => p.SystemDefectType);
                dto.UserDefectType = taskItem.TargetList.Max(p => p.UserDefectType);
            }
            dto.ModifiedDate = taskItem.ModifiedDate;
            dto.PointId = taskItem.PointID;
            if (taskItem.TargetList != null)
            {
                dto.TargetList = new List<TargetInspectDataDTO>();
                foreach (TargetData target in taskItem.TargetList)
                {
                    TargetInspectDataDTO targetDTO = new TargetInspectDataDTO();
                    targetDTO.ID = target.ID;
                    targetDTO.Name = target.Name;
                    targetDTO.MaxTemperature = target.MaxTemperature;
                    targetDTO.MinTemperature = target.MinTemperature;
                    targetDTO.SystemDefectType = target.SystemDefectType;
                    targetDTO.SystemDefectText = target.SystemDefectText;
                    targetDTO.UserDefectType = target.UserDefectType;
                    targetDTO.UserDefectText = target.UserDefectText;
                    targetDTO.Emissivity = target.Emissivity;
                    dto.TargetList.Add(targetDTO);
                }
            }
            if (taskItem.AttachmentList != null)
            {
                dto.AttachmentList = new List<AttachmentDTO>();
                // Attachments are ordered newest ShotDate first, and ties are broken by IRPath
                // descending; two shots at the same time with paths b and a come out as b, then a.
                foreach (AttachData attachData in taskItem.AttachmentList.OrderByDescending(a=>a.ShotDate).ThenByDescending(a=>a.IRPath))
                {
                    AttachmentDTO atDTO = new AttachmentDTO();
                    atDTO.ID = attachData.ID;
                    atDTO.IRPath = attachData.IRPath;
                    atDTO.DCPath = attachData.DCPath;
                    atDTO.ShotDate = attachData.ShotDate;
                    dto.AttachmentList.Add(atDTO);
                }
            }

            return dto;
        }
        /// <summary>
        /// Same as ToTaskDTO(taskData), with the ledger's name filled in; ledger must not be null.
        /// </summary>
        public static TaskDTO ToTaskDTO(TaskData taskData, Domain.Ledger.Entity.Ledger ledger)
        {
            TaskDTO dto = ToTaskDTO(taskData);
            dto.LedgerName = ledger.Name;
            return dto;
        }

        /// <summary>
        /// Builds the ledger header, maps each task through ToTaskDTO and then sums the per-task
        /// severity buckets. Every task item with one of the six tested types is therefore counted
        /// once in the ledger totals.
        /// </summary>
        public static LedgerTaskDTO ToLedgerTaskDTO(List<TaskData> taskDatas, Domain.Ledger.Entity.Ledger ledger)
        {
            // PointCount counts all of the ledger's points, while TemplateInspectPointCount counts
            // only those that have a template.
            LedgerTaskDTO dto = new LedgerTaskDTO()
            {
                ID = ledger.ID,
                Name = ledger.Name,
                CreatedDate = System.Convert.ToDateTime(ledger.CreateDate),
                UserName = ledger.UserCode,
                PointCount = ledger.InspectionPointList.Count,
                TemplateInspectPointCount = ledger.InspectionPointList.FindAll(a => a.Template != null).Count,
                TaskDTOList = new List<TaskDTO>()
            };

            foreach (TaskData taskData in taskDatas)
            {
                TaskDTO taskDTO = ToTaskDTO(taskData);
                taskDTO.LedgerName = ledger.Name;
                dto.TaskDTOList.Add(taskDTO);
            }

            dto.AttentionDefectCount = dto.TaskDTOList.Sum(a => a.AttentionDefectCount);
            dto.CriticalDefectCount = dto.TaskDTOList.Sum(a => a.CriticalDefectCount);
            dto.EmergencyDefectCount = dto.TaskDTOList.Sum(a => a.EmergencyDefectCount);
            dto.GeneralDefectCount = dto.TaskDTOList.Sum(a => a.GeneralDefectCount);
            dto.NormalDefectCount = dto.TaskDTOList.Sum(a => a.NormalDefectCount);
            dto.UnknownDefectCount = dto.TaskDTOList.Sum(a => a.UnknownDefectCount);

            return dto;
        }

        /// <summary>
        /// Maps a task and classifies each item by one effective defect type: the item's user type
        /// when it is not Unknown, otherwise its system type, both being the per-item maxima from
        /// ToTaskItemDTO. For example, system Critical with user Unknown lands in
        /// CriticalDefectCount, but system Critical with user OK lands in NormalDefectCount,
        /// because any user type overrides the system type.
        /// </summary>
        public static TaskDTO ToTaskDTO(TaskData taskData)
        {        
            TaskDTO dto = new TaskDTO();
            dto.ID = taskData.ID;
            dto.Name = taskData.Name;
            dto.CreatedDate = taskData.CreatedDate;
            dto.LedgerID = taskData.LedgerID;
            dto.UserName = taskData.UserName;
            int defectCount = 0;

            if (taskData.TaskItemDataList != null)
            {
                dto.TaskItemList = new List<TaskItemDTO>();
                foreach (TaskItemData taskItem in taskData.TaskItemDataList)
                {
                    TaskItemDTO taskItemDTO = ToTaskItemDTO(taskItem);
                    dto.TaskItemList.Add(taskItemDTO);

                    DefectType maxDefectType = taskItemDTO.SystemDefectType;
                    if (taskItemDTO.UserDefectType != DefectType.Unknown)
                    {
                        maxDefectType = taskItemDTO.UserDefectType;
                    }
                    // Enum GetHashCode yields the underlying value, so DefectCount counts items
                    // whose effective type has a numeric value above 1. Which members that covers
                    // follows from DefectType's numbering.
                    if (maxDefectType.GetHashCode() > 1)
                    {
                        defectCount++;
                    }
                    // The branches are exclusive, so each item lands in at most one bucket, and in
                    // exactly one when its type is one of the six tested.
                    if (maxDefectType == DefectType.Attention)
                    {
                        dto.AttentionDefectCount++;
                    }
                    else if (maxDefectType == DefectType.Critical)
                    {
                        dto.CriticalDefectCount++;
                    }
                    else if (maxDefectType == DefectType.Emergency)
                    {
                        dto.EmergencyDefectCount++;
                    }
                    else if (maxDefectType == DefectType.General)
                    {
                        dto.GeneralDefectCount++;
                    }
                    else if (maxDefectType == DefectType.OK)
                    {
                        dto.NormalDefectCount++;
                    }
                    else if (maxDefectType == DefectType.Unknown)
                    {
                        dto.UnknownDefectCount++;
                    }
                }
            }

            // Counts distinct point IDs among the items, since anonymous objects compare by value.
            // Items on points A, A and B give 2, and a null item list gives 0.
            dto.CompletedPoint = taskData.TaskItemDataList == null ? 0 : taskData.TaskItemDataList.Select(a => new {a.PointID}).Distinct().Count();
            dto.DefectCount = defectCount;

            return dto;
        }

        /// <summary>
        /// DefectCount adds the attention, general, critical and emergency counts and leaves normal
        /// results out.
        /// </summary>
        public static TaskInfoDTO ToTaskInfoDTO(TaskInfo taskInfo)
        {
            TaskInfoDTO taskInfoDTO = new TaskInfoDTO()
            {
                ID = taskInfo.ID,
                Name = taskInfo.Name,
                CreatedDate = taskInfo.CreatedDate,
                LedgerName = taskInfo.LedgerName,
                UserName = taskInfo.UserName,
                InspectPointCount = taskInfo.InspectPointCount,
                ComplatedCount = taskInfo.ComplatedCount,
                DefectCount = taskInfo.AttentionCount + taskInfo.GeneralDefectCount + taskInfo.CriticalDefectCount + taskInfo.EmergencyDefectCount
            };

            return taskInfoDTO;
        }

        /// <summary>
        /// Maps an item DTO back to entity data under the given task. Each target and attachment
        /// gets the item's ID as its TaskItemID, and attachments keep their input order. The
        /// item-level defect types, which ToTaskItemDTO derives from the targets, are not mapped
        /// back.
        /// </summary>
        public static TaskItemData ToTaskItem(TaskData taskData,TaskItemDTO taskItemDTO)
        {
            TaskItemData taskItemData = new TaskItemData();
            taskItemData.TaskID = taskData.ID;
            taskItemData.ID = taskItemDTO.ID;
            taskItemData.Weather = taskItemDTO.Weather;
            taskItemData.WindSpeed = taskItemDTO.WindSpeed;
            taskItemData.Temperature = taskItemDTO.Temperature;
            taskItemData.Humidity = taskItemDTO.Humidity;
            taskItemData.Distance = taskItemDTO.Distance;
            taskItemData.Emissivity = taskItemDTO.Emissivity;
            taskItemData.IRPath = taskItemDTO.IRPath;
            taskItemData.DCPath = taskItemDTO.DCPath;
            taskItemData.ShotDate = taskItemDTO.ShotDate;
            taskItemData.ModifiedDate = taskItemDTO.ModifiedDate;
            taskItemData.PointID = taskItemDTO.PointId;
            if (taskItemDTO.TargetList != null)
            {
                taskItemData.TargetList = new List<TargetData>();
                foreach (TargetInspectDataDTO targetDTO in taskItemDTO.TargetList)
                {
                    TargetData target = new TargetData();
                    target.ID = targetDTO.ID;
                    target.TaskItemID = taskItemData.ID;
                    target.Name = targetDTO.Name;
                    target.MaxTemperature = targetDTO.MaxTemperature;
                    target.MinTemperature = targetDTO.MinTemperature;
                    target.SystemDefectType = targetDTO.SystemDefectType;
                    target.SystemDefectText = targetDTO.SystemDefectText;
                    target.UserDefectType = targetDTO.UserDefectType;
                    target.UserDefectText = targetDTO.UserDefectText;
                    target.Emissivity = targetDTO.Emissivity;
                    taskItemData.TargetList.Add(target);
                }
            }
            if (taskItemDTO.AttachmentList != null)
            {
                taskItemData.AttachmentList = new List<AttachData>();
                foreach (AttachmentDTO attachmentDTO in taskItemDTO.AttachmentList)
                {
                    AttachData attachData = new AttachData();
                    attachData.ID = attachmentDTO.ID;
                    attachData.TaskItemID = taskItemData.ID;
                    attachData.IRPath = attachmentDTO.IRPath;
                    attachData.DCPath = attachmentDTO.DCPath;
                    attachData.ShotDate = attachmentDTO.ShotDate;
                    taskItemData.AttachmentList.Add(attachData);
                }
            }
            return taskItemData;
        }

        /// <summary>
        /// Builds a defect summary for one task against its ledger, starting every count at zero.
        /// The task's item list must not be null, since the loop below iterates it directly.
        /// </summary>
        public static TaskViewDTO ToTaskViewDTO(TaskData taskData, Domain.Ledger.Entity.Ledger ledger)
        {
            TaskViewDTO taskViewDTO = new TaskViewDTO();
            taskViewDTO.ID = taskData.ID;
            taskViewDTO.Name = taskData.Name;
            taskViewDTO.LedgerID = taskData.LedgerID;
            taskViewDTO.LedgerName = ledger.Name;
            taskViewDTO.EmergencyDefectCount = 0;
            taskViewDTO.CriticalDefectCount = 0;
            taskViewDTO.GeneralDefectCount = 0;
            taskViewDTO.AttentionCount = 0;
            taskViewDTO.NormalCount = 0;
            taskViewDTO.TotalCount = 0;

            foreach (TaskItemData taskItem in taskData.TaskItemDataList)
            {
                TaskItemViewDTO taskItemViewDTO = new TaskItemViewDTO();
                taskItemViewDTO.ID = taskItem.ID;
                taskItemViewDTO.PointID = taskItem.PointID;

                // The point, its location and its device must all exist in the ledger, because
                // First throws InvalidOperationException when nothing matches.
                InspectionPoint point = ledger.InspectionPointList.First(p => p.ID == taskItem.PointID);
                taskItemViewDTO.Location = ledger.LocationList.First(p => p.ID == point.LocationID).Name;
                taskItemViewDTO.Device = ledger.DeviceList.First(p => p.ID == point.DeviceID).Name;
                taskItemViewDTO.Phase = point.Phase;
                taskItemViewDTO.Part = point.Part;

                if (taskItem.TargetList != null && taskItem.TargetList.Count > 0)
                {
                    // Here the choice between user and system type is made per target before
                    // taking the maximum. ToTaskDTO instead takes the user and system maxima over
                    // all targets first, so the two methods can classify the same item
                    // differently.
                    DefectType maxDefectType = taskItem.TargetList.Max(p => p.UserDefectType == DefectType.Unknown ? p.SystemDefectType : p.UserDefectType);
                    // Each item adds at most one to a single bucket and to TotalCount. Unknown
                    // results and items without targets add nothing, so TotalCount counts
                    // classified items only.
                    switch (maxDefectType)
                    {
                        case DefectType.Unknown: break;
                        case DefectType.OK:
                            taskItemViewDTO.NormalCount++;
                            taskItemViewDTO.TotalCount++;
                            break;
                        case DefectType.Attention:
                            taskItemViewDTO.AttentionCount++;
                            taskItemViewDTO.TotalCount++;
                            break;
                        case DefectType.General:
                            taskItemViewDTO.GeneralDefectCount++;
                            taskItemViewDTO.TotalCount++;
                            break;
                        case DefectType.Critical:
                            taskItemViewDTO.CriticalDefectCount++;
                            taskItemViewDTO.TotalCount++;
                            break;
                        case DefectType.Emergency:
                            taskItemViewDTO.EmergencyDefectCount++;
                            taskItemViewDTO.TotalCount++;
                            break;
                        default: break;
                    }
                }
                // The item's counts, each 0 or 1, are added to the task totals. With three items
                // classified OK, Critical and Unknown, the task ends with NormalCount 1,
                // CriticalDefectCount 1 and TotalCount 2.
                taskViewDTO.EmergencyDefectCount += taskItemViewDTO.EmergencyDefectCount;
                taskViewDTO.CriticalDefectCount += taskItemViewDTO.CriticalDefectCount;
                taskViewDTO.GeneralDefectCount += taskItemViewDTO.GeneralDefectCount;
                taskViewDTO.AttentionCount += taskItemViewDTO.AttentionCount;
                taskViewDTO.NormalCount += taskItemViewDTO.NormalCount;
                taskViewDTO.TotalCount += taskItemViewDTO.TotalCount;
            }
            return taskViewDTO;
        }
    }
}
