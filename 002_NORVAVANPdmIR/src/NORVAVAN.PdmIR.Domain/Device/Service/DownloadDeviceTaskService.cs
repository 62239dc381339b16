/*
 * Downloads a device's inspection task items and mirrors them into local storage. Download first
 * picks the items to fetch: all of them when nothing usable is stored locally, otherwise those
 * missing locally or with a different ModifiedDate. It then rewrites item point IDs to the
 * matching local ledger points and has the device task repository fetch the chosen items. Finally
 * it saves the TaskData and copies the image and attachment files into the storage directory. The
 * repositories are resolved from the IoC container when the service is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using NORVAVAN.PdmIR.Domain.Device.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using System.IO;

namespace NORVAVAN.PdmIR.Domain.Device.Service
{
    public class DownloadDeviceTaskService
    {
        private IDeviceTaskRepository deviceTaskRepository = IoCHelper.GetInstance<IDeviceTaskRepository> ();
        private ITaskRepository taskRepository = IoCHelper.GetInstance<ITaskRepository> ();
        private ILedgerRepository ledgerRepository = IoCHelper.GetInstance<ILedgerRepository> ();

        public Result Download (TaskData deviceTaskData, TaskData localTaskData, Ledger.Entity.Ledger localLedger, DeviceID deviceID)
        {
            List<TaskItemData> needDownloadList = new List<TaskItemData> ();

            // A null local TaskData, a null item list or an empty list all mean every device item
            // is downloaded.
            if (localTaskData == null || localTaskData.TaskItemDataList == null || localTaskData.TaskItemDataList.Count <= 0) {
                needDownloadList.AddRange (deviceTaskData.TaskItemDataList);
            } else {
                deviceTaskData.TaskItemDataList.ForEach ((item) => {
                    // The directory check runs for each item; if the local data directory no
                    // longer exists, every item is refetched even when its metadata matches.
                    if (Directory.Exists (localTaskData.DataDirectory)) {
                        TaskItemData taskItemData = localTaskData.TaskItemDataList.Find ((a) => {
                            return string.Equals (a.ID, item.ID);
                        });
                        // Items are matched by ID. One is fetched when it is absent locally or its
                        // ModifiedDate differs in either direction, so both an older and a newer
                        // local date trigger a download.
                        if (taskItemData == null || taskItemData.ModifiedDate != item.ModifiedDate) {
                            needDownloadList.Add (item);
                        }

                    } else {
                        needDownloadList.Add (item);
                    }
                });
            }

            // Before anything is saved, each device item whose PointID equals a local point's ID,
            // or appears in that point's RelationIDList, takes the local point's ID. Unmatched
            // items keep their PointID. This covers all items, not only the ones being downloaded.
            if (localLedger != null) {
                deviceTaskData.LedgerID = localLedger.ID;
                foreach (var taskItemData in deviceTaskData.TaskItemDataList) {
                    InspectionPoint point = localLedger.InspectionPointList.Find ((a) => {
                        return string.Equals (a.ID, taskItemData.PointID) || (a.RelationIDList != null && a.RelationIDList.Exists ((b) => {
                            return string.Equals (b, taskItemData.PointID);
                        }));
                    });

                    if (point != null) {
                        taskItemData.PointID = point.ID;
                    }
                }
            }

            if (needDownloadList.Count > 0) {

                // Only the selected items are fetched, but the full deviceTaskData is passed along
                // with them.
                Result result = deviceTaskRepository.Download (needDownloadList, deviceTaskData, deviceID);

                if (result.IsSuccess) {
                    //如果下载成功，则更新本地保存的TaskData

                    Result saveTaskdataResult = taskRepository.Save (deviceTaskData);

                    // A failed save skips the file copies and is returned in place of the
                    // successful download result.
                    if (saveTaskdataResult.IsSuccess) {

                        string storageDirectory = deviceTaskData.StorageDirectory;

                        if (!Directory.Exists (storageDirectory)) {
                            Directory.CreateDirectory (storageDirectory);
                        }

                        // Files are copied for every item in deviceTaskData, not only the newly
                        // fetched ones, and existing targets are overwritten. A missing source
                        // file makes File.Copy throw out of Download.
                        deviceTaskData.TaskItemDataList.ForEach ((item) => {
                            File.Copy (item.IRPath
                                , Path.Combine (storageDirectory, Path.GetFileName (item.IRPath))
                                , true);

                            File.Copy (item.DCPath
                                , Path.Combine (storageDirectory, Path.GetFileName (item.DCPath))
                                , true);

                            if(item.AttachmentList != null)
                            {
                                item.AttachmentList.ForEach((ex)=>{
                                    File.Copy (ex.IRPath, Path.Combine (storageDirectory, Path.GetFileName (ex.IRPath)), true);
                                    File.Copy (ex.DCPath, Path.Combine (storageDirectory, Path.GetFileName (ex.DCPath)), true);   
                                });
                            }
                        });
                    }

                    return saveTaskdataResult;
                } else {
                    return result;
                }


            } else {
                // With nothing new to fetch, the TaskData is still saved, so the remapped PointIDs
                // and the LedgerID are persisted.
                return taskRepository.Save (deviceTaskData);
            }
        }
    }
}
