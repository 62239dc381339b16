/*
 * Body of a task download request, naming the task and, optionally, the records wanted from it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.Cloud.Model.Task
{
    /// <summary>
    /// 下载任务参数
    /// </summary>
    public class DownloadTaskRequest
    {
        /// <summary>
        /// 任务ID(必须)
        /// </summary>
        [JsonProperty("taskId")]
        public string TaskId { get; set; }

        /// <summary>
        /// 待下载点检记录id集合（可选），
        /// 当TaskItemIdList&lt;Count&gt;==0时表示下载全部点，
        /// 当TaskItemIdList&lt;Count&gt;&gt;0时取交集，
        /// </summary>
        [JsonProperty("taskItemIdList")]
        public List<string> TaskItemIdList { get; set; }

        public DownloadTaskRequest() {
            // Starting empty means the serialized request asks for every record unless the caller
            // adds ids.
            TaskItemIdList = new List<string>();
        }
    }
}
