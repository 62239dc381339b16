/*
 * Callback contract for a task synchronization on a device, keyed by TaskID and DeviceID. The task
 * items are typed as InspectDataID, so the ID type that names inspect data in the daily listeners
 * also names task items here.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.Types
{
    public interface ISynDeviceTaskListener
    {
        void OnBegin(TaskID taskID, DeviceID deviceID);
        void OnComplate(TaskID taskID, DeviceID deviceID, List<InspectDataID> successList, List<InspectDataID> failedList);
        void OnFailed(TaskID taskID,DeviceID deviceID,string message);

        void OnTaskBegin(TaskID taskID, DeviceID deviceID, List<InspectDataID> taskItemIDList);
        void OnTaskItemBegin(TaskID taskID, DeviceID deviceID, InspectDataID taskItemID);
        void OnTaskItemSuccess(TaskID taskID, DeviceID deviceID, InspectDataID taskItemID);
        void OnTaskItemFailed(TaskID taskID, DeviceID deviceID, InspectDataID taskItemID, string message);

        void OnTaskProcess(TaskID taskID, DeviceID deviceID, int totalCount, int value);
        void OnTaskComplate(TaskID taskID, DeviceID deviceID);
    }
}
