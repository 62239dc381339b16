/*
 * Declares downloading a ledger's daily inspection data list to the device named by a DeviceID.
 * The call returns a Result directly, not a Task.
 */
namespace PelriBex.Navitir.Device.Service.Handler
{
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Daily.Entity;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using System.Collections.Generic;
    using PelriBex.Navitir.Types;

    internal interface IDownloadDailyHandler
    {
        /// <summary>
        /// 异步下载日检数据
        /// </summary>
        Result Download(Ledger ledger, List<DailyInspectData> dailyItemDataList, DeviceID deviceID);
    }
}
