/*
 * Declares the device-side contract for a ledger's daily inspection data: reading a ledger's daily
 * data from a device, reading one point's data or one inspect item, downloading a list of
 * DailyInspectData, and syncing a device ledger into a local one with an ISynDeviceDailyListener
 * passed in. The local Ledger alias is needed because the bare name would otherwise bind to the
 * enclosing Domain.Ledger namespace rather than the entity class.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Daily.Entity;

namespace NORVAVAN.PdmIR.Domain.Device.Repository
{
    using Ledger = NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger;

    /// <summary>
    /// 下载或同步数据的存储
    /// </summary>
    public interface IDeviceLedgerDailyRepository
    {
        /// <summary>
        /// 从设备上获取指定的日常检测
        /// </summary>
        LedgerDailyData GetLedgerDailyData(Ledger ledger, DeviceID deviceID);

        /// <summary>
        /// Overload of the call above that narrows the read with a QueryTime. Neither overload
        /// wraps its return in Result, unlike the point and item reads below.
        /// </summary>
        LedgerDailyData GetLedgerDailyData(Ledger ledger, QueryTime queryTime, DeviceID deviceID);

        /// <summary>
        /// 从设备上获取一个测点的日常检查数据
        /// </summary>
        /// <param name="ledgerID">传入台账ID</param>
        /// <param name="pointID">传入测点ID</param>
        /// <param name="deviceID">传入设备ID</param>
        /// <returns>返回测点日常检查数据对象</returns>
        Result<PointDailyData> GetPointDailyData(LedgerID ledgerID, PointID pointID, DeviceID deviceID);

        /// <summary>
        /// 下载相关联的检测点数据
        /// </summary>
        Result DownloadInspectData(Ledger ledger, List<DailyInspectData> dailyItemDataList, DeviceID deviceID);

        /// <summary>
        /// 从设备中获取检测点数据
        /// </summary>
        Result<DailyInspectData> GetDailyItemData(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger, DailyInspectData dailyItemData, DeviceID deviceID);

        /// <summary>
        /// 同步台账数据
        /// </summary>
        Result SynToLocal(Ledger deviceLedger, Ledger localLedger, List<DailyInspectData> dailyInspectDataList, DeviceID deviceID, ISynDeviceDailyListener synDeviceDailyListener);
    }
}
