/*
 * Creates a new ledger. The base starts in a changed state and the constructor makes an empty
 * LedgerDTO. SetSelectSite gives it a fresh ID and the site name, and SendNotice publishes an Add
 * ledger event on the shared event bus.
 */
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using PelriBex.Navitir.Controller.Event;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;

namespace PelriBex.Navitir.Controller.Ledger
{
    public class LedgerDetailAddController : LedgerDetailAddEditBaseController
    {
        public LedgerDetailAddController()
            : base(isChanged: true)
        {
            this.ledgerDTO = new LedgerDTO();
        }

        public void SetSelectSite(string siteName)
        {

            // Each call issues a new ID, replacing any earlier one.
            this.ledgerDTO.ID = System.Guid.NewGuid().ToString("N");
            this.ledgerDTO.Name = siteName;
        }

        public override void LoadData()
        {
            view.MenuTitle = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResNewLedger");
            view.BtnSaveTitle = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResSave");
            view.IsReadonly = false;
            view.TemplateEnable = false;
            view.LedgerTreeData = base.GetLedgerTreeVO();
            // No tree item is selected when the form opens.
            view.SetSelectedTreeItem(null);
        }

        public override void SendNotice()
        {
            PelriBex.EventBus.EventBus.Current.Publish<LedgerEvent>(new LedgerEvent(LedgerEventType.Add));
        }
    }
}
