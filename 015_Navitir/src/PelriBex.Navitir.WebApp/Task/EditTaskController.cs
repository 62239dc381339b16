/*
 * Exposes POST endpoints under web/task, all behind ApiAuth, for deleting a local task, deleting
 * one of its items and updating an item's target information. Each action validates its request
 * model and loads the task through QueryLocalTaskService. The item actions then check that the
 * named item exists, and each action finally calls the delete or save service. A failure returns
 * an ApiResult with either an ApiCode or the failing service's message. Success sets a message
 * looked up by number through GetDescription.
 */
using PelriBex.Navitir.WebApp.Result;
using PelriBex.Navitir.WebApp.Task.Converter;
using PelriBex.Navitir.WebApp.Task.ViewModel;
using PelriBex.Navitir.WebApp.Utils;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Request;
using NORVAVAN.PdmIR.Application.Task.Service;
using System.Linq;
using System.Web.Http;

namespace PelriBex.Navitir.WebApp.Task
{
    /// <summary>
    /// 编辑任务
    /// </summary>
    [RoutePrefix("web/task")]
    [ApiAuth]
    public class EditTaskController : ApiController
    {
        /// <summary>
        /// 删除任务
        /// </summary>
        /// <returns></returns>
        [HttpPost, Route("delete")]
        public ApiResult Delete(TaskIDModel taskIDModel)
        {
            ApiResult result = new ApiResult();
            // A null body or an empty ID fails with Request_Parm_Error before any service runs.
            if (taskIDModel == null || string.IsNullOrEmpty(taskIDModel.ID))
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }

            //查询任务
            NORVAVAN.PdmIR.Application.AppServiceResult<TaskDTO> queryTaskResult = new QueryLocalTaskService().GetTask(new Types.TaskID(taskIDModel.ID));
            // Loading the task first means a task that cannot be found reports the query service's
            // message and never reaches the delete service.
            if (!queryTaskResult.IsSuccess)
            {
                result.IsFailed(queryTaskResult.Message);
                return result;
            }

            //删除任务
            var deleteTaskResult = new DeleteLocalTaskService().DeleteTask(new Types.TaskID(taskIDModel.ID));
            if (!deleteTaskResult.IsSuccess)
            {
                result.IsFailed(deleteTaskResult.Message);
                return result;
            }
            result.IsSuccess();
            // 9006 is matched against the ApiCode field that holds that value, and its localized
            // description is returned; a number with no matching field would leave the message
            // empty.
            result.Message = 9006.GetDescription();
            return result;
        }

        /// <summary>
        /// 删除任务项
        /// </summary>
        /// <param name="taskItemID"></param>
        /// <returns></returns>
        [HttpPost, Route("item/delete")]
        public ApiResult DeleteItem(TaskItemIDModel taskItemID)
        {
            ApiResult result = new ApiResult();
            if (taskItemID == null || string.IsNullOrEmpty(taskItemID.TaskID) || string.IsNullOrEmpty(taskItemID.TaskItemID))
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }

            //查询任务
            NORVAVAN.PdmIR.Application.AppServiceResult<TaskDTO> queryTaskResult = new QueryLocalTaskService().GetTask(new Types.TaskID(taskItemID.TaskID));
            if (!queryTaskResult.IsSuccess)
            {
                result.IsFailed(queryTaskResult.Message);
                return result;
            }

            // The item ID must equal one in the task's item list exactly (ordinal,
            // case-sensitive), or Task_Item_NotFind is returned.
            if (!queryTaskResult.Data.TaskItemList.Exists(a => string.Equals(a.ID, taskItemID.TaskItemID)))
            {
                result.IsFailed(ApiCode.Task_Item_NotFind);
                return result;
            }

            //删除任务项
            var deleteTaskResult = new DeleteLocalTaskService().DeleteTaskItem(new TaskItemID(taskItemID.TaskID, taskItemID.TaskItemID));
            if (!deleteTaskResult.IsSuccess)
            {
                result.IsFailed(deleteTaskResult.Message);
                return result;
            }
            result.IsSuccess();
            result.Message = 9006.GetDescription();
            return result;
        }

        /// <summary>
        /// 更新任务项信息
        /// </summary>
        /// <param name="updateTaskItemInfoModel"></param>
        /// <returns></returns>
        [HttpPost, Route("item/update")]
        public ApiResult Update(UpdateTaskItemInfoModel updateTaskItemInfoModel)
        {
            ApiResult result = new ApiResult();
            // An update must name both IDs and carry at least one target entry; an empty
            // TargetInfoList is rejected the same way as a missing one.
            if (updateTaskItemInfoModel == null || string.IsNullOrEmpty(updateTaskItemInfoModel.TaskID) || string.IsNullOrEmpty(updateTaskItemInfoModel.TaskItemID) || updateTaskItemInfoModel.TargetInfoList == null || updateTaskItemInfoModel.TargetInfoList.Count < 1)
            {
                result.IsFailed(ApiCode.Request_Parm_Error);
                return result;
            }

            //查询任务
            NORVAVAN.PdmIR.Application.AppServiceResult<TaskDTO> queryTaskResult = new QueryLocalTaskService().GetTask(new Types.TaskID(updateTaskItemInfoModel.TaskID));
            if (!queryTaskResult.IsSuccess)
            {
                result.IsFailed(queryTaskResult.Message);
                return result;
            }

            // Find returns the item object held in the loaded task's list, and that same object is
            // edited and then sent to SaveTask.
            TaskItemDTO dto = queryTaskResult.Data.TaskItemList.Find(a => string.Equals(a.ID, updateTaskItemInfoModel.TaskItemID));
            if (dto == null)
            {
                result.IsFailed(ApiCode.Task_Item_NotFind);
                return result;
            }

            //更新任务项
            TaskConvert.EditTaskItemDTO(updateTaskItemInfoModel, dto);
            // The save request carries only the task ID and the edited item, not the whole loaded
            // task.
            var saveResult = new SaveLocalTaskService().SaveTask(new SaveTaskItemRequest() { TaskID = updateTaskItemInfoModel.TaskID, TaskItemDTO = dto });
            if (!saveResult.IsSuccess)
            {
                result.IsFailed(saveResult.Message);
                return result;
            }
            result.IsSuccess();
            // The update's success message uses 9004 through the same lookup as the delete
            // actions.
            result.Message = 9004.GetDescription();
            return result;
        }
    }
}
