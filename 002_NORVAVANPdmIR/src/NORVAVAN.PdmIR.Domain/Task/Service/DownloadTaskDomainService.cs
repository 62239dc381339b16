/*
 * Downloads one cloud task item by item. It first tells the listener the task has begun, then
 * fetches the task from the cloud repository. If the fetch fails, it reports the message through
 * OnFailed and stops. Otherwise it hands the task's item list, the task itself and the listener to
 * the repository's per-item download.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;

namespace NORVAVAN.PdmIR.Domain.Task.Service
{
    /// <summary>
    /// 下载任务领域服务（逐项下载）
    /// </summary>
    public class DownloadTaskDomainService
    {
        /// <summary>
        /// Resolved from the IoC container once, when the service instance is created, not on each
        /// call.
        /// </summary>
        private readonly ICloudTaskRepository cloudTaskRepository = IoCHelper.GetInstance<ICloudTaskRepository>();

        /// <summary>
        /// 下载任务：逐项下载任务项（台账先由调用方下载）
        /// </summary>
        /// <param name="taskID">任务ID</param>
        /// <param name="synTaskListener">进度监听器</param>
        public void Download(TaskID taskID, ISynTaskListener synTaskListener)
        {
            synTaskListener.OnBegin(taskID);
            Result<TaskData> taskResult = cloudTaskRepository.GetTask(taskID);
            if (!taskResult.IsSuccess)
            {
                synTaskListener.OnFailed(taskID, taskResult.Message);
                return;
            }
            cloudTaskRepository.Download(taskResult.Data.TaskItemDataList, taskResult.Data, synTaskListener);
        }
    }
}
