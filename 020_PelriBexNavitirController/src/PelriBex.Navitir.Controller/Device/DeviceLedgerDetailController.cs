/*
 * Loads one device-held ledger, found by ledger ID and the device's serial number, into a
 * read-only detail view and lets the user copy it to the local store. LoadData must run first
 * because it fills ledgerDTO, which the tree builder, point search and Check all read.
 * LoadPointList caches the matched test points, and neither save path proceeds while that cache is
 * empty. Save syncs behind a wait form, while Save2 opens a separate sync form.
 */
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.Utils;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using System.Collections.Generic;
using PelriBex.EventBus;
using PelriBex.Navitir.Controller.Event;
using DeviceDTO = NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO;
using LedgerTestPointVO = PelriBex.Navitir.Controller.VO.Ledger.LedgerTestPointVO;

namespace PelriBex.Navitir.Controller.Device
{
    public class DeviceLedgerDetailController : LedgerDetailBaseController
    {
        DeviceDTO deviceDTO;
        string ledgerID;
        LedgerDTO ledgerDTO;
        /// <summary>
        /// Result of the last LoadPointList call. It stays null until that call runs, and Check
        /// treats null the same as an empty list.
        /// </summary>
        List<LedgerTestPointVO> testPointList;
        private QueryDeviceLedgerService deviceQueryLedgerService;

        public DeviceLedgerDetailController(DeviceDTO deviceDTO, string ledgerId)
        {
            this.deviceDTO = deviceDTO;
            this.ledgerID = ledgerId;
            deviceQueryLedgerService = new QueryDeviceLedgerService();
        }

        public override void LoadData()
        {
            if (view != null)
            {
                // On failure the service message is shown and the method returns early, so the
                // view is not reconfigured and ledgerDTO keeps its earlier value.
                var serviceResult = deviceQueryLedgerService.GetLedger(new LedgerID(ledgerID), new DeviceID(deviceDTO.SerialNumber));
                if (serviceResult.IsSuccess)
                {
                    ledgerDTO = serviceResult.Data;
                }
                else
                {
                    view.ShowMessage(serviceResult.Message);
                    return;
                }
                view.IsReadonly = true;
                view.LedgerTreeData = GetLedgerTreeVO();

                view.BtnSaveTitle = LanguageUtil.GetLanguageStr("ResSynToLocal");

                view.SetSelectedTreeItem(null);
            }
        }

        /// <summary>
        /// Builds a two-level tree with one Bay node at level 1 per location and, under it, a
        /// level-2 Device node for each device whose LocationID equals that location's ID. With
        /// locations L1 and L2 and devices D1 and D2 both in L1, L1 gets two children and L2 gets
        /// none. A device whose LocationID matches no location is left out.
        /// </summary>
        public virtual LedgerTreeVO GetLedgerTreeVO()
        {
            LedgerTreeVO treeVO = new LedgerTreeVO(ledgerDTO.ID, ledgerDTO.Name);
            foreach (var location in ledgerDTO.LocationList)
            {
                LedgerTreeItemVO bayItem = new LedgerTreeItemVO("", 1, location.Name, LedgerTreeItemType.Bay, treeVO);
                treeVO.Items.Add(bayItem);
                List<NORVAVAN.PdmIR.Application.Ledger.DTO.DeviceDTO> deviceList = ledgerDTO.DeviceList.FindAll(p => { return p.LocationID == location.ID; });
                foreach (var deviceDto in deviceList)
                {
                    LedgerTreeItemVO deviceItem = new LedgerTreeItemVO("", 2, deviceDto.Name, LedgerTreeItemType.Device, treeVO);
                    bayItem.Items.Add(deviceItem);
                }
            }

            return treeVO;
        }

        public override void LoadPointList()
        {
            // The search text is lower-cased before matching.
            testPointList = LedgerHelper.SearchLedgerTestPoint(ledgerDTO,
                view.SelectedTreeNodeTag, view.SearchText.ToLower());
            view.TestPointList = testPointList;
        }

        /// <summary>
        /// Guards both save paths. It needs at least one test point from the last search. If a
        /// local ledger already has this name, the user must confirm, with the name filling {0} in
        /// the prompt, and declining cancels the save.
        /// </summary>
        private bool Check()
        {
            if(testPointList == null || testPointList.Count == 0)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResAtLeastOneInspectPoint"));
                return false;
            }

            if(new VerifyLocalLedgerService().ExistLedger(new LedgerName(ledgerDTO.Name)) &&
                !view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskContinueSynLedger").Replace("{0}", ledgerDTO.Name)))
            {
                return false;
            }

            return true;
        }

        public override void Save()
        {
            if (!Check()) return;
            view.ShowWaitForm(SaveData, LanguageUtil.GetLanguageStr("ResSynchronizing"));
        }

        public override void Save2()
        {
            if (!Check()) return;

            // The sync form takes a list, which here holds only this ledger's ID and name,
            // together with the source device.
            List<LedgerInfoDTO> ledgerInfoList = new List<LedgerInfoDTO>();
            ledgerInfoList.Add(new LedgerInfoDTO
            {
                ID = ledgerDTO.ID,
                Name = ledgerDTO.Name
            });
            var controller = new SynLedgerToLocalController(ledgerInfoList, deviceDTO);
            view.ShowSynDeviceLedgerForm(controller);
        }

        private void SaveData()
        {
            // Syncs using the stored ledger ID and serial number rather than ledgerDTO. On success
            // it publishes an Update LedgerEvent on the event bus so subscribers can react.
            var serviceResult = new SynDeviceLedgerDailyService().Syn(new LedgerID(ledgerID), new DeviceID(deviceDTO.SerialNumber));
            if(serviceResult.IsSuccess)
            {
                view.OnSucceed(LanguageUtil.GetLanguageStr("ResSynLedgerSuccess"));
                PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Update));
            }
            else
            {
                view.OnSucceed(LanguageUtil.GetLanguageStr("ResSynLedgerSuccess").Replace("{0}", serviceResult.Message));
            }
        }

        /// <summary>
        /// Returns false and shows a message when the selected test point has no valid template.
        /// </summary>
        public override bool CheckTemplate()
        {
            if (!view.SelectTestPoint.IsTemplateValid)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNoHaveInspectTemplate"));
                return false;
            }

            return true;
        }

        public override PointTemplateController CreatePointTemplateController()
        {
            LedgerTestPointVO selectTestPoint = view.SelectTestPoint;
            // The template controller is keyed by the serial number, the ledger ID and the
            // selected point's TestPointID.
            return new DevicePointTemplateController(deviceDTO.SerialNumber, ledgerID, selectTestPoint.TestPointID);
        }
    }
}
