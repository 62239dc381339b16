/*
 * Edits the name of an existing ledger site through the inherited view. LoadData copies the
 * current name into the view. Save checks the trimmed entry and writes it back to the LedgerDTO
 * from the constructor only when every check passes.
 */
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using System;
using System.Text.RegularExpressions;


namespace PelriBex.Navitir.Controller.Ledger {
    public class SiteEditController : SiteBaseController {

        /// <summary>
        /// This is the caller's own instance, so a successful Save renames it in place for the
        /// caller too.
        /// </summary>
        LedgerDTO ledgerDTO = null;
        public SiteEditController(LedgerDTO ledgerDTO) {
            this.ledgerDTO = ledgerDTO;
        }

        public override void LoadData() {
            view.Title = LanguageUtil.GetLanguageStr("ResEditSite");
            VO.Ledger.AddSiteVO addSiteVO = new AddSiteVO { SiteName = ledgerDTO.Name };
            view.AddSite = addSiteVO;
        }

        public override bool Save() {
            if (TextUtil.GetTextLength(view.AddSite.SiteName.Trim()) > 48) {
                view.ShowErrorMessage(LanguageUtil.GetLanguageStr("ResSiteNameErrorFormat"));
                return false;
            }

            if (!Regex.IsMatch(view.AddSite.SiteName.Trim(), @"^[a-zA-Z0-9\u4e00-\u9fa5\s]{1,48}$", RegexOptions.IgnoreCase)) {
                view.ShowErrorMessage(LanguageUtil.GetLanguageStr("ResSiteNameErrorFormat"));
                return false;
            }

            // The existence lookup runs only when the trimmed entry differs from the stored name,
            // so saving an unchanged name never clashes with itself.
            if (!view.AddSite.SiteName.Trim().Equals(ledgerDTO.Name)) {
                VerifyLocalLedgerService verifyLocalLedgerService = new VerifyLocalLedgerService();
                bool isExist = verifyLocalLedgerService.ExistLedger(new LedgerName(view.AddSite.SiteName.Trim()));
                if (isExist) {
                    view.ShowErrorMessage(LanguageUtil.GetLanguageStr("ResSiteNameExist"));
                    return false;
                }
            }
            ledgerDTO.Name = view.AddSite.SiteName.Trim();
            return true;
        }
    }
}
