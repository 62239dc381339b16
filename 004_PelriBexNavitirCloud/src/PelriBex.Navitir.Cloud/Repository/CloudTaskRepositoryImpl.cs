/*
 * Wraps the static TaskCloudApi for inspection tasks and turns its results into domain Result
 * objects. On failure it copies the API's Code and Message. Converted TaskData is cached by task
 * ID under a "Cloud" tag: GetTask adds entries and Delete removes them. QueryList maps the
 * server's task models to TaskInfo without caching. The listener-based download and upload
 * overloads hand their work to multithreaded service classes.
 */
using PelriBex.Navitir.Cloud.Api;
using PelriBex.Navitir.Cloud.Cache;
using PelriBex.Navitir.Cloud.Converter;
using PelriBex.Navitir.Cloud.Service;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Cache;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using System.Collections.Generic;

namespace PelriBex.Navitir.Cloud.Repository
{
    /// <summary>
    /// 云存储巡检任务
    /// 连接DIY服务器api 实现任务的增删改查下载上传等
    /// </summary>
    public class CloudTaskRepositoryImpl : ICloudTaskRepository
    {
        /// <summary>
        /// The cache is used only for TaskData, in GetTask and Delete.
        /// </summary>
        private ICacheProvider cacheProvider;

        public CloudTaskRepositoryImpl(ICacheProvider cacheProvider)
        {
            this.cacheProvider = cacheProvider;
        }

        /// <summary>
        /// 删除任务
        /// 1.调用服务器删除任务接口
        /// 2.移除缓存中的任务数据
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        public Result Delete(TaskID taskID)
        {
            // The cache entry is removed only after the server confirms the delete.
            var result = TaskCloudApi.Delete(taskID.ID);
            if (result.IsSuccess)
            {
                // A new tag with the same "Cloud" name is built each time, so this key matches the
                // one GetTask used to add the entry.
                var key = new NORVAVAN.PdmIR.Domain.Cache.CacheDataKey(taskID.ID, new CacheTag("Cloud"));
                cacheProvider.Remove<TaskData>(key);

                return new Result(true);
            }
            else
            {
                return new Result(false) { Message = result.Message, Code = result.Code };
            }
        }

        /// <summary>
        /// 下载任务数据，用于更新本地任务
        /// </summary>
        /// <param name="taskData"></param>
        /// <returns></returns>
        public Result Download(TaskData taskData)
        {
            // Only success or failure is reported. The passed TaskData is not returned.
            var result = TaskCloudApi.Download(taskData);
            if (result.IsSuccess)
            {
                return new Result(true);
            }
            return new Result(false) { Message = result.Message, Code = result.Code };
        }

        /// <summary>
        /// 获取任务数据，用于下载同步任务
        /// 1.调用服务器获取任务接口
        /// 2.转化为本地任务
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        public Result<TaskData> GetTask(TaskID taskID)
        {
            var key = new NORVAVAN.PdmIR.Domain.Cache.CacheDataKey(taskID.ID, new CacheTag("Cloud"));
            var models = cacheProvider.Get<TaskData>(key);
            if (models != null)
            {
                return new Result<TaskData>(true) { Data = models };
            }

            // The server is called only when no cached TaskData exists for this ID.
            var result = TaskCloudApi.GetTask(taskID.ID);
            if (result.IsSuccess)
            {
                // Only the first returned model is converted and cached. With two entries, the
                // second is ignored.
                if (result.Data.Count > 0)
                {
                    models = CloudTaskConverter.ToTaskDate(result.Data[0]);
                    cacheProvider.Add(models, key);
                    return new Result<TaskData>(true) { Data = models };
                }
                else
                {
                    // An empty reply counts as success with null Data and is not cached, so
                    // callers must check Data for null.
                    return new Result<TaskData>(true) { Data = null };
                }
            }
            return new Result<TaskData>(false) { Code = result.Code, Message = result.Message };
        }

        /// <summary>
        /// 获取任务中巡检点的巡检数据
        /// </summary>
        /// <param name="taskData"></param>
        /// <param name="taskItemData"></param>
        /// <returns></returns>
        public Result<TaskItemData> GetTaskItemData(TaskData taskData, TaskItemData taskItemData)
        {
            // On success the passed taskItemData is returned itself as Data.
            var result = TaskCloudApi.DownloadItemData(taskData, taskItemData);

            if (result.IsSuccess)
            {
                return new Result<TaskItemData>(true) { Data = taskItemData };
            }

            return new Result<TaskItemData>(false) { Code = result.Code, Message = result.Message };
        }

        /// <summary>
        /// 查询任务信息列表
        /// </summary>
        /// <returns></returns>
        public Result<List<NORVAVAN.PdmIR.Domain.Task.Entity.TaskInfo>> QueryList()
        {
            var result = TaskCloudApi.QueryList();
            if (result.IsSuccess)
            {
                var list = new List<NORVAVAN.PdmIR.Domain.Task.Entity.TaskInfo>();
                // Each server model becomes one TaskInfo, in server order.
                foreach (var taskModel in result.Data)
                {
                    // Site maps to LedgerName. System.Convert.ToDateTime throws on a CreateDate it
                    // cannot convert, which ends the whole QueryList call.
                    var task = new NORVAVAN.PdmIR.Domain.Task.Entity.TaskInfo()
                    {
                        ID = taskModel.Id,
                        Name = taskModel.Name,
                        CreatedDate = System.Convert.ToDateTime(taskModel.CreateDate),
                        LedgerName = taskModel.Site,
                        UserName = taskModel.UserName,
                        InspectPointCount = taskModel.InspectPointCount,
                        ComplatedCount = taskModel.ComplatedCount,
                        OKCount = taskModel.OKCount,
                        AttentionCount = taskModel.AttentionCount,
                        CriticalDefectCount = taskModel.CriticalDefectCount,
                        EmergencyDefectCount = taskModel.EmergencyDefectCount,
                        GeneralDefectCount = taskModel.GeneralDefectCount,
                    };

                    list.Add(task);
                }
                // The list is not cached, so each call queries the server.
                return new Result<List<NORVAVAN.PdmIR.Domain.Task.Entity.TaskInfo>>(true) { Data = list };
            }
            else
            {
                return new Result<List<NORVAVAN.PdmIR.Domain.Task.Entity.TaskInfo>>(false) { Message = result.Message, Code = result.Code };
            }
        }

        /// <summary>
        /// 上传新任务
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="taskData"></param>
        /// <returns></returns>
        public Result Upload(Ledger ledger, TaskData taskData)
        {
            // Sends the new task together with its ledger and returns only success or failure.
            var result = TaskCloudApi.Upload(ledger, taskData);
            if (result.IsSuccess)
            {
                return new Result(true); ;
            }
            else
            {
                return new Result(false) { Code = result.Code, Message = result.Message };
            }
        }

        /// <summary>
        /// 老版
        /// </summary>
        /// <param name="taskItemDataList"></param>
        /// <param name="cloudTaskData"></param>
        /// <param name="synTaskListener"></param>
        public Result Download(List<TaskItemData> taskItemDataList, TaskData cloudTaskData, ISynTaskListener synTaskListener)
        {
            // The service's Result is returned unchanged.
            return new DownloadTaskMultithreadService().Download(taskItemDataList, cloudTaskData, synTaskListener);
        }

        /// <summary>
        /// 老版
        /// </summary>
        /// <param name="localLedger"></param>
        /// <param name="taskData"></param>
        /// <param name="taskItemDataList"></param>
        /// <param name="synTaskListener"></param>
        public void Upload(Ledger localLedger, TaskData taskData, List<TaskItemData> taskItemDataList, ISynTaskListener synTaskListener)
        {
            // Each call creates a new upload service, and no Result is returned.
            new UploadTaskMultithreadService().Upload(localLedger, taskData, taskItemDataList, synTaskListener);
        }
    }
}
