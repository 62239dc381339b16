/*
 * Downloads each selected ledger from the cloud in list order, awaiting each download before
 * starting the next. It passes itself as the listener, so progress and completion reach the view
 * through the base class callbacks.
 */
using System.Collections.Generic;

using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.Navitir.Types;

using PelriBex.Navitir.Controller.VO.Ledger;

using NORVAVAN.PdmIR.Application.Ledger;

namespace PelriBex.Navitir.Controller.Ledger
{
    public class DownloadLedgerController: SynLedgerBaseController
    {
        DownloadLedgerService downloadLedgerService = new DownloadLedgerService();

        public DownloadLedgerController(List<LedgerInfoDTO> ledgerInfoDTOList)
            : base(ledgerInfoDTOList) { }

        public override void Load()
        {
            view.Title = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDownloadLedgerFromCloud");
            view.BtnText = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDownLoad");
            view.SynLedgerResultVOList = this.synLedgerVOList;
        }

        /// <summary>
        /// Being async void, this returns to the caller at the first await and cannot be awaited.
        /// The end of all work is signalled through the view's SynComplateAll instead.
        /// </summary>
        public async override void Syn()
        {
            foreach (SynLedgerVO ledger in synLedgerVOList)
            {
                await downloadLedgerService.Download(new LedgerID(ledger.ID), this);
            }
        }
    }
}
