/*
 * Shows a ledger fetched from the cloud as read-only, with the save button retitled as a download.
 * LoadData queries the ledger by the ID in the given LedgerInfoDTO and builds a tree of bays and
 * devices; listing points and creating template controllers then read the same cloudLedgerDTO, so
 * LoadData must succeed first. Save downloads the ledger and publishes an Update event, and Save2
 * opens the sync form for this single ledger.
 */
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.Utils;
using PelriBex.Navitir.Controller.VO.Main;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.EventBus;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;

namespace PelriBex.Navitir.Controller.Ledger
{
    public class LedgerDetailCloudViewController : LedgerDetailBaseController
    {
        private LedgerInfoDTO ledgerInfoDTO;
        private LedgerDTO cloudLedgerDTO;
        private QueryCloudLedgerService queryCloudLedgerService = new QueryCloudLedgerService();
        public LedgerDetailCloudViewController(LedgerInfoDTO ledgerInfoDTO)
        {
            this.ledgerInfoDTO = ledgerInfoDTO;
        }

        public override void LoadData()
        {
            this.view.MenuTitle = LanguageUtil.GetLanguageStr("ResLookLedger");
            this.view.IsReadonly = true;
            this.view.BtnSaveTitle = LanguageUtil.GetLanguageStr("ResDownLoad");
            // On failure the message is shown, the form closed and a Load ledger event published,
            // and cloudLedgerDTO is left unset.
            AppServiceResult<LedgerDTO> result = queryCloudLedgerService.GetLedger(new LedgerID(ledgerInfoDTO.ID));
            if (result.IsSuccess)
            {
                cloudLedgerDTO = result.Data;
                this.view.LedgerTreeData = GetLedgerTreeVO();
                this.view.SetSelectedTreeItem(null);
            }
            else
            {
                this.view.ShowMessage(result.Message);
                this.view.CloseForm();
                PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Load));
                return;
            }
        }

        private LedgerTreeVO GetLedgerTreeVO()
        {
            LedgerTreeVO ledgerTreeVO = new LedgerTreeVO(cloudLedgerDTO.ID, cloudLedgerDTO.Name);
            foreach (LocationDTO location in cloudLedgerDTO.LocationList)
            {
                // Unlike the editable tree, items here carry the location and device IDs.
                LedgerTreeItemVO childTreeItemVO1 = new LedgerTreeItemVO(location.ID, 1, location.Name, LedgerTreeItemType.Bay, ledgerTreeVO);
                ledgerTreeVO.Items.Add(childTreeItemVO1);
                foreach (DeviceDTO device in cloudLedgerDTO.DeviceList.Where(p => string.Equals(location.ID,p.LocationID)).ToList())
                {
                    LedgerTreeItemVO childTreeItemVO2 = new LedgerTreeItemVO(device.ID, 2, device.Name, LedgerTreeItemType.Device, ledgerTreeVO);
                    childTreeItemVO1.Items.Add(childTreeItemVO2);
                }
            }
            return ledgerTreeVO;
        }

        public override void LoadPointList()
        {
            this.view.TestPointList = LedgerHelper.SearchLedgerTestPoint(cloudLedgerDTO, view.SelectedTreeNodeTag, view.SearchText.ToLower());
        }

        public override void Save()
        {
            // The ledger ID comes from the selected node's tree and is read before the wait form
            // runs, so a node must be selected when Save is called.
            string ledgerId =this.view.SelectedTreeNodeTag.LedgerTreeVO.UUID ;
            view.ShowWaitForm(() =>
            {
                // Without a connection the download is not attempted and only a message is shown.
                if (!NetUtil.CheckConnection())
                {
                    this.view.ShowMessage(LanguageUtil.GetLanguageStr("ResNetworkUnavailable"));
                    return;
                }
                AppServiceResult result = new DownloadLedgerService().Download(new LedgerID(ledgerId));
                if (result.IsSuccess)
                {
                    this.view.ShowSuccessMessage(LanguageUtil.GetLanguageStr("ResDownloadSuccess"));
                    // An Update ledger event is published only after a successful download.
                    PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Update));
                }
                else
                {
                    this.view.ShowMessage(LanguageUtil.GetLanguageStr("ResDownloadError") .Replace("{0}",result.Message));
                }
            }, LanguageUtil.GetLanguageStr("ResDownloading"));
        }

        public override void Save2()
        {
            // The sync form gets a list holding just this one ledger.
            view.ShowSynLedgerForm(new DownloadLedgerController(new List<LedgerInfoDTO> { ledgerInfoDTO }));
        }

        public override bool CheckTemplate()
        {
            // Needs a selected test point; when its template is not valid, a message is shown and
            // false returned.
            if (!this.view.SelectTestPoint.IsTemplateValid)
            {
                this.view.ShowMessage(LanguageUtil.GetLanguageStr("ResNoHaveInspectTemplate"));
                return false;
            }
            return true;
        }

        public override PointTemplateController CreatePointTemplateController()
        {
            // The point is matched by ID in the cloud ledger's point list.
            InspectionPointDTO inspectPoint = cloudLedgerDTO.InspectionPointList.Find(p => string.Equals(this.view.SelectTestPoint.TestPointID, p.ID));
            return new PointTemplateFromCloudController(cloudLedgerDTO, inspectPoint);
        }
    }
}
