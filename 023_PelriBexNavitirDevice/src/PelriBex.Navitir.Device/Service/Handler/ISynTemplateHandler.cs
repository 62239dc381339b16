/*
 * Declares fetching an inspection point's latest template for a ledger ID onto a device, returning
 * the PointTemplate inside a Result.
 */
namespace PelriBex.Navitir.Device.Service.Handler
{
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using PelriBex.Navitir.Types;

    internal interface ISynTemplateHandler
    {
        /// <summary>
        /// 异步同步最新的巡视检测标准到指定设备.
        /// </summary>
        Result<PointTemplate> Download(LedgerID ledgerID, InspectionPoint inspectionPoint, DeviceID deviceID);
    }
}
