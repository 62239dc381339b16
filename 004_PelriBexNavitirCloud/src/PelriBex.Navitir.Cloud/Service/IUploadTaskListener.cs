/*
 * Reports the outcome of uploading one TaskItemData, with a message on failure.
 */
using NORVAVAN.PdmIR.Domain.Task.Entity;

namespace PelriBex.Navitir.Cloud.Service
{
    public interface IUploadTaskListener
    {
        void OnSynSuccess(TaskItemData taskItemData);
        void OnSynFailed(TaskItemData taskItemData, string message);
    }
}
