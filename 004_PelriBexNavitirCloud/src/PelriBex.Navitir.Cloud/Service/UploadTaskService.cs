/*
 * Queues uploads of zipped task items on a task factory that runs at most THREADCOUNT tasks at
 * once, and reports each result to the listener from the worker thread. Relase sets a flag that
 * each queued task checks when it starts, so tasks not yet started then skip the upload and send
 * no callback. A task already uploading still reports its result.
 */
using PelriBex.XCloud.Infrastructure.ThreadExt;
using PelriBex.Navitir.Cloud.Api;
using System.Threading.Tasks;

namespace PelriBex.Navitir.Cloud.Service
{
    public class UploadTaskService
    {
        private const int THREADCOUNT = 2;

  
        private bool isRelase;
        private IUploadTaskListener uploadTaskListener;
        
        private System.Threading.Tasks.TaskFactory taskFactory;
        public UploadTaskService(IUploadTaskListener uploadTaskListener)
        {
            this.uploadTaskListener = uploadTaskListener;
            taskFactory = new System.Threading.Tasks.TaskFactory(new LimitedConcurrencyLevelTaskScheduler(THREADCOUNT));
        }
        public void Relase()
        {
            isRelase = true;
        }
        public void Upload( NORVAVAN.PdmIR.Domain.Task.Entity.TaskItemData taskItemData, NORVAVAN.PdmIR.Domain.Ledger.ValObject.ZipFilePath zipFilePath)
        {
            // The item and the zip path are passed as an object[] state and unpacked by position.
            taskFactory.StartNew(obj =>
            {
                if (!isRelase)
                {
                    var objs = obj as object[];
                    var taskItem = objs[0] as NORVAVAN.PdmIR.Domain.Task.Entity.TaskItemData;
                    // Only the zip file is sent; the item identifies the listener callback.
                    var dr = TaskCloudApi.Upload( objs[1] as NORVAVAN.PdmIR.Domain.Ledger.ValObject.ZipFilePath);
                    if (dr.IsSuccess)
                    {
                        uploadTaskListener.OnSynSuccess(taskItem);
                    }
                    else
                    {
                        uploadTaskListener.OnSynFailed(taskItem, dr.Message);
                    }
                }

            }, new object[] { taskItemData, zipFilePath });
        }
    }
}
