namespace NORVAVAN.PdmIR.Application.Task.Request
{
    /// <summary>
    /// 任务项ID
    /// </summary>
    public class TaskItemID
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public string TaskID { get; set; }
        /// <summary>
        /// 任务项ID
        /// </summary>
        public string ItemID { get; set; }

        /// <summary>
        /// Both values are stored as given; no null or empty check is made.
        /// </summary>
        public TaskItemID(string taskId,string itemId)
        {
            TaskID = taskId;
            ItemID = itemId;
        }
    }
}
