/*
 * Sync progress view for daily inspection packages, keyed by ledger and device. The controller
 * sets the rows, title, button text and whether device info shows. It then reports through two
 * parallel callback sets, one for inspection data and one for ledger templates. SynComplateAll
 * covers the whole run.
 */
namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    using PelriBex.Navitir.Controller.VO.Device;
    using PelriBex.Navitir.Types;
    using System.Collections.Generic;

    public interface ISynDeviceDailyViewModel
    {
        List<SynDeviceDailyVO> SynDeviceDailyVOList
        {
            set;
        }

        string Title
        {
            set;
        }

        string BtnText
        {
            set;
        }

        bool IsShowDeviceInfo
        {
            set;
        }

        #region 下载日常巡检包
        #region 日常巡检包ActionDelegate
        void DailyBegin(LedgerID ledgerID, DeviceID deviceID);

        /// <summary>
        /// This overload of DailyBegin also carries the list of inspection data IDs for this ledger
        /// and device.
        /// </summary>
        void DailyBegin(LedgerID ledgerID, DeviceID deviceID, List<InspectDataID> inspectDataIDList);

        void Failed(LedgerID ledgerID, DeviceID deviceID, string message);

        void Process(LedgerID ledgerID, DeviceID deviceID, int value, int totalValue);

        /// <summary>
        /// The success and failure lists hold InspectDataID, while LedgerComplate reports PointID,
        /// so the two callback sets track different kinds of item.
        /// </summary>
        void Complate(LedgerID ledgerID, DeviceID deviceID, List<InspectDataID> successList, List<InspectDataID> failedList);
        #endregion

        #region 台账下载ActionDelegate
        void LedgerBegin(LedgerID ledgerID, DeviceID deviceID);

        void TemplateBegin(LedgerID ledgerID, DeviceID deviceID, List<PointID> pointIDList);

        void LedgerFailed(LedgerID ledgerID, DeviceID deviceID, string message);

        void LedgerProcess(LedgerID ledgerID, DeviceID deviceID, int value, int totalValue);

        void LedgerComplate(LedgerID ledgerID, DeviceID deviceID, List<PointID> successList, List<PointID> failedList);
        #endregion

        void SynComplateAll();
        #endregion
    }
}
