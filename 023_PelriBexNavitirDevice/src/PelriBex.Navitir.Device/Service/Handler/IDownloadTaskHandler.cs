/*
 * Declares downloading a task's item list, together with the task itself, to one device, and
 * returns a Result directly.
 */
namespace PelriBex.Navitir.Device.Service.Handler
{
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Task.Entity;
    using System.Collections.Generic;
    using PelriBex.Navitir.Types;

    internal interface IDownloadTaskHandler
    {
        /// <summary>
        /// 异步下载巡检任务数据
        /// </summary>
        Result Download(List<TaskItemData> taskItemList, TaskData taskData, DeviceID deviceID);
    }
}
