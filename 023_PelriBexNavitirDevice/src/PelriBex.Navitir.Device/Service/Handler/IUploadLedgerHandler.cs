/*
 * Declares uploading a whole ledger to the device given by its DeviceID, returning a Result
 * directly.
 */
namespace PelriBex.Navitir.Device.Service.Handler
{
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using PelriBex.Navitir.Types;

    internal interface IUploadLedgerHandler
    {
        /// <summary>
        /// 异步上传数据到设备.
        /// </summary>
        Result Upload(Ledger ledger, DeviceID deviceID);
    }
}
