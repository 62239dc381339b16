/*
 * Local ledger list. The controller pushes ledgers, reads back the checked rows, selected row and
 * search text, and prompts the user. It opens cloud login, site, ledger detail, upload and sync
 * result forms. ShowSynForm runs an Action<TaskProcess> against a supplied TaskProcess under a
 * title.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Controller.ViewModel.Ledger
{
    using PelriBex.Navitir.Controller.Ledger;
    using System;
    using System.Collections.Generic;

    public interface ILedgerLocalViewModel
    {
        List<LedgerVO> LedgerVOs
        {
            set;
        }

        List<LedgerVO> CheckedLedgerVOs
        {
            get;
        }

        LedgerVO SelectLedgerVO
        {
            get;
        }

        string SearchText
        {
            get;
        }

        void ShowMessage(string message);

        bool AskYesORNo(string message);

        bool AskOKORCancel(string message);

        /// <summary>
        /// Takes no controller, unlike the other Show methods, and returns bool.
        /// </summary>
        bool ShowCloudLoginForm();

        bool ShowAddSiteForm(SiteBaseController siteBaseController);

        bool ShowAddLedgerForm(LedgerDetailBaseController ledgerDetailBaseController);

        void ShowLedgerUploadForm(LedgeUploadController ledgeUploadController);

        void ShowSynLedgerResultForm(UploadLedgerController controller);
        void ShowSynForm(Action<TaskProcess> action, TaskProcess taskProcess, string title);
    }
}
