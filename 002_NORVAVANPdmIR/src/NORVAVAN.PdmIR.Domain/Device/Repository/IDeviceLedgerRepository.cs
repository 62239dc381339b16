/*
 * Declares the device-side ledger template contract: list or fetch ledgers on a device, read one
 * point's template, download templates for chosen points, and sync templates both ways between a
 * device ledger and a local one. GetNeedSynInspectTemplatePoints returns a List<InspectionPoint>,
 * the same shape SynTemplateToDevice takes, and both sync calls take an ISynDeviceLedgerListener.
 * SynTemplateToDevice returns void, while SynTemplateToLocal returns a Result. The local Ledger
 * alias keeps the short name bound to the entity class instead of the enclosing Domain.Ledger
 * namespace.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;

namespace NORVAVAN.PdmIR.Domain.Device.Repository
{
    using Ledger = NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger;

    /// <summary>
    /// 下载或同步到本地的情况
    /// </summary>
    public interface IDeviceLedgerRepository
    {
        /// <summary>
        /// 查询设备台账列表
        /// </summary>
        Result<List<Ledger>> QueryList(DeviceID deviceID);

        /// <summary>
        /// 获取设备台账
        /// </summary>
        Result<Ledger> GetLedger(LedgerID ledgerID, DeviceID deviceID);

        /// <summary>
        /// Reads a single inspection point's template from the device for the given ledger, wrapped
        /// in Result like the other device reads here.
        /// </summary>
        Result<PointTemplate> GetPointTemplate(Ledger ledger, InspectionPoint inspectionPoint, DeviceID deviceID);

        /// <summary>
        /// 下载模板
        /// </summary>
        Result DownloadTemplate(Ledger ledger, List<InspectionPoint> inspectionPointList, DeviceID deviceID);

        /// <summary>
        /// 同步模板到本地
        /// </summary>
        /// <param name="deviceLedger">设备台账对象</param>
        /// <param name="saveLedger">保存到本地的台账对象</param>
        /// <param name="inspectionPointList">同步的点集合</param>
        /// <param name="deviceID">设备ID</param>
        /// <param name="synDeviceLedgerListener">同步进度</param>
        Result SynTemplateToLocal(Ledger deviceLedger, Ledger saveLedger, List<InspectionPoint> inspectionPointList, DeviceID deviceID, ISynDeviceLedgerListener synDeviceLedgerListener);

        /// <summary>
        /// 把本地的台账数据上传到设备
        /// </summary>
        Result Upload(Ledger ledger, DeviceID deviceID);

        /// <summary>
        /// 获取本地需要同步到设备的巡检点
        /// </summary>
        Result<List<InspectionPoint>> GetNeedSynInspectTemplatePoints(Ledger ledger, DeviceID deviceID);


        /// <summary>
        /// 同步互红外模板到设备
        /// </summary>
        void SynTemplateToDevice(Ledger localLedger,List<InspectionPoint> inspectionPoints, DeviceID deviceID, ISynDeviceLedgerListener synDeviceLedgerListener);

    }
}
