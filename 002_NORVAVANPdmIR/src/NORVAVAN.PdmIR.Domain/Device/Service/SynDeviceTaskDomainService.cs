/*
 * Brings one task from a device into local storage, reporting through an ISynDeviceTaskListener.
 * After OnBegin it fetches the task from the device, the local copy of the same task, and the
 * local ledger named by the device task's LedgerID. It then works out which task items need
 * downloading and passes them, with the listener, to the device task repository. A failed device
 * fetch reports OnFailed with its message, and an empty download list reports OnComplate with two
 * empty ID lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using NORVAVAN.PdmIR.Domain;

namespace NORVAVAN.PdmIR.Domain.Device.Service
{
    /// <summary>
    /// 同步Device的任务数据到本地
    /// </summary>
    public class SynDeviceTaskDomainService
    {
        #region 资源库引用
        private IDeviceTaskRepository deviceTaskRepository = IoCHelper.GetInstance<IDeviceTaskRepository>();
        private ITaskRepository taskRepository = IoCHelper.GetInstance<ITaskRepository>();
        private ILedgerRepository ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        #endregion
        /// <summary>
        /// 同步Device的任务数据到本地
        /// </summary>
        /// <param name="deviceTaskID">任务主键ID.</param>
        /// <param name="deviceID">设备ID.</param>
        public void SynToLocal(TaskID deviceTaskID, DeviceID deviceID,ISynDeviceTaskListener synDeviceTaskListener)
        {
            synDeviceTaskListener.OnBegin(deviceTaskID, deviceID);
            //查询装置上的任务
            Result<TaskData> deviceTaskResult = deviceTaskRepository.GetTask(deviceTaskID, deviceID);
            if (deviceTaskResult.IsSuccess)
            {
                var deviceTaskData = deviceTaskResult.Data;
                //查询本地的任务
                var localTaskData = taskRepository.GetTask(deviceTaskID);
                //查询出对应的台账，用来保证数据的一致性
                var localLedger = ledgerRepository.GetLedger(new LedgerID(deviceTaskData.LedgerID));
                
                //计算出需要下载的任务项
                var needDownloadList = FindNeedSynTaskItem(deviceTaskData, localTaskData);
                if (needDownloadList.Count > 0)
                {
                    deviceTaskRepository.SynTaskToLocal(needDownloadList, deviceTaskData, localLedger, deviceID, synDeviceTaskListener);
                }
                else
                {
                    synDeviceTaskListener.OnComplate(deviceTaskID, deviceID, new List<InspectDataID>(), new List<InspectDataID>());
                }
            }
            else
            {
                synDeviceTaskListener.OnFailed(deviceTaskID, deviceID, deviceTaskResult.Message);
            }
        }

        /// <summary>
        /// Takes every device item when the local task is null, has no item list or an empty one,
        /// or when its DataDirectory is not on disk; otherwise it takes only items missing locally
        /// by ID or whose ModifiedDate differs. For example, device items A, B and C against an
        /// unchanged local A and a modified local B give B and C.
        /// </summary>
        private List<TaskItemData> FindNeedSynTaskItem(TaskData deviceTaskData, TaskData localTaskData)
        {
            //需要下载的任务项
            List<TaskItemData> needDownloadList = new List<TaskItemData>();
            //计算出需要同步任务
            if (localTaskData == null || localTaskData.TaskItemDataList == null || localTaskData.TaskItemDataList.Count <= 0)
            {
                needDownloadList.AddRange(deviceTaskData.TaskItemDataList);
            }
            else
            {
                deviceTaskData.TaskItemDataList.ForEach((item =>
                {
                   // The directory check runs once per item, so one missing directory sends the
                   // whole device list.
                   if(Directory.Exists(localTaskData.DataDirectory))
                   {
                        TaskItemData localItem = localTaskData.TaskItemDataList.Find(a => String.Equals(a.ID, item.ID));
                        if (localItem == null || localItem.ModifiedDate != item.ModifiedDate)
                        {
                            needDownloadList.Add(item);
                        }
                   }
                    else
                   {
                        needDownloadList.Add(item);
                   }
                }));
            }
            return needDownloadList;
        }
    }
}
