/*
 * Maps inspection tasks between the cloud wire model and the domain TaskData. ToTaskDate runs on
 * download: it gives the task an ephemeral folder for downloaded files and a storage folder, both
 * resolved through IoC by task id. It then rebuilds each item's, target's and attachment's file
 * paths inside that ephemeral folder. The two ToTaskModel overloads run on upload. They enrich
 * each task item with bay, equipment, part and phase, taken from the inspection point, device and
 * location in the given Ledger. Any item whose point, device or location cannot be found in the
 * ledger is left out of the result. Province, city, unit and voltage grade are filled from
 * LedgerConstant defaults, and dates are written as "yyyy-MM-dd HH:mm:ss".
 */
using PelriBex.Navitir.Cloud.Model.Task;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Cloud.Converter
{
    internal class CloudTaskConverter
    {
        /// <summary>
        /// Strips name down to its last path segment before joining it to directory, so the file
        /// always lands directly inside directory. Names that reduce to "." or ".." throw
        /// ArgumentException.
        /// </summary>
        private static string CombineFileName(string directory, string name)
        {
            string fileName = Path.GetFileName(name);
            if (fileName == "." || fileName == "..")
                throw new ArgumentException("Invalid file name: " + name);
            return Path.Combine(directory, fileName);
        }
        /// <summary>
        /// Each string date is parsed with Convert.ToDateTime, so a text that cannot be parsed
        /// throws FormatException and aborts the whole conversion.
        /// </summary>
        internal static TaskData ToTaskDate(CloudTaskModel cloudTaskModel) {
            TaskData taskData = new TaskData();

            taskData.ID = cloudTaskModel.Id;
            taskData.Name = cloudTaskModel.Name;
            taskData.CreatedDate = Convert.ToDateTime(cloudTaskModel.CreateDate);
            taskData.LedgerID = cloudTaskModel.SiteId;
            taskData.UserName = cloudTaskModel.UserName;
            taskData.TaskItemDataList = new List<TaskItemData>();

            IStorageProvider _storageProvider = IoCHelper.GetInstance<IStorageProvider>();
            IEphemeralStorageProvider _ephemeralStorageProvider = IoCHelper.GetInstance<IEphemeralStorageProvider>();
            // Both folders are derived from the task ID set above, so the ID must be assigned
            // first. DataDirectory is the ephemeral download area, and StorageDirectory is the
            // task's storage location.
            taskData.DataDirectory = _ephemeralStorageProvider.GetCloudTaskEphemeralStorage(new TaskID(taskData.ID));
            taskData.StorageDirectory = _storageProvider.GetTaskStorage(new TaskID(taskData.ID));

            // When the cloud model has no item list, the task comes back with an empty
            // TaskItemDataList.
            if (cloudTaskModel.TaskItemList != null)
            {
               
                foreach (CloudTaskDataItemModel modelItem in cloudTaskModel.TaskItemList)
                {
                    TaskItemData itemData = new TaskItemData();
                    itemData.ID = modelItem.Id;
                    itemData.TaskID = taskData.ID;
                    // A missing Environment or Measure block leaves the item's weather and
                    // measurement fields at their defaults instead of failing.
                    if (modelItem.Environment != null)
                    {
                        itemData.Weather = modelItem.Environment.Weather;
                        itemData.WindSpeed = modelItem.Environment.WindSpeed;
                        itemData.Temperature = modelItem.Environment.Temperature;
                        itemData.Humidity = modelItem.Environment.Humidity;
                    }
                    if (modelItem.Measure != null)
                    {
                        itemData.Distance = modelItem.Measure.Distance;
                        // A missing emissivity in the cloud data becomes 0 on the item.
                        itemData.Emissivity = modelItem.Measure.Emissivity.HasValue ? (float)modelItem.Measure.Emissivity.Value : 0f;
                    }
                    // The cloud model sends only file names, and these are resolved against the
                    // task's ephemeral data folder, for example "a.jpg" becomes DataDirectory
                    // joined with "a.jpg".
                    itemData.IRPath = CombineFileName(taskData.DataDirectory, modelItem.IRPath);
                    itemData.DCPath = CombineFileName(taskData.DataDirectory, modelItem.DCPath);
                    itemData.ShotDate = Convert.ToDateTime(modelItem.ShotDate);
                    // The cloud model has no separate modified time, so the shot time is used for
                    // it.
                    itemData.ModifiedDate = Convert.ToDateTime(modelItem.ShotDate);
                    itemData.PointID = modelItem.PointId;
                    // The item is added before its target and attachment lists are filled. Because
                    // the list holds the same object, the fills below still show up in taskData.
                    taskData.TaskItemDataList.Add(itemData);

                    itemData.TargetList = new List<TargetData>();
                    if (modelItem.TargetList != null)
                    {
                        foreach (TargetModel targetModel in modelItem.TargetList)
                        {
                            TargetData targetData = new TargetData();
                            targetData.ID = targetModel.ID;
                            // Each target is linked to its parent item by the item ID, not by
                            // position.
                            targetData.TaskItemID = itemData.ID;
                            targetData.Name = targetModel.Name;
                            targetData.MaxTemperature = targetModel.MaxTemperature;
                            targetData.MinTemperature = targetModel.MinTemperature;
                            targetData.SystemDefectType = (DefectType)targetModel.SystemDefectType;
                            targetData.SystemDefectText = targetModel.SystemDefectText;
                            targetData.UserDefectType = (DefectType)targetModel.UserDefectType;
                            targetData.UserDefectText = targetModel.UserDefectText;
                            // Downloaded targets carry no emissivity of their own here and are set
                            // to 0.
                            targetData.Emissivity = 0f;
                            itemData.TargetList.Add(targetData);
                        }
                    }
                    itemData.AttachmentList = new List<AttachData>();
                    if (modelItem.AttachmentList != null) {
                        foreach (AttachmentModel attachModel in modelItem.AttachmentList)
                        {

                            AttachData attachData = new AttachData();
                            attachData.TaskItemID = itemData.ID;
                            // Attachment files are placed in the same ephemeral folder as the
                            // item's main images.
                            attachData.IRPath = CombineFileName(taskData.DataDirectory, attachModel.IRPath);
                            attachData.DCPath = CombineFileName(taskData.DataDirectory, attachModel.DCPath);
                            attachData.ShotDate = Convert.ToDateTime(attachModel.ShotDate);
                            itemData.AttachmentList.Add(attachData);
                        }
                    }
                    
                }

            }
            return taskData;
        }

        /// <summary>
        /// Builds the upload model for every item of the task. Items whose point id is not in the
        /// ledger, or whose point refers to a device or location missing from it, are skipped
        /// without error, so the result can hold fewer items than taskData.
        /// </summary>
        internal static CloudTaskModel ToTaskModel(Ledger ledger, TaskData taskData) {

            CloudTaskModel cloudTaskModel = new CloudTaskModel();
            cloudTaskModel.Id = taskData.ID;
            cloudTaskModel.Province = LedgerConstant.DEFAULT_PROVICE;
            cloudTaskModel.City = LedgerConstant.DEFAULT_CITY;
            cloudTaskModel.CreateDate = taskData.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss");
            cloudTaskModel.Name = taskData.Name;
            cloudTaskModel.Unit = LedgerConstant.DEFAULT_UNIT;
            cloudTaskModel.Site = ledger.Name;
            cloudTaskModel.SiteVoltageGrade = LedgerConstant.DEFAULT_VOLTAGE_LEVEL;
            cloudTaskModel.SiteId = taskData.LedgerID;

            foreach (TaskItemData taskItem in taskData.TaskItemDataList) {

                // string.Equals is an exact, case-sensitive match, and Find returns the first
                // match or null.
                InspectionPoint pointItem = ledger.InspectionPointList.Find(p => string.Equals(p.ID, taskItem.PointID));

                if (pointItem != null) {

                    var deviceItem = ledger.DeviceList.Find(d => string.Equals(d.ID, pointItem.DeviceID));

                    Location locationItem = ledger.LocationList.Find(loc => string.Equals(loc.ID, pointItem.LocationID));

                    if (deviceItem != null && locationItem != null) {
                        CloudTaskDataItemModel cloudTaskDataItem = new CloudTaskDataItemModel();
                        cloudTaskDataItem.Bay = locationItem.Name;
                        cloudTaskDataItem.Equipment = deviceItem.Name;
                        cloudTaskDataItem.EquipmentNo = deviceItem.DeviceNo;
                        cloudTaskDataItem.Id = taskItem.ID;
                        cloudTaskDataItem.Part = pointItem.Part;
                        cloudTaskDataItem.Phase = pointItem.Phase;
                        cloudTaskDataItem.PointId = pointItem.ID;
                        // Only file names go to the cloud, the same names ToTaskDate later
                        // resolves against a local folder.
                        cloudTaskDataItem.DCPath = Path.GetFileName(taskItem.DCPath);
                        cloudTaskDataItem.IRPath = Path.GetFileName(taskItem.IRPath);
                        cloudTaskDataItem.ShotDate = taskItem.ShotDate.ToString("yyyy-MM-dd HH:mm:ss");
                        // Every "jpg" in the IR file name is replaced by "dat", so "IR_01.jpg"
                        // gives "IR_01.dat".
                        cloudTaskDataItem.DatPath =cloudTaskDataItem.IRPath.Replace("jpg", "dat");
                        cloudTaskDataItem.Environment = new EnvironmentModel();
                        cloudTaskDataItem.Environment.Humidity = taskItem.Humidity;
                        cloudTaskDataItem.Environment.Temperature = taskItem.Temperature;
                        cloudTaskDataItem.Environment.Weather = taskItem.Weather;
                        cloudTaskDataItem.Environment.WindSpeed = taskItem.WindSpeed;
                        cloudTaskDataItem.Measure = new IRMeasureModel {
                            Distance = taskItem.Distance,
                            Emissivity = taskItem.Emissivity
                        };
                        cloudTaskDataItem.TargetList = new List<TargetModel>();
                        // TargetList and AttachmentList are enumerated without a null check, so
                        // both must be initialized; ToTaskDate always creates them.
                        foreach (TargetData target in taskItem.TargetList) {
                            TargetModel targetModelItem = new TargetModel();
                            targetModelItem.MaxTemperature = target.MaxTemperature;
                            targetModelItem.MinTemperature = target.MinTemperature;
                            targetModelItem.UserDefectType = (int)target.UserDefectType;
                            targetModelItem.UserDefectText = target.UserDefectText;
                            targetModelItem.SystemDefectText = target.SystemDefectText;
                            targetModelItem.SystemDefectType = (int)target.SystemDefectType;
                            targetModelItem.Name = target.Name;
                            cloudTaskDataItem.TargetList.Add(targetModelItem);
                        }
                        cloudTaskDataItem.AttachmentList = new List<AttachmentModel>();
                        // Only the file names of attachments are sent; their shot dates are not
                        // included in the upload model.
                        foreach (AttachData attach in taskItem.AttachmentList) {
                            AttachmentModel attachmentModelItem = new AttachmentModel();
                            attachmentModelItem.DCPath = Path.GetFileName(attach.DCPath);
                            attachmentModelItem.IRPath = Path.GetFileName(attach.IRPath);
                            cloudTaskDataItem.AttachmentList.Add(attachmentModelItem);
                        }
                        cloudTaskModel.TaskItemList.Add(cloudTaskDataItem);
                    }

                }

            }
            return cloudTaskModel;
        }

        /// <summary>
        /// Same mapping as the overload above, but for the single taskItemData only. The returned
        /// model has one item, or none when its point, device or location is missing from the
        /// ledger.
        /// </summary>
        internal static CloudTaskModel ToTaskModel(Ledger ledger, TaskData taskData,TaskItemData taskItemData) {

            CloudTaskModel cloudTaskModel = new CloudTaskModel();
            cloudTaskModel.Id = taskData.ID;
            cloudTaskModel.Province = LedgerConstant.DEFAULT_PROVICE;
            cloudTaskModel.City = LedgerConstant.DEFAULT_CITY;
            cloudTaskModel.CreateDate = taskData.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss");
            cloudTaskModel.Name = taskData.Name;
            cloudTaskModel.Unit = LedgerConstant.DEFAULT_UNIT;
            cloudTaskModel.Site = ledger.Name;
            cloudTaskModel.SiteVoltageGrade = LedgerConstant.DEFAULT_VOLTAGE_LEVEL;
            cloudTaskModel.SiteId = taskData.LedgerID;
            InspectionPoint pointItem = ledger.InspectionPointList.Find(p => string.Equals(p.ID, taskItemData.PointID));
            if (pointItem != null)
            {
                var deviceItem = ledger.DeviceList.Find(d => string.Equals(d.ID, pointItem.DeviceID));
                Location locationItem = ledger.LocationList.Find(loc => string.Equals(loc.ID, pointItem.LocationID));
                if (deviceItem != null && locationItem != null)
                {
                    CloudTaskDataItemModel cloudTaskDataItem = new CloudTaskDataItemModel();
                    cloudTaskDataItem.Bay = locationItem.Name;
                    cloudTaskDataItem.Equipment = deviceItem.Name;
                    cloudTaskDataItem.EquipmentNo = deviceItem.DeviceNo;
                    cloudTaskDataItem.Id = taskItemData.ID;
                    cloudTaskDataItem.Part = pointItem.Part;
                    cloudTaskDataItem.Phase = pointItem.Phase;
                    cloudTaskDataItem.PointId = pointItem.ID;
                    cloudTaskDataItem.DCPath = Path.GetFileName(taskItemData.DCPath);
                    cloudTaskDataItem.IRPath = Path.GetFileName(taskItemData.IRPath);
                    cloudTaskDataItem.ShotDate = taskItemData.ShotDate.ToString("yyyy-MM-dd HH:mm:ss");
                    cloudTaskDataItem.DatPath = cloudTaskDataItem.IRPath.Replace("jpg", "dat");
                    cloudTaskDataItem.Environment = new EnvironmentModel();
                    cloudTaskDataItem.Environment.Humidity = taskItemData.Humidity;
                    cloudTaskDataItem.Environment.Temperature = taskItemData.Temperature;
                    cloudTaskDataItem.Environment.Weather = taskItemData.Weather;
                    cloudTaskDataItem.Environment.WindSpeed = taskItemData.WindSpeed;
                    cloudTaskDataItem.Measure = new IRMeasureModel
                    {
                        Distance = taskItemData.Distance,
                        Emissivity = taskItemData.Emissivity
                    };
                    cloudTaskDataItem.TargetList = new List<TargetModel>();
                    foreach (TargetData target in taskItemData.TargetList)
                    {
                        TargetModel targetModelItem = new TargetModel();
                        targetModelItem.MaxTemperature = target.MaxTemperature;
                        targetModelItem.MinTemperature = target.MinTemperature;
                        targetModelItem.UserDefectType = (int)target.UserDefectType;
                        targetModelItem.UserDefectText = target.UserDefectText;
                        targetModelItem.SystemDefectText = target.SystemDefectText;
                        targetModelItem.SystemDefectType = (int)target.SystemDefectType;
                        targetModelItem.Name = target.Name;
                        cloudTaskDataItem.TargetList.Add(targetModelItem);
                    }
                    cloudTaskDataItem.AttachmentList = new List<AttachmentModel>();
                    foreach (AttachData attach in taskItemData.AttachmentList)
                    {
                        AttachmentModel attachmentModelItem = new AttachmentModel();
                        attachmentModelItem.DCPath = Path.GetFileName(attach.DCPath);
                        attachmentModelItem.IRPath = Path.GetFileName(attach.IRPath);
                        cloudTaskDataItem.AttachmentList.Add(attachmentModelItem);
                    }
                    cloudTaskModel.TaskItemList.Add(cloudTaskDataItem);
                }

            }
            return cloudTaskModel;
        }
    }
}
