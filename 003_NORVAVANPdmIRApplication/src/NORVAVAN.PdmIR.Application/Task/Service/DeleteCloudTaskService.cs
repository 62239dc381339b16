/*
 * Deletes a cloud task. It loads the task from the cloud repository, asks the repository to delete
 * it, and only after that succeeds removes the task's local data directory and everything under
 * it.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Task.Repository;

namespace NORVAVAN.PdmIR.Application.Task.Service
{
    public class DeleteCloudTaskService
    {
        private readonly ICloudTaskRepository taskRepository;

        public DeleteCloudTaskService()
        {
            taskRepository = IoCHelper.GetInstance<ICloudTaskRepository>();
        }

        public AppServiceResult Delete(TaskID taskID)
        {
            var task = this.taskRepository.GetTask(taskID);

            // A lookup that succeeds but returns null Data is treated as a failure, and the
            // lookup's message, possibly null, is returned.
            if (task.IsSuccess && task.Data != null)
            {
                var result = this.taskRepository.Delete(taskID);

                if (!result.IsSuccess)
                {
                    return AppServiceResult.Failed(result.Message);
                }

                // This runs only after the repository delete has succeeded, so a failed delete
                // leaves the local files in place.
                if (System.IO.Directory.Exists(task.Data.DataDirectory))
                {
                    System.IO.Directory.Delete(task.Data.DataDirectory, true); 
                }

                return AppServiceResult.Successed();
            }
            else
            {
                return AppServiceResult.Failed(task.Message); 
            }
        }
    } 
}
