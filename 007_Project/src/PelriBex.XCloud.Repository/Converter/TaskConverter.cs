/*
 * Converts inspection tasks in both directions between the aggregated storage models and the
 * TaskData transfer object, walking task, items, ROI rows and attachment rows in matching order.
 * Stored records keep bare file names and dates as "yyyy-MM-dd HH:mm:ss" strings. The transfer
 * object carries full paths under the task's storage directory and DateTime values. Going to the
 * transfer object joins each file name to that directory; going back keeps only the file name, so
 * a round trip gives back the stored name. Going back also fills the site and location columns
 * with fixed placeholder values whatever the input holds.
 */
using PelriBex.XCloud.Repository.DataBase.Model;
using PelriBex.XCloud.Repository.Model;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.IO;

namespace PelriBex.XCloud.Repository.Converter
{
    /// <summary>
    /// 巡检任务数据后端传输对象/模型转换器
    /// </summary>
    public static class TaskConverter
    {
        /// <summary>
        /// 模型 =》传输对象
        /// </summary>
        /// <param name="aggregationTask">网关任务模型</param>
        /// <param name="storageProvider">存储服务提供者</param>
        public static TaskData ToTask(AggregationTaskModel aggregationTask, IStorageProvider storageProvider)
        {
            // The aggregate's TaskModel is the task row; its items, ROI rows and attachment rows
            // come from AggItemList below.
            TaskModel taskModel = aggregationTask.TaskModel;
            // DataDirectory is set first because every item and attachment path below is joined
            // onto it. UserName is always empty at task level; only items carry a user name.
            // Convert.ToDateTime turns a null date string into DateTime.MinValue and throws
            // FormatException on text it cannot parse.
            TaskData taskDTO = new TaskData()
            {
                ID = taskModel.UUID,
                Name = taskModel.Name,
                CreatedDate = Convert.ToDateTime(taskModel.CreatedDate),
                LedgerID = taskModel.SiteID,
                UserName = "",
                DataDirectory = storageProvider.GetTaskStorage(new TaskID(taskModel.UUID)),
                TaskItemDataList = new List<TaskItemData>()
            };
            // The items keep the order of AggItemList, and each one is converted on its own.
            foreach (var item in aggregationTask.AggItemList)
            {
                TaskItemModel taskItemModel = item.TaskItemModel;
                TaskItemData taskItemDTO = new TaskItemData();
                #region item基础数据
                taskItemDTO.ID = taskItemModel.UUID;
                taskItemDTO.TaskID = taskItemModel.TaskUUID;
                taskItemDTO.Weather = taskItemModel.Weather;
                taskItemDTO.WindSpeed = taskItemModel.WindSpeed;
                taskItemDTO.Temperature = taskItemModel.Temperature;
                taskItemDTO.Humidity = taskItemModel.Humidity;
                taskItemDTO.Distance = taskItemModel.Distance;
                // The stored value is a bare file name such as "x-IR.jpg", which becomes
                // "<DataDirectory>\x-IR.jpg". If the stored value is already rooted, Path.Combine
                // returns it unchanged.
                taskItemDTO.IRPath = System.IO.Path.Combine(taskDTO.DataDirectory, taskItemModel.IRPath);
                taskItemDTO.DCPath = System.IO.Path.Combine(taskDTO.DataDirectory, taskItemModel.DCPath);
                taskItemDTO.ShotDate = Convert.ToDateTime(taskItemModel.ShotDate);
                taskItemDTO.UserName = taskItemModel.UserName;
                taskItemDTO.ModifiedDate = Convert.ToDateTime(taskItemModel.ModifiedDate);
                // The stored EquipmentLedgerId becomes the point ID of the transfer object;
                // ToTaskItem maps it back the same way.
                taskItemDTO.PointID = taskItemModel.EquipmentLedgerId;
                #endregion
                #region ROI
                // The item is added to the list before its targets and attachments are filled.
                // This still works because the list holds the same object that the next steps
                // fill.
                taskDTO.TaskItemDataList.Add(taskItemDTO);
                List<TaskItemRoiModel> taskItemRoiModels = item.TaskItemRoiModels;
                // When the aggregate has no ROI list, TargetList is not assigned and keeps
                // whatever TaskItemData starts with. An empty list still gets a new empty
                // TargetList.
                if (taskItemRoiModels != null)
                {
                    taskItemDTO.TargetList = new List<TargetData>();
                    foreach (var roi in taskItemRoiModels)
                    {
                        TargetData targetDTO = new TargetData();
                        // The integer ROI ID becomes a string here. ToTaskItem parses it back with
                        // int.Parse, so IDs only make the round trip if they stay numeric.
                        targetDTO.ID = roi.ID.ToString();
                        targetDTO.TaskItemID = roi.TaskItemUUID;
                        targetDTO.Name = roi.Name;
                        targetDTO.MaxTemperature = roi.Max;
                        targetDTO.MinTemperature = roi.Min;
                        // The stored defect codes are plain ints cast straight to DefectType, so a
                        // code with no matching enum member passes through as an unnamed value.
                        targetDTO.SystemDefectType = (DefectType)roi.SystemDefectType;
                        targetDTO.SystemDefectText = roi.SystemDefectText;
                        targetDTO.UserDefectType = (DefectType)roi.UserDefectType;
                        targetDTO.UserDefectText = roi.UserDefectText;
                        // Emissivity is not read from the ROI row; every converted target gets 0.
                        targetDTO.Emissivity = 0f;
                        taskItemDTO.TargetList.Add(targetDTO);
                    }
                }
                #endregion
                #region Metadata
                List<TaskItemExModel> taskItemExModels = item.TaskItemExModels;
                // Like the ROI list, a null attachment list leaves AttachmentList unassigned
                // instead of empty.
                if (taskItemExModels != null)
                {
                    taskItemDTO.AttachmentList = new List<AttachData>();
                    foreach (var ex in taskItemExModels)
                    {
                        AttachData attachDataDTO = new AttachData();
                        attachDataDTO.ID = ex.ID;
                        attachDataDTO.TaskItemID = ex.TaskItemUUID;
                        // Attachment file names are joined to the same task directory as the item
                        // images.
                        attachDataDTO.IRPath = System.IO.Path.Combine(taskDTO.DataDirectory, ex.IRPath);
                        attachDataDTO.DCPath = System.IO.Path.Combine(taskDTO.DataDirectory, ex.DCPath);
                        attachDataDTO.ShotDate = Convert.ToDateTime(ex.ShotDate);
                        taskItemDTO.AttachmentList.Add(attachDataDTO);
                    }
                }
                #endregion
            }
            // Item order follows AggItemList, and inside each item the targets and attachments
            // keep their stored order.
            return taskDTO;
        }

        /// <summary>
        /// 传输对象 =》模型
        /// </summary>
        /// <param name="taskData">巡检任务传输对象</param>
        public static AggregationTaskModel ToTask(TaskData taskData)
        {
            // This is the reverse of the conversion above: the transfer object becomes a new
            // TaskModel plus one aggregated item per TaskItemData.
            TaskModel taskModel = new TaskModel();

            taskModel.UUID = taskData.ID;
            taskModel.Name = taskData.Name;
            // Dates are stored as text without fractions of a second. For example, 09:01:00.500 is
            // written as "… 09:01:00", so a round trip drops the milliseconds.
            taskModel.CreatedDate = taskData.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss");
            // LedgerID goes back into SiteID, which is the column the forward conversion reads it
            // from.
            taskModel.SiteID = taskData.LedgerID;
            /* 以下数据库字段必须较原有IR软件检均为？,原因见T-343*/
            taskModel.Site = "?";
            // The location columns always get the default constants from LedgerConstant, not
            // anything from taskData.
            taskModel.Province = LedgerConstant.DEFAULT_PROVICE;
            taskModel.City = LedgerConstant.DEFAULT_CITY;
            taskModel.Unit = LedgerConstant.DEFAULT_UNIT;
            taskModel.SiteVoltageLevel = LedgerConstant.DEFAULT_VOLTAGE_LEVEL;
            List<AggregationTaskItemModel> aggItemList = new List<AggregationTaskItemModel>();
            // TaskItemDataList must not be null here, because ForEach is called on it directly.
            // Each item goes through ToTaskItem, keeping the list order.
            taskData.TaskItemDataList.ForEach(item =>
            {
                aggItemList.Add(ToTaskItem(item));
            });

            // The aggregate is built only after all items are converted, so it receives the full
            // item list at once.
            AggregationTaskModel aggregationTaskModel = new AggregationTaskModel(taskModel, aggItemList);
            return aggregationTaskModel;
        }

        /// <summary>
        /// 巡检数据项  传输对象 =》模型
        /// </summary>
        /// <param name="taskItemData">巡检任务传输对象</param>
        public static AggregationTaskItemModel ToTaskItem(TaskItemData taskItemData)
        {
            // ToTaskItem builds the stored row, its ROI rows and its attachment rows from one
            // transfer item. It is also public, so it can convert a single item on its own.
            TaskItemModel taskItemModel = new TaskItemModel();
            List<TaskItemRoiModel> taskItemRoiModels = new List<TaskItemRoiModel>();
            List<TaskItemExModel> taskItemExModels = new List<TaskItemExModel>();

            #region item基础数据
            taskItemModel.TaskUUID = taskItemData.TaskID;
            taskItemModel.UUID = taskItemData.ID;
            taskItemModel.Weather = taskItemData.Weather;
            taskItemModel.WindSpeed = taskItemData.WindSpeed;
            taskItemModel.Temperature = taskItemData.Temperature;
            taskItemModel.Humidity = taskItemData.Humidity;
            taskItemModel.Distance = taskItemData.Distance;
            // Only the file name is kept. For example, "D:\data\task\t-IR.jpg" is stored as
            // "t-IR.jpg", and the forward conversion rebuilds the full path from the task
            // directory.
            taskItemModel.IRPath = System.IO.Path.GetFileName(taskItemData.IRPath);
            taskItemModel.DCPath = Path.GetFileName(taskItemData.DCPath);
            taskItemModel.ShotDate = taskItemData.ShotDate.ToString("yyyy-MM-dd HH:mm:ss");
            // The item-level defect types are written here from the transfer object. The forward
            // conversion does not set them on TaskItemData; there, defects come only from the ROI
            // rows.
            taskItemModel.SystemDefectType = (int)taskItemData.SystemDefectType;
            taskItemModel.UserDefectType = (int)taskItemData.UserDefectType;
            taskItemModel.UserName = taskItemData.UserName;
            taskItemModel.ModifiedDate = taskItemData.ModifiedDate.ToString("yyyy-MM-dd HH:mm:ss");
            taskItemModel.EquipmentLedgerId = taskItemData.PointID;
            /* 以下数据库字段必须较原有IR软件检均为？,原因见T-343*/
            taskItemModel.Bay = "?";
            taskItemModel.Equipment = "?";
            taskItemModel.Part = "?";
            taskItemModel.Phase = "?";
            #endregion
            #region ROI
            // TargetList must not be null, because foreach over null throws. The forward
            // conversion leaves it unassigned when there are no ROI rows.
            foreach (var target in taskItemData.TargetList)
            {
                TaskItemRoiModel taskItemRoiModel = new TaskItemRoiModel();
                taskItemRoiModel.TaskItemUUID = target.TaskItemID;
                // int.Parse throws FormatException for an ID like "R1", which would stop the whole
                // conversion.
                taskItemRoiModel.ID = int.Parse(target.ID);
                taskItemRoiModel.Name = target.Name;
                taskItemRoiModel.Max = target.MaxTemperature;
                taskItemRoiModel.Min = target.MinTemperature;
                taskItemRoiModel.SystemDefectType = (int)target.SystemDefectType;
                taskItemRoiModel.SystemDefectText = target.SystemDefectText;
                taskItemRoiModel.UserDefectType = (int)target.UserDefectType;
                taskItemRoiModel.UserDefectText = target.UserDefectText;
                taskItemRoiModels.Add(taskItemRoiModel);
            }
            #endregion
            #region Metadata
            // AttachmentList must not be null either. Attachment paths are also reduced to bare
            // file names.
            foreach (var attach in taskItemData.AttachmentList)
            {
                TaskItemExModel taskItemExModel = new TaskItemExModel();
                taskItemExModel.TaskItemUUID = attach.TaskItemID;
                taskItemExModel.ID = attach.ID;
                taskItemExModel.IRPath = System.IO.Path.GetFileName(attach.IRPath);
                taskItemExModel.DCPath = System.IO.Path.GetFileName(attach.DCPath);
                taskItemExModel.ShotDate = attach.ShotDate.ToString("yyyy-MM-dd HH:mm:ss");
                taskItemExModels.Add(taskItemExModel);
            }
            #endregion
            // The ROI rows go in through the constructor, but the attachment rows are added
            // afterwards with AddExModels.
            AggregationTaskItemModel aggregationTaskItemModel = new AggregationTaskItemModel(taskItemModel, taskItemRoiModels);
            aggregationTaskItemModel.AddExModels(taskItemExModels);
            return aggregationTaskItemModel;
        }
    }
}
