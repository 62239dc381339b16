/*
 * Uploads each listed item's ledger and then its daily data, one item at a time. Load fills the
 * view with localized title and button text plus the sync list. Syn walks that list and awaits
 * each upload's completion wait before starting the next step. The view, the list and the wait and
 * success helpers come from the base class.
 */
using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.Controller.Daily {
    public class UploadDailyController : SynDailyBaseController {
        UploadLedgerService uploadLedgerService = new UploadLedgerService();
        UploadLedgerDailyService uploadLedgerDailyService = new UploadLedgerDailyService();
        public UploadDailyController(List<LedgerDailyViewDTO> ledgerDailyViewDTOList) : base(ledgerDailyViewDTOList) {

        }

        public override void Load() {
            view.Title = LanguageUtil.GetLanguageStr("ResUploadDaily");
            view.BtnText = LanguageUtil.GetLanguageStr("ResUpload");
            view.SynDailyVOList = synDailyVOList;
        }

        public override async void Syn() {
            foreach (var item in synDailyVOList) {
                LedgerID ledgerID = new LedgerID(item.ID);
                uploadLedgerService.Upload(ledgerID, this);
                await WaitLedgerComplate();
                // The daily upload runs only when the ledger upload reported success; otherwise
                // the item's daily data is skipped and the loop moves on.
                if (SynLedgerHaveSuccess()) {
                    uploadLedgerDailyService.Upload(ledgerID, this);
                    await WaitDailyComplate();
                }
            }
        }
    }
}
