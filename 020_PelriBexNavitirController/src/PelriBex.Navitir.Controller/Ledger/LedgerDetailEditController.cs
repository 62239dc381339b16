/*
 * Opens an existing ledger for editing. The constructor keeps the ledger summary, and LoadData
 * uses its ID to fetch the full ledger into the inherited ledgerDTO before it fills the view's
 * titles and tree. If the fetch fails, the form shows the message and closes. Saving publishes an
 * update event, and point templates open on the fetched ledger.
 */
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.VO.Main;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Controller.Ledger
{
    public class LedgerDetailEditController : LedgerDetailAddEditBaseController
    {
        private LedgerInfoDTO ledgerInfoDTO;
        public LedgerDetailEditController(LedgerInfoDTO ledgerInfoDTO) :base(false)
        {
            this.ledgerInfoDTO = ledgerInfoDTO;
        }

        public override void LoadData()
        {
            this.view.MenuTitle = LanguageUtil.GetLanguageStr("ResEditLedger");
            this.view.BtnSaveTitle = LanguageUtil.GetLanguageStr("ResSave");
            this.view.IsReadonly = false;
            AppServiceResult<LedgerDTO> result = new QueryLocalLedgerService().GetLedger(new LedgerID(ledgerInfoDTO.ID));
            if (result.IsSuccess)
            {
                this.ledgerDTO = result.Data;
            }
            else
            {
                this.view.ShowMessage(result.Message);
                this.view.CloseForm();
                // Returning here keeps the tree from being built while ledgerDTO is unset.
                return;
            }
            this.view.LedgerTreeData = GetLedgerTreeVO();
            this.view.SetSelectedTreeItem(null);
        }

        public override void SendNotice()
        {
            PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Update));
        }

        public override bool CheckTemplate()
        {
            // The template check always passes for an edit.
            return true;
        }

        public override PointTemplateController CreatePointTemplateController()
        {
            // Relies on LoadData having set ledgerDTO; Find gives null when no point matches the
            // selected test point ID.
            InspectionPointDTO inspectPoint = ledgerDTO.InspectionPointList.Find(p => p.ID == view.SelectTestPoint.TestPointID);

            return new PointTemplateLocalController(ledgerDTO, inspectPoint);
        }
    }
}
