/*
 * Serves a device's tasks through data-access objects chosen by that device's model, and caches
 * each task it assembles. The time-range and ledger queries list matching task rows, then build
 * every task through GetTask, which returns a cached copy when present. On a cache miss, GetTask
 * joins the task row with its items, each item's ROI rows and its extension rows, then converts
 * and caches the result. Item downloads and local synchronisation go to separate service objects,
 * and downloaded items are recorded by a device cache manager built on the same cache provider.
 */
using PelriBex.Navitir.Device.Base;
using PelriBex.Navitir.Device.Cache;
using PelriBex.Navitir.Device.Converter;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Service;
using PelriBex.Navitir.Types;
using PelriBex.NaviT.DataBase.Device.Model;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Cache;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelriBex.Navitir.Device.Repository
{
    public class DeviceTaskRepositoryImpl : IDeviceTaskRepository
    {
        /// <summary>
        /// Holds assembled tasks keyed by task ID, tagged with the device ID.
        /// </summary>
        ICacheProvider cacheProvider;
        DeviceCacheManager deviceCacheManager;
        public DeviceTaskRepositoryImpl(ICacheProvider cacheProvider)
        {
            this.cacheProvider = cacheProvider;
            deviceCacheManager = new DeviceCacheManager(cacheProvider);
        }

        /// <summary>
        /// 查询设备任务
        /// </summary>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public Result<List<TaskData>> QueryList(DeviceID deviceID)
        {
            // Uses the full DateTime span, so the filter becomes createDate between '0001-01-01
            // 00:00:00' and '9999-12-31 23:59:59'.
            return QueryList(new QueryTime(DateTime.MinValue, DateTime.MaxValue), deviceID);
        }

        public Result<List<TaskData>> QueryList(QueryTime queryTime, DeviceID deviceID)
        {

            // The device model decides which DAO implementation is created; if lookup fails, its
            // message is returned with no list.
            Result<Model.DeviceModel> getDeviceModelResult = DeviceModelManager.GetDeviceModel(deviceID);
            if (!getDeviceModelResult.IsSuccess) { return new Result<List<TaskData>>(false) { Message = getDeviceModelResult.Message }; }

            IDAOBase<TaskModel> taskDAO = DAOFactory<TaskModel>.CreateDAO(getDeviceModelResult.Data);

            List<TaskData> taskList = new List<TaskData>();

          // Both bounds are formatted as text and compared through datetime(), so createDate must
          // be stored in a form that function parses; both ends are inclusive.
          List<TaskModel> deviceTaskList= taskDAO.QueryList( "where datetime(createDate) >= datetime('"
                +queryTime.StartDateTime.ToString("yyyy-MM-dd HH:mm:ss") +"') "
                + " and datetime(createDate) <= datetime('" + queryTime.EndDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "') ", new TaskModel() { },deviceID.ID);
            // Only task IDs are taken from these rows; GetTask rebuilds each task or fetches it
            // from cache, and a failed task is left out rather than failing the whole list.
            foreach (TaskModel deviceTask in deviceTaskList)
            {
                Result<TaskData> getResult = GetTask(new TaskID(deviceTask.ID), deviceID);
                if (getResult.IsSuccess)
                {
                    taskList.Add(getResult.Data);
                }
            }

            return new Result<List<TaskData>>(true) { Data = taskList };
        }

        public Result<TaskData> GetTask(TaskID taskID, DeviceID deviceID)
        {

            Result<Model.DeviceModel> getDeviceModelResult = DeviceModelManager.GetDeviceModel(deviceID);
            if (!getDeviceModelResult.IsSuccess) { return new Result<TaskData>(false) { Message = getDeviceModelResult.Message }; }

            IDAOBase<TaskModel> taskDAO = DAOFactory<TaskModel>.CreateDAO(getDeviceModelResult.Data);
            IDAOBase<TaskItemModel> taskItemDAO = DAOFactory<TaskItemModel>.CreateDAO(getDeviceModelResult.Data);
            IDAOBase<TaskItemROIModel> taskItemRoiDAO = DAOFactory<TaskItemROIModel>.CreateDAO(getDeviceModelResult.Data);
            IDAOBase<TaskItemExsModel> taskItemExDAO = DAOFactory<TaskItemExsModel>.CreateDAO(getDeviceModelResult.Data);

            // Tagging the key with the device ID keeps equal task IDs from different devices apart
            // in the cache.
            CacheDataKey key = new CacheDataKey(taskID.ID, new CacheTag(deviceID.ID));
            // A cache hit returns before any query, so store changes made after caching are not
            // seen here.
            TaskData taskData = cacheProvider.Get<TaskData>(key);
            if (taskData != null)
            {
                return new Result<TaskData>(true) { Data = taskData };
            }

           TaskModel taskModel= taskDAO.GetByKey(taskID.ID, deviceID.ID);
            if(taskModel==null) { return default(Result<TaskData>); }
           
          // On a cache miss a task with n items costs 2n + 2 queries: the task row, its items,
          // then ROI and extension rows for every item.
          List<TaskItemModel> taskItemList=taskItemDAO.QueryList("where TaskID=@TaskID", new TaskItemModel() { TaskID = taskID.ID },deviceID.ID);
            List<AggregationTaskItemModel> aggItemList = new List<AggregationTaskItemModel>();
            taskItemList.ForEach((item) => {

               List<TaskItemROIModel> itemROIList= taskItemRoiDAO.QueryList("where ItemDataId=@ItemDataId", new TaskItemROIModel() { ItemDataId=item.ID },deviceID.ID);

                AggregationTaskItemModel aggregationTaskItemModel= new AggregationTaskItemModel(item, itemROIList);


                List<TaskItemExsModel> taskItemExs=taskItemExDAO.QueryList("where ItemID=@ItemID", new TaskItemExsModel() { ItemID=item.ID},deviceID.ID);
                // Extension rows are handed over newest ID first, e.g. IDs 3, 7, 5 arrive as 7, 5,
                // 3.
                aggregationTaskItemModel.AddExModels(taskItemExs.ToList().OrderByDescending(a=>a.ID).ToList());
                aggItemList.Add(aggregationTaskItemModel);            });


            TaskData deviceTaskData = TaskConverter.ToTask(new AggregationTaskModel(taskModel, aggItemList), deviceID);
            // Stored under the key checked above, so later calls, including every QueryList, reuse
            // this task.
            cacheProvider.Add(deviceTaskData, key);
            
            return new Result<TaskData>(true) { Data = deviceTaskData };
        }



        public Result<List<TaskData>> QueryList(LedgerID ledger, DeviceID deviceID)
        {
            return QueryList(ledger, new QueryTime(DateTime.MinValue, DateTime.MaxValue), deviceID);
        }

        public Result<List<TaskData>> QueryList(LedgerID ledger, QueryTime queryTime, DeviceID deviceID)
        {
           Result<List<TaskData>> taskListResult= QueryList(queryTime,deviceID);

            if (taskListResult.IsSuccess)
            {
                // Filters only after loading every task in the range; string.Equals treats two
                // nulls as equal, so a null ledger ID matches tasks without one.
                return new Result<List<TaskData>>(true) { Data=taskListResult.Data.FindAll(t=>string.Equals(t.LedgerID, ledger.ID))};
            }

            return new Result<List<TaskData>>(false) { Message=taskListResult.Message};

        }

        public Result<TaskItemData> GetTaskItem(TaskItemData taskItem, TaskData taskData, DeviceID deviceID)
        {

            // A hit means the item was already downloaded for this task, and the download is
            // skipped.
            TaskItemData taskItemTemp = deviceCacheManager.GetTaskItem(taskData, taskItem);
            if (taskItemTemp == null)
            {
                DownloadTaskService downloadTaskService = new Service.DownloadTaskService();
               
               Result result=  downloadTaskService.Download(new List<TaskItemData>() { taskItem } , taskData,deviceID);
                if (result.IsSuccess)
                {
                    // Only a successful download is recorded, so a failed item is tried again on
                    // the next call; the returned data is the item passed in.
                    deviceCacheManager.AddTaskItem(taskData, taskItem);
                    return new Result<TaskItemData>(true) { Data = taskItem };
                }

                return new Result<TaskItemData>(false) { Code=result.Code,Message=result.Message};
               
            }

            return new Result<TaskItemData>(true) { Data =taskItemTemp };
        }

        public Result Download(List<TaskItemData> taskItemList, TaskData taskData, DeviceID deviceID)
        {
      
                // On failure only the service result's message and code are carried over.
                DownloadTaskService downloadTaskService = new Service.DownloadTaskService();
                Result result = downloadTaskService.Download(taskItemList, taskData, deviceID);
                if (result.IsSuccess)
                {
                    return new Result(true);
                }
                return new Result(false) {Message=result.Message,Code=result.Code };
        }



        public Result SynTaskToLocal(List<TaskItemData> taskItemDataList, TaskData deviceTaskData, NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger localLedger, DeviceID deviceID, ISynDeviceTaskListener synDeviceTaskListener)
        {
            // A new service instance is made for each call, and the caller's listener is passed
            // straight through.
            return new SynDeviceTaskMultithreadService().SynToLocal(taskItemDataList, deviceTaskData, localLedger, deviceID, synDeviceTaskListener);
        }
    }
}
