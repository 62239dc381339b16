/*
 * Converts an aggregated device task into domain TaskData: the task header, one TaskItemData per
 * aggregated item, and under each item its temperature targets and attachment records. Paths are
 * rooted in an ephemeral folder per device and task, with a permanent storage folder per task
 * recorded alongside. Environment and measurement values arrive as JSON strings on each item and
 * are decoded field by field. Defaults are kept wherever that text is missing or unreadable.
 */
using System;
using System.IO;
using PelriBex.NaviT.DataBase.Device.Model;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain.Task.Entity;

namespace PelriBex.Navitir.Device.Converter
{
    
    public static class TaskConverter
    {
        public static TaskData ToTask(AggregationTaskModel aggregationTask,DeviceID deviceID)
        {
            // Both providers are resolved from the IoC container on each call and must be
            // registered beforehand.
            var storageProvider = IoCHelper.GetInstance<IStorageProvider>();
            var tempStorageProvider = IoCHelper.GetInstance<IEphemeralStorageProvider>();

            var model = aggregationTask.TaskModel;

            // UserName is set to an empty string, and TaskItemDataList starts empty so that items
            // can be appended below.
            var task = new TaskData
            {
                ID = model.ID,
                Name = model.Name,
                CreatedDate = Convert.ToDateTime(model.CreateDate),
                LedgerID = model.LedgerID,
                UserName = "",  
                DataDirectory = tempStorageProvider.GetTaskEphemeralStorage(deviceID,new TaskID(model.ID)),
                StorageDirectory = storageProvider.GetTaskStorage(new TaskID(model.ID)),
                TaskItemDataList = new System.Collections.Generic.List<TaskItemData>()
            };
            var list = aggregationTask.AggItemList;

            #region 任务Item

            foreach (AggregationTaskItemModel item in list)
            {
                var itemModel = item.TaskItemModel;

                var taskItemData = new TaskItemData
                {
                    ID = itemModel.ID,
                    TaskID = itemModel.TaskID,
                    
                     
                };
                //Environment
                if(!string.IsNullOrEmpty(itemModel.Environment))
                {
                    // Unlike the daily converter, these readings use TryParse, so a value that is
                    // not a number leaves the property at its default instead of throwing.
                    var environment = PelriBex.XCloud.Infrastructure.Utils.JsonUtil.FromJson<Model.Environment>(itemModel.Environment);
                    if (environment != null)
                    {
                        taskItemData.Weather = environment.Weather;
                        float windspeed;
                        if (float.TryParse(environment.WindSpeed, out windspeed)){
                            taskItemData.WindSpeed = windspeed;
                        }

                        float temp;
                        if (float.TryParse(environment.Temperature.ToString(),out temp)){
                            taskItemData.Temperature = temp;
                        }

                        float humidity;
                        if (float.TryParse(environment.Humidity.ToString(), out humidity)){
                            taskItemData.Humidity = humidity;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(itemModel.Measure))
                {
                    // Distance and emissivity are copied only when Measure holds JSON that
                    // deserializes to a non-null object.
                    var irParameters = PelriBex.XCloud.Infrastructure.Utils.JsonUtil.FromJson<IRParameters>(itemModel.Measure);
                    if (irParameters != null)
                    {
                        taskItemData.Distance = irParameters.Distance;
                        taskItemData.Emissivity = irParameters.Emissivity;
                    }
                }

                // Item images sit directly in the task's data folder, under the names given by the
                // item model's GetIRFileName and GetDCFileName.
                taskItemData.IRPath = Path.Combine(task.DataDirectory, itemModel.GetIRFileName());
                taskItemData.DCPath = Path.Combine(task.DataDirectory, itemModel.GetDCFileName());

                // A non-empty UpdateDate wins over CreateDate, and the same value feeds both
                // ShotDate and ModifiedDate, so an edited item reports its edit time as its shot
                // time.
                var modifiedDate = string.IsNullOrEmpty(itemModel.UpdateDate) ? Convert.ToDateTime(itemModel.CreateDate) : Convert.ToDateTime(itemModel.UpdateDate);

                taskItemData.ShotDate = modifiedDate;
                taskItemData.ModifiedDate = modifiedDate;
                taskItemData.PointID = itemModel.LedgerItemID;
                // The item is added before its targets and attachments are filled in. Because it
                // is the same object, the later additions still show up in the task.
                task.TaskItemDataList.Add(taskItemData);

                #region 温度分析数据
                //Roi
                var roiList = item.TaskItemRoiModels;
                // Targets are built as in the daily converter: temperatures are parsed via
                // ToString, defect types are cast from numbers and emissivity is fixed at 0. A
                // null ROI list leaves TargetList at its default.
                if (roiList != null)
                {
                    taskItemData.TargetList = new System.Collections.Generic.List<TargetData>();
                    foreach (TaskItemROIModel roi in roiList)
                    {
                        TargetData target = new TargetData();
                        target.ID = roi.ID.ToString();
                        target.TaskItemID = roi.ItemDataId;
                        target.Name = roi.Name;
                        target.MaxTemperature = float.Parse(roi.MaxTemperature.ToString());
                        target.MinTemperature = float.Parse(roi.MinTemperature.ToString());
                        target.SystemDefectType = (DefectType)roi.SystemDefectType;
                        target.SystemDefectText = roi.SystemDefectText;
                        target.UserDefectType = (DefectType)roi.UserDefectType;
                        target.UserDefectText = roi.UserDefectText;
                        target.Emissivity = 0;
                                
                        taskItemData.TargetList.Add(target);
                    }
                }
                #endregion

                #region 解析可见光终端数据

                var attachList = item.TaskItemExModels;
                // Attachments are created only when the item has extra records. Each one's IR and
                // DC paths resolve under the task's data folder, and ShootDate becomes ShotDate.
                if (attachList != null)
                {
                    taskItemData.AttachmentList = new System.Collections.Generic.List<AttachData>();
                    foreach (TaskItemExsModel att in attachList)
                    {
                        AttachData attachData = new AttachData();
                        attachData.ID = att.ID;
                        attachData.TaskItemID = att.ItemID;
                        attachData.IRPath = Path.Combine(task.DataDirectory, att.IRPath);
                        attachData.DCPath = Path.Combine(task.DataDirectory, att.DCPath);
                        attachData.ShotDate = Convert.ToDateTime(att.ShootDate);
                        
                                
                        taskItemData.AttachmentList.Add(attachData);
                    }
                }
                #endregion

                
            }
            #endregion

            return task;
        }
        

        
        
    }
}
