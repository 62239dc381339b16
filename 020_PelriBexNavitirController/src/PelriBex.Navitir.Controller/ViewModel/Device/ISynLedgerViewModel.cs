/*
 * Sync view for ledger downloads to devices. The controller sets the rows, title, button text and
 * device-info visibility. It reports each ledger and device through Begin, TemplateBegin, Process,
 * Failed and Complate, plus SynComplateAll.
 */
using PelriBex.Navitir.Controller.VO.Device;

namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    using PelriBex.Navitir.Types;
    using System.Collections.Generic;

    public interface ISynLedgerViewModel
    {
        List<SynDeviceLedgerVO> SynLedgerVOList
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

        #region 下载台账

        void Begin(LedgerID ledgerID, DeviceID deviceID);

        void TemplateBegin(LedgerID ledgerID, List<PointID> pointIDList, DeviceID deviceID);

        /// <summary>
        /// Parameter order differs between calls: Failed and Process put DeviceID last, while
        /// Complate takes it second.
        /// </summary>
        void Failed(LedgerID ledgerID, string message, DeviceID deviceID);

        void Complate(LedgerID ledgerID, DeviceID deviceID, List<PointID> successList, List<PointID> failedList);

        void Process(LedgerID ledgerID, int value, int totalValue, DeviceID deviceID);

        void SynComplateAll();
        #endregion
    }
}
