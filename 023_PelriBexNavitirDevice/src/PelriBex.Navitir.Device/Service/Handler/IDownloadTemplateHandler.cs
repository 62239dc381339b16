/*
 * Declares downloading ledger templates to a device, either for one inspection point or for a
 * whole point list passed with a DeviceCacheManager.
 */
namespace PelriBex.Navitir.Device.Service.Handler
{
    using Cache;
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using System.Collections.Generic;
    using PelriBex.Navitir.Types;

    internal interface IDownloadTemplateHandler
    {
        /// <summary>
        /// Single-point form, whose generic Result carries the PointTemplate back to the caller.
        /// </summary>
        Result<PointTemplate> Download(Ledger ledger, InspectionPoint inspectionPoint, DeviceID deviceID);

        /// <summary>
        /// 异步下巡检任务(台账)
        /// </summary>
        Result DownloadTemplate(Ledger ledger, List<InspectionPoint> inspectionPointList,
                                DeviceID deviceID, DeviceCacheManager deviceCacheManager);
    }
}
