/*
 * Task entity that holds its metadata and task items, ties in-memory edits of the item list to
 * repository calls, and counts items by defect result. DeleteTaskItem and UpdateTaskItem change
 * TaskItemDataList only after the repository reports success, and return the repository's Result
 * either way.
 */
using System;
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Task.Repository;

namespace NORVAVAN.PdmIR.Domain.Task.Entity
{
    public class TaskData
    {
        /// <summary>
        /// Each TaskData instance resolves its own repository from the IoC container when it is
        /// created.
        /// </summary>
        private readonly ITaskRepository taskRepository = IoCHelper.GetInstance<ITaskRepository>();
        public string ID { get; set; }
        public string Name { get; set; }
        public DateTime CreatedDate { get; set; }
        public string LedgerID { get; set; }
        public string UserName { get; set; }
        public string DataDirectory { get; set; }
        public string StorageDirectory { get; set; }
        public List<TaskItemData> TaskItemDataList { get; set; }
       
        public Result DeleteTaskItem(TaskItemData taskItem)
        {
            var result = taskRepository.Delete(this, taskItem);
            if (result.IsSuccess)
            {
                // Removes every item with that ID, not just the first.
                TaskItemDataList.RemoveAll(p => p.ID == taskItem.ID);
            }
            return result;
        }

        public Result UpdateTaskItem(TaskItemData taskItem)
        {
            var result= taskRepository.SaveItem(taskItem);
            if (result.IsSuccess)
            {
                var index = TaskItemDataList.FindIndex(t => string.Equals(t.ID, taskItem.ID));
                // Replaces the stored item in place, so the list keeps its order.
                TaskItemDataList[index] = taskItem;
            }
            return result;
        }

        public List<TaskItemData> QueryTaskItem(QueryTime queryTime)
        {
            if (queryTime == null)
            {
                // A null queryTime returns the list itself, unfiltered.
                return TaskItemDataList;
            }
            // Items are filtered by ModifiedDate against the query's range.
            return this.TaskItemDataList.FindAll(p => queryTime.InRange(p.ModifiedDate));
        }

        public int GetEmergencyCount()
        {
            return this.TaskItemDataList.FindAll(item => item.DefectResult == DefectType.Emergency).Count;
        }

        public int GetAttentionCount()
        {
            return this.TaskItemDataList.FindAll(item => item.DefectResult == DefectType.Attention).Count;
        }

        public int GetCriticalCount()
        {
            return this.TaskItemDataList.FindAll(item => item.DefectResult == DefectType.Critical).Count;
        }

        public int GetGeneralCount()
        {
            return this.TaskItemDataList.FindAll(item => item.DefectResult == DefectType.General).Count;
        }

        public int GetOKCount()
        {
            return this.TaskItemDataList.FindAll(item => item.DefectResult == DefectType.OK).Count;
        }

        public int GetTotalCount()
        {
            // Items whose result is Unknown are left out of the total.
            return this.TaskItemDataList.FindAll(item => item.DefectResult != DefectType.Unknown).Count;
        }
    }
}
