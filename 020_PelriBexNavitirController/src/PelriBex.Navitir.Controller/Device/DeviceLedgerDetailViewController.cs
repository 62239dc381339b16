/*
 * Shows a device ledger for viewing only, looked up by serial number and ledger ID. The tree,
 * point search and template controller depend on LoadData having loaded the ledger, and the last
 * also reads the stored IDs. A failed lookup returns without a message and leaves the view
 * untouched. This controller keeps no test point cache and has no save overrides.
 */
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.Utils;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using System.Collections.Generic;
using LedgerTestPointVO = PelriBex.Navitir.Controller.VO.Ledger.LedgerTestPointVO;

namespace PelriBex.Navitir.Controller.Device
{
    public class DeviceLedgerDetailViewController : LedgerDetailBaseController
    {
        #region 设备查看
        private string serialNumber;
        private string ledgerID;
        private LedgerDTO ledgerDTO;
        private QueryDeviceLedgerService deviceQueryLedgerService;

        public DeviceLedgerDetailViewController(string serialNumber, string ledgerID)
        {
            this.serialNumber = serialNumber;
            this.ledgerID = ledgerID;
            deviceQueryLedgerService = new QueryDeviceLedgerService();
        }

        public override void LoadData()
        {
            if (view != null)
            {
                var serviceResult = deviceQueryLedgerService.GetLedger(new LedgerID(ledgerID), new DeviceID(serialNumber));
                if (serviceResult.IsSuccess)
                {
                    ledgerDTO = serviceResult.Data;
                }
                else
                {
                    // No message is shown here, so the view keeps whatever it displayed before.
                    return;
                }

                view.IsReadonly = true;
                // Besides setting the view read-only, this also switches off the option-button
                // panel.
                view.PnlOptionBtn = false;
                view.LedgerTreeData = GetLedgerTreeVO();

                view.BtnSaveTitle = LanguageUtil.GetLanguageStr("ResSynToLocal");

                view.SetSelectedTreeItem(null);
            }
        }

        /// <summary>
        /// Groups devices under locations by LocationID, with one level-1 Bay node per location and
        /// level-2 Device nodes beneath it. Devices that match no location do not appear.
        /// </summary>
        public virtual LedgerTreeVO GetLedgerTreeVO()
        {
            LedgerTreeVO treeVO = new LedgerTreeVO(ledgerDTO.ID, ledgerDTO.Name);
            foreach (var location in ledgerDTO.LocationList)
            {
                LedgerTreeItemVO bayItem = new LedgerTreeItemVO("", 1, location.Name, LedgerTreeItemType.Bay, treeVO);
                treeVO.Items.Add(bayItem);
                List<DeviceDTO> deviceList = ledgerDTO.DeviceList.FindAll(p => { return p.LocationID == location.ID; });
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
            // The search text is lower-cased before matching. The results go straight to the view
            // and are not stored, since nothing here checks them later.
            view.TestPointList = LedgerHelper.SearchLedgerTestPoint(ledgerDTO,
                view.SelectedTreeNodeTag, view.SearchText.ToLower());
        }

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
            // Builds the template controller from the constructor's serial number and ledger ID
            // plus the selected point's TestPointID.
            return new DevicePointTemplateController(serialNumber, ledgerID, selectTestPoint.TestPointID);
        }

        #endregion
    }
}
