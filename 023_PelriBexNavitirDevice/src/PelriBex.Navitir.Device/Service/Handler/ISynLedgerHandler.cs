/*
 * Declares sending one inspection point's zipped template to a device. It also declares two
 * SynComplate overloads that finish syncing a whole ledger, one taking a ZipFilePath and one
 * without it. Each call returns a Result directly.
 */
namespace PelriBex.Navitir.Device.Service.Handler
{
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
    using PelriBex.Navitir.Types;

    public interface ISynLedgerHandler
    {
        /// <summary>
        /// 异步开始新建同步模板(下载单个测点)
        /// </summary>
        Result SynTemplateToDevice(LedgerID ledgerID, InspectionPoint inspectionPoint, ZipFilePath zipFilePath, DeviceID deviceID);

        /// <summary>
        /// 在设备下载完新建的模板的情况下执行该方法;完成新建模板的工作（模板传输到设备）(下载全部测点)
        /// </summary>
        Result SynComplate(Ledger ledger, DeviceID deviceID, ZipFilePath zipFilePath);

        /// <summary>
        /// 异步完成新建同步模板（模板未修改，直接完成同步）(下载全部测点)
        /// </summary>
        Result SynComplate(Ledger ledger, DeviceID deviceID);
    }
}
