/*
 * View contract for importing daily data from a device. The controller sets the ledger list and
 * reads the checked entries, the current selection and the search text. It can pass an Action and
 * a title to a wait form, or hand a controller to the synchronization form.
 */
using System;
using System.Collections.Generic;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Device;

namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    public interface IDailyImportViewModel
    {
        List<DeviceLedgerDailyVO> LedgerDailys { set; }
        List<DeviceLedgerDailyVO> ListLedgerExportChecked { get; }
        DeviceLedgerDailyVO SelectDeviceLedgerDaily { get; }
        string SearchText { get; }
        void ShowDownSuccessMessage(string message);
        void ShowWaitForm(Action action,string title);
        void OpenSynDailyForm(SynDeviceDailyBaseController controller);
    }
}
