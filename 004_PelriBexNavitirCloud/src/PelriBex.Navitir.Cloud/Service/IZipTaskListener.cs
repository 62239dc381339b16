/*
 * Callbacks for zipping one TaskItemData: success hands over the resulting ZipFilePath, failure a
 * message.
 */
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Task.Entity;

namespace PelriBex.Navitir.Cloud.Service
{
    public interface IZipTaskListener
    {
        void OnZipSuccess(TaskItemData taskItemData, ZipFilePath zipFilePath);
        void OnZipFailed(TaskItemData taskItemData, string message);
    }
}
