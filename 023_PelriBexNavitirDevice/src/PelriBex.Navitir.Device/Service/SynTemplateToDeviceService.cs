/*
 * Runs per-point template uploads for one ledger and device on a task scheduler limited to two
 * concurrent tasks. Each result goes back to the ISynTemplateListener. The completion calls
 * delegate straight to the chosen ISynLedgerHandler.
 */
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Service.Handler;
using PelriBex.Navitir.Device.Transporter;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.ThreadExt;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using System.Threading.Tasks;

namespace PelriBex.Navitir.Device.Service
{
    public class SynTemplateToDeviceService
    {
        private const int THREADCOUNT = 2;


        /// <summary>
        /// Read only when each queued task starts, so tasks still waiting after Relase do no work
        /// and fire no callback.
        /// </summary>
        private  bool isRelase = false;

        private ISynTemplateListener synTemplateListener;
        private DeviceID deviceID;
        private LedgerID ledgerID;
        private TaskFactory taskFactory;
        private ISynLedgerHandler synLedgerHandler;

        public SynTemplateToDeviceService(ISynTemplateListener synTemplateListener,DeviceID deviceID,ISynLedgerHandler synLedgerHandler, LedgerID ledgerID)
        {
            this.synTemplateListener = synTemplateListener;
            this.deviceID = deviceID;
            this.synLedgerHandler = synLedgerHandler;
            this.ledgerID = ledgerID;
            // THREADCOUNT caps how many points are sent to the device at the same time; further
            // points wait in the scheduler's queue.
            this.taskFactory = new TaskFactory(new LimitedConcurrencyLevelTaskScheduler(THREADCOUNT));

        }
        public void Relase()
        {
            isRelase = true;
        }
        /// <summary>
        /// The overload with a zip path is used after points were zipped; the one without is used
        /// when the ledger has no points.
        /// </summary>
        public Result SynComplate(Ledger ledger,ZipFilePath zipFilePath)
        {
            return  synLedgerHandler.SynComplate(ledger,deviceID, zipFilePath);
        }

        public Result SynComplate(Ledger ledger)
        {
            return synLedgerHandler.SynComplate(ledger, deviceID );
        }

        public void SynToDevice(InspectionPoint insecptionPoint, ZipFilePath zipFilePath)
        {

            // The point and zip path are passed as an object array state and unpacked inside the
            // task. Success and failure both call back the listener with the point.
            this.taskFactory.StartNew((obj) =>
            {
                object[] args = obj as object[];
                InspectionPoint inspectionPoint = args[0] as InspectionPoint;
                ZipFilePath _zipFilePath = args[1] as ZipFilePath;
                if (!isRelase)
                {
                    Result result =  synLedgerHandler.SynTemplateToDevice(ledgerID, inspectionPoint,_zipFilePath, deviceID);
                    if (result.IsSuccess)
                    {
                        synTemplateListener.OnSynSuccess(insecptionPoint);
                    }
                    else
                    {
                        synTemplateListener.OnSynFailed(insecptionPoint,result.Message);
                    }
                }

            },new object[] { insecptionPoint , zipFilePath });

        }


    }
}
