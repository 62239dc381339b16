/*
 * Saves one edited task item into its stored task within a unit of work. The task is looked up
 * first, so a missing task fails before any transaction begins. The DTO is then mapped to a domain
 * item and the task updates it. The unit of work commits on success, or rolls back on failure and
 * passes the domain message through.
 */
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Task.Assembler;
using NORVAVAN.PdmIR.Application.Task.Request;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using NORVAVAN.PdmIR.Domain.Task.Service;

namespace NORVAVAN.PdmIR.Application.Task.Service
{
    /// <summary>
    /// 保存本地任务
    /// </summary>
    public class SaveLocalTaskService
    {
        private readonly ITaskRepository taskRepository;
        private IUnitOfWork unitWork = IoCHelper.GetInstance<IUnitOfWork>();

        public SaveLocalTaskService()
        {
            taskRepository = IoCHelper.GetInstance<ITaskRepository>();
        }

        public AppServiceResult SaveTask(SaveTaskItemRequest request)
        {
            var task = taskRepository.GetTask(new TaskID(request.TaskID));
            if (task == null)
            {
                return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResTaskNotExist"));
            }

            // Begin comes after the existence check, so the early return never leaves a unit of
            // work open.
            unitWork.Begin();
            var taskItem = TaskAssembler.ToTaskItem(task, request.TaskItemDTO);

            var result = task.UpdateTaskItem(taskItem);
            if (result.IsSuccess)
            {
                unitWork.Commit();
                return AppServiceResult.Successed();
            }
            else
            {
                // Rolling back discards any changes UpdateTaskItem staged before it failed.
                unitWork.Rollback();
                return AppServiceResult.Failed(result.Message);
            }
        }
    }
}
