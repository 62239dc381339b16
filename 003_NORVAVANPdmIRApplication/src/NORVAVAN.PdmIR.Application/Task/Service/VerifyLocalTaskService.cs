/*
 * Answers whether a task with the given ID is stored, by loading it from the task repository and
 * testing the result for null.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Task.Repository;

namespace NORVAVAN.PdmIR.Application.Task.Service
{
    /// <summary>
    /// 验证本地任务
    /// </summary>
    public class VerifyLocalTaskService
    {
        private readonly ITaskRepository taskRepository = IoCHelper.GetInstance<ITaskRepository>();

        public bool IsTaskExist(TaskID taskId)
        {
            return taskRepository.GetTask(taskId) != null;
        }
    }
}
