/*
 * Uploads the selected ledgers to the cloud one after another. Each upload is started without
 * being awaited, and WaitLedgerComplate then waits for the listener callbacks to mark that ledger
 * complete before the next upload begins.
 */
using System.Collections.Generic;


using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.Navitir.Types;

using PelriBex.Navitir.Controller.VO.Ledger;

using NORVAVAN.PdmIR.Application.Ledger;
using System;

namespace PelriBex.Navitir.Controller.Ledger
{
    public class UploadLedgerController: SynLedgerBaseController
    {
        UploadLedgerService uploadLedgerService = new UploadLedgerService();

        public UploadLedgerController(List<LedgerInfoDTO> ledgerInfoDTOList)
            : base(ledgerInfoDTOList) { }

        public override void Load()
        {
            view.Title = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResUploadLedgerToCloud");
            view.BtnText = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResUpload");
            view.SynLedgerResultVOList = this.synLedgerVOList;
        }

        /// <summary>
        /// Being async void, this returns to the caller at the first await. Completion of all
        /// ledgers reaches the view through SynComplateAll.
        /// </summary>
        public async override void Syn()
        {
            foreach (SynLedgerVO ledger in synLedgerVOList)
            {
                // The result of Upload is not awaited; the order of ledgers relies on the
                // isLedgerComplate flag that the base class callbacks set and OnBegin resets.
                uploadLedgerService.Upload(new LedgerID(ledger.ID), this);
                await WaitLedgerComplate();
            }
        }
    }
}
