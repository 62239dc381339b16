/*
 * Device-side ledger screen. The controller pushes ledger rows and reads back the checked rows,
 * the selected row and the search text. It opens the upload, import-to-device and device-sync
 * forms, handing each one a controller, and shows information or download-success messages.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Controller.VO.Ledger;

namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    using System;
    using System.Collections.Generic;

    public interface ILedgerImportViewModel
    {
        List<DeviceLedgerVO> DeviceLedgerList
        {
            set;
        }

        List<DeviceLedgerVO> ListLedgerExportChecked
        {
            get;
        }

        DeviceLedgerVO SelectDeviceLedgerVO
        {
            get;
        }

        void ShowInformation(string message);

        void ShowDownSuccessMessage(string message);

        string SearchText
        {
            get;
        }

        void ShowSynLedgerForm(LedgerUploadController controller);

        void OpenImportLedgerToDeviceForm(ImportLedgerToDeviceController controller);

        #region 下载台账
        /// <summary>
        /// Sits in the same region as ShowWaitForm and OpenSynDeviceLedgerForm. The EnumAsk result
        /// carries the user's answer back to the controller.
        /// </summary>
        EnumAsk ShowSynNotifyDialog();

        void ShowWaitForm(Action action, string title);
        void OpenSynDeviceLedgerForm(SynDeviceLedgerBaseController controller);

        #endregion
    }
}
