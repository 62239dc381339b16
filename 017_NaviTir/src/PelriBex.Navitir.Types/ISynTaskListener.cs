/*
 * Task synchronization callbacks keyed only by TaskID, the device-free counterpart of the device
 * task listener. Items are InspectDataID values, and progress arrives as a totalCount and value
 * pair.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.Types
{
    public interface ISynTaskListener
    {
        void OnBegin(TaskID taskID);
        void OnComplate(TaskID taskID, List<InspectDataID> successList, List<InspectDataID> failedList);
        void OnFailed(TaskID taskID, string message);

        void OnTaskBegin(TaskID taskID, List<InspectDataID> taskItemIDList);
        void OnTaskItemBegin(TaskID taskID, InspectDataID taskItemID);
        void OnTaskItemSuccess(TaskID taskID, InspectDataID taskItemID);
        void OnTaskItemFailed(TaskID taskID, InspectDataID taskItemID, string message);

        void OnTaskProcess(TaskID taskID, int totalCount, int value);
        void OnTaskComplate(TaskID taskID);
    }
}
