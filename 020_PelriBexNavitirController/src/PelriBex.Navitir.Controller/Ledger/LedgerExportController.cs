/*
 * Exports a fixed list of ledgers to a folder held in a bound view and marks each ledger's row
 * with its result. LoadData fills the rows and the stored export path, SavePath stores a new path,
 * and ExportLedger walks the list in order. All three first check through CheckExportSecurity that
 * the folder is writable. When at least one export succeeds, the folder is opened in Explorer.
 */
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Application.Settings;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

namespace PelriBex.Navitir.Controller.Ledger
{
    public class LedgerExportController
    {
        private ILedgerExportViewModel view;

        private List<LedgerInfoDTO> ledgerInfos;

        public LedgerExportController(List<LedgerInfoDTO> ledgerInfos)
        {
            this.ledgerInfos = ledgerInfos;
        }

        public void BindView(ILedgerExportViewModel view)
        {
            this.view = view;
        }

        public void LoadData()
        {
            var list = new List<LedgerExportVO>();
            ledgerInfos?.ForEach(a =>
            {
                list.Add(new LedgerExportVO
                {
                    ID = a.ID,
                    Name = a.Name,
                    Date = a.ModifiedDate
                });
            });
            view.LedgerExportVOs = list;

            view.ExportPath = new SystemSettings().GetLedgerExportPath();
            // The result is ignored here: on an unwritable folder the user sees the warning, but
            // the form still loads.
            CheckExportSecurity(view.ExportPath);
        }

        /// <summary>
        /// Returns false and shows a message with the path substituted for {0} when the folder
        /// cannot be written.
        /// </summary>
        private bool CheckExportSecurity(string filePath)
        {
            //检查书否有写入权限
            if (!DirectoryUtil.IsWritable(filePath))
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNoWritePermission").Replace("{0}", filePath));
                return false;
            }
            return true;
        }

        public void SavePath()
        {
            if (this.CheckExportSecurity(this.view.ExportPath))
            {
                // The path is stored only after it passes the write check, so an unwritable folder
                // is never saved as the default.
                new SystemSettings().SetLedgerExportPath(view.ExportPath);
            }
        }

        public void ExportLedger()
        {
            if (!CheckExportSecurity(view.ExportPath))
            {
                return;
            }

            // Kept in step with the list, so the first ledger updates row 0, the second row 1, and
            // so on, matching the order LoadData used.
            int idx = 0;
            bool exportResult = false;
            foreach (var ledgerInfo in ledgerInfos)
            {

                // Polled before each ledger, so a suspend lets the current export finish and
                // leaves later rows untouched.
                if (view.IsSuspend())
                {
                    break;
                }

                view.SetColumnText(idx, LanguageUtil.GetLanguageStr("ResExportIng"));
                var request = new ExportLedgerRequest(ledgerInfo.ID, view.ExportPath);
                var service = new ExportLedgerService();
                var response = service.Export(request);
                if (response.IsSuccess)
                {
                    exportResult = true;
                    view.SetColumnText(idx, LanguageUtil.GetLanguageStr("ResExportSucess"));
                    view.SetColumnColor(idx, Color.Green);
                }
                else
                {
                    view.SetColumnText(idx, LanguageUtil.GetLanguageStr("ResExportError2"));
                    view.SetColumnColor(idx, Color.Red);
                    view.SetColumnTipText(idx, response.Message);
                }

                idx++;
            }
            // Set by any single success; for example, three ledgers with one success and two
            // failures still open the folder.
            if (exportResult)
            {
                Process.Start("explorer.exe", view.ExportPath);
            }
        }
    }
}
