/*
 * Queues template zip uploads on a task factory that runs at most THREADCOUNT tasks at once, and
 * reports each result to the listener from the worker thread. Relase sets a flag that each queued
 * task checks when it starts. Tasks not yet started then skip the upload and send no callback,
 * while an upload in progress still reports. The cloudLedgerApi instance is shared by all workers.
 */
using PelriBex.XCloud.Infrastructure.ThreadExt;
using PelriBex.Navitir.Cloud.Api;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Storage;
using System.Threading.Tasks;

namespace PelriBex.Navitir.Cloud.Service
{
    public class UploadTemplateService
    {
        private const int THREADCOUNT = 2;

        private LedgerCloudApi cloudLedgerApi = new LedgerCloudApi();
    
        private bool isRelase;
        private IUploadTemplateListener uploadTemplateListener;
        
        private System.Threading.Tasks.TaskFactory taskFactory;
        public UploadTemplateService(IUploadTemplateListener uploadTemplateListener)
        {
            this.uploadTemplateListener = uploadTemplateListener;
            taskFactory = new System.Threading.Tasks.TaskFactory(new LimitedConcurrencyLevelTaskScheduler(THREADCOUNT));
        }
        public void Relase()
        {
            isRelase = true;
        }
        public void SynToDevice(InspectionPoint insecptionPoint, ZipFilePath zipFilePath)
        {
            // The point and the zip path are passed as an object[] state and unpacked by position
            // below.
            taskFactory.StartNew(obj =>
            {
                if (!isRelase)
                {
                    var os = obj as object[];
                    var ip = os[0] as InspectionPoint;
                    var zp = os[1] as ZipFilePath;
                    // Only the zip file is uploaded; the point is used to identify the callback.
                    var dr = cloudLedgerApi.UploadTemplate(zp);
                    if (dr.IsSuccess)
                    {
                        uploadTemplateListener.OnSynSuccess(ip);
                    }
                    else
                    {
                        uploadTemplateListener.OnSynFailed(ip, dr.Message);
                    }
                }
                
            }, new object[] { insecptionPoint, zipFilePath });
        }
    }
}
