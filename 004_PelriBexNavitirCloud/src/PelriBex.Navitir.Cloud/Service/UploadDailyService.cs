/*
 * Queues uploads of zipped daily items on a task factory that runs at most THREADCOUNT tasks at
 * once, and reports each result to the listener from the worker thread. Relase sets a flag that
 * each queued task checks when it starts. Tasks that have not started yet then do nothing and send
 * no callback, while an upload already in progress still reports its result.
 */
using PelriBex.XCloud.Infrastructure.ThreadExt;
using PelriBex.Navitir.Cloud.Api;
using System.Threading.Tasks;

namespace PelriBex.Navitir.Cloud.Service
{
    public class UploadDailyService
    {
        private const int THREADCOUNT = 2;
         
        private bool isRelase;
        private IUploadDailyListener uploadDailyListener;

        private System.Threading.Tasks.TaskFactory taskFactory;
        public UploadDailyService(IUploadDailyListener uploadDailyListener)
        {
            this.uploadDailyListener = uploadDailyListener;
            taskFactory = new System.Threading.Tasks.TaskFactory(new LimitedConcurrencyLevelTaskScheduler(THREADCOUNT));
        }
        public void Relase()
        {
            isRelase = true;
        }
        public void Upload(NORVAVAN.PdmIR.Domain.Daily.Entity.DailyInspectData dailyInspectData, NORVAVAN.PdmIR.Domain.Ledger.ValObject.ZipFilePath zipFilePath)
        {
            // The item and the zip path travel as an object[] state, unpacked in the same order
            // below.
            taskFactory.StartNew(obj =>
            {
                if (!isRelase)
                {
                    var objs = obj as object[];
                    var inspectData = objs[0] as NORVAVAN.PdmIR.Domain.Daily.Entity.DailyInspectData;
                    // Only the zip path is uploaded; the item is kept to identify the callback.
                    var dr = LedgerDailyCloudApi.Upload(objs[1] as NORVAVAN.PdmIR.Domain.Ledger.ValObject.ZipFilePath);
                    if (dr.IsSuccess)
                    {
                        uploadDailyListener.OnSynSuccess(inspectData);
                    }
                    else
                    {
                        uploadDailyListener.OnSynFailed(inspectData, dr.Message);
                    }
                }

            }, new object[] { dailyInspectData, zipFilePath });
        }
    }
}
