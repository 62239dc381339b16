/*
 * Pairs a task ID with the item to store in that task; SaveLocalTaskService.SaveTask consumes it.
 */
using NORVAVAN.PdmIR.Application.Task.DTO;

namespace NORVAVAN.PdmIR.Application.Task.Request
{
    /// <summary>
    /// 保存任务项请求
    /// </summary>
    public class SaveTaskItemRequest
    {
        public string TaskID { get; set; }

        public TaskItemDTO TaskItemDTO { get; set; }
    }
}
