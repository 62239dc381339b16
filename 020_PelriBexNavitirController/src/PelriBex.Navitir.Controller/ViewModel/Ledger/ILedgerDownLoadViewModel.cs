/*
 * Download progress grid. The controller pushes the rows, then updates a row's text, tooltip and
 * color by row index, shows messages or asks for confirmation.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Ledger;
namespace PelriBex.Navitir.Controller.ViewModel.Ledger
{
    using PelriBex.Navitir.Controller.Ledger;
    using System.Collections.Generic;
    using System.Drawing;

    public interface ILedgerDownLoadViewModel
    {
        List<LedgerDownLoadVO> LedgerDownLoadVOs
        {
            set;
        }

        void ShowMessage(string message);

        void SetColumnText(int rowIndex, string content);

        void SetColumnTipText(int rowIndex, string content);

        void SetColumnColor(int rowIndex, Color color);

        bool AskOKORCancel(string message);
    }
}
