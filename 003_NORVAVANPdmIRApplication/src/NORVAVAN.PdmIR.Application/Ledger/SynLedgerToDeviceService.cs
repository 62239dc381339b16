/*
 * Sends a stored ledger to a device through one shared, lazily created instance. The two-argument
 * Syn loads the ledger by ID and uploads it through the device ledger repository, mapping the
 * outcome to an application result. The listener overload hands both IDs to a new domain service
 * and returns nothing here.
 */
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Service;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger.Assembler;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Application.Ledger
{
    public class SynLedgerToDeviceService
    {
        private static SynLedgerToDeviceService instance;
        private readonly ILedgerRepository ledgerRepository;
        private readonly IDeviceLedgerRepository deviceLedgerRepository;

        /// <summary>
        /// The first call builds the instance and resolves both repositories. Later calls return
        /// that instance.
        /// </summary>
        public static SynLedgerToDeviceService GetInstance()
        {
            if (instance == null)
            {
                instance = new SynLedgerToDeviceService();
            }
            return instance;
        }

        private SynLedgerToDeviceService()
        {
            ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
            deviceLedgerRepository = IoCHelper.GetInstance<IDeviceLedgerRepository>();
        }

        public AppServiceResult Syn(LedgerID ledgerID, DeviceID deviceID)
        {
            var ledger = ledgerRepository.GetLedger(ledgerID);
            var result = deviceLedgerRepository.Upload(ledger, deviceID);
            if (result.IsSuccess)
            {
                return AppServiceResult.Successed();
            }
            else
            {
                return AppServiceResult.Failed(result.Message);
            }
        }

        /// <summary>
        /// Returns nothing, so any outcome has to come back through the listener passed in.
        /// </summary>
        public void Syn(LedgerID ledgerID, DeviceID deviceID, ISynDeviceLedgerListener synDeviceLedgerListener)
        {
            new SynDeviceLedgerDomainService().SynToDevice(ledgerID, deviceID,synDeviceLedgerListener);
        }

    }
}
