/*
 * Removes locally stored tasks, and single task items, together with their files on disk.
 * DeleteTask deletes the task inside a unit of work, rolls back on failure, and commits before the
 * data directory is removed. DeleteTaskItem deletes the item through the task entity itself, with
 * no unit of work, and then removes the item's IR and DC files.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using System.IO;

namespace NORVAVAN.PdmIR.Application.Task.Service
{
    public class DeleteLocalTaskService
    {
        private readonly ITaskRepository taskRepository;

        private IUnitOfWork unitWork = IoCHelper.GetInstance<IUnitOfWork>();

        public DeleteLocalTaskService()
        {
            taskRepository = IoCHelper.GetInstance<ITaskRepository>();
        }

        public AppServiceResult DeleteTask(TaskID taskID)
        {
            var task = this.taskRepository.GetTask(new TaskID(taskID.ID));

            this.unitWork.Begin();

            var result = this.taskRepository.Delete(task);

            if (!result.IsSuccess)
            {
                this.unitWork.Rollback();
                return AppServiceResult.Failed(result.Message);
            }

            // Commit happens before the directory delete, so an error while removing files comes
            // after the database change has already been kept.
            this.unitWork.Commit();

            if (Directory.Exists(task.DataDirectory))
            {
                Directory.Delete(task.DataDirectory, true);
            }

            return AppServiceResult.Successed();
        }

        public AppServiceResult DeleteTaskItem(Request.TaskItemID taskItemID)
        {
            var task = this.taskRepository.GetTask(new TaskID(taskItemID.TaskID));

            // Items are matched by ID, and the first match in list order is used.
            var taskItem = task.TaskItemDataList.Find(p => p.ID == taskItemID.ItemID);

            var result = task.DeleteTaskItem(taskItem);

            if (!result.IsSuccess)
            {
                return AppServiceResult.Failed(result.Message);
            }

            // The files are removed only after the entity reports success, so a failed delete
            // leaves both files in place.
            if (File.Exists(taskItem.IRPath))
            {
                File.Delete(taskItem.IRPath);
            }

            if (File.Exists(taskItem.DCPath))
            {
                File.Delete(taskItem.DCPath);
            }
            return AppServiceResult.Successed();
        }
    }
}
