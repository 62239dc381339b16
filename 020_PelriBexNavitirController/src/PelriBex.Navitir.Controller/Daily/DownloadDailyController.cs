/*
 * Downloads ledgers and then their daily data from the cloud. Load sets the dialog texts and rows.
 * Syn works through the ledgers one at a time, and this controller acts as the listener for both
 * services. Progress and completion reach the view through the base class callbacks.
 */
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using System.Collections.Generic;
using PelriBex.LanguageUtils;

namespace PelriBex.Navitir.Controller.Daily
{
    public class DownloadDailyController : SynDailyBaseController
    {
        readonly DownloadLedgerDailyService downloadLedgerDailyService = new DownloadLedgerDailyService();
        readonly DownloadLedgerService downloadLedgerService = new DownloadLedgerService();

        public DownloadDailyController(List<LedgerDailyViewDTO> ledgerDailyViewDTOList) : base(ledgerDailyViewDTOList)
        {

        }

        public override void Load()
        {
            view.Title = LanguageUtil.GetLanguageStr("ResDownloadDailyFromCloud");
            view.BtnText = LanguageUtil.GetLanguageStr("ResDownLoad");
            view.SynDailyVOList = synDailyVOList;
        }

        /// <summary>
        /// Being async void, callers cannot await it; completion is reported only through the view
        /// callbacks.
        /// </summary>
        public override async void Syn()
        {
            foreach (SynDailyVO item in synDailyVOList)
            {
                LedgerID ledgerID = new LedgerID(item.ID);
                await downloadLedgerService.Download(ledgerID, this);
                // Reads the template results left by the ledger callbacks of the download just
                // awaited. The daily download runs only when some template succeeded or the
                // ledger's points had no templates at all.
                if (SynLedgerHaveSuccess())
                {
                    await downloadLedgerDailyService.Download(ledgerID, this);
                }
            }
        }

    }
}
