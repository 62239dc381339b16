/*
 * Progress view for uploading ledgers to devices. The controller sets the site rows and menu title
 * and reads the checked rows and search text. It reports each ledger and device through Begin,
 * TemplateBegin, Process, Failed and Complate, and SynComplateAll covers the whole run.
 */
using PelriBex.Navitir.Controller.VO.Device;

namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    using PelriBex.Navitir.Types;
    using System;
    using System.Collections.Generic;

    public interface ILedgerUploadViewModel
    {
        List<LedgerSiteUploadVO> LedgerSiteUploads
        {
            set;
        }

        List<LedgerSiteUploadVO> LedgerSiteUploadChecked
        {
            get;
        }

        void ShowWarningMessage(string message);

        string SearchText
        {
            get;
        }

        string MenuTitle
        {
            set;
        }

        void ShowWaitForm(Action action, string title);

        void RefreshSynStatus(List<string> sucessedIdList, List<string> failedIdList);

        void Begin(LedgerID ledgerID, DeviceID deviceID);

        void TemplateBegin(LedgerID ledgerID, List<PointID> pointIDList, DeviceID deviceID);

        void Failed(LedgerID ledgerID, string message, DeviceID deviceID);

        void Complate(LedgerID ledgerID, DeviceID deviceID, List<PointID> successList, List<PointID> failedList);

        /// <summary>
        /// value and totalValue are raw counts, and any ratio is left to the view; for example, 3
        /// of 12 gives 25%.
        /// </summary>
        void Process(LedgerID ledgerID, int value, int totalValue, DeviceID deviceID);

        void SynComplateAll();
    }
}
