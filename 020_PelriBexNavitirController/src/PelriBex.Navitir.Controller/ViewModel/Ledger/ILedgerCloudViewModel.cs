/*
 * Cloud ledger list. The controller pushes the ledgers and the login state, and reads back the
 * checked rows, the selected row and the search text. It confirms with OK or Cancel and opens the
 * ledger detail, download and sync result forms.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Ledger;

namespace PelriBex.Navitir.Controller.ViewModel.Ledger
{
    using PelriBex.Navitir.Controller.Ledger;
    using System.Collections.Generic;

    public interface ILedgerCloudViewModel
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

        bool LoginStatus
        {
            set;
        }

        /// <summary>
        /// Returns bool, unlike AskOKCancel in other views, which returns EnumAsk.
        /// </summary>
        bool AskOKORCancel(string message);

        void ShowAddLedgerForm(LedgerDetailBaseController controller);

        void ShowLedgerDownLoadForm(LedgerDownloadController controller);

        void OpenSynLedgerResultForm(SynLedgerBaseController controller);
    }
}
