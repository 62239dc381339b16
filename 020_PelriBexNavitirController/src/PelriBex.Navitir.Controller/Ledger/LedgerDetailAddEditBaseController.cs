/*
 * Edits one ledger held in memory as a LedgerDTO with lists of locations (bays), devices and
 * inspection points, and shows it to the bound view as a tree of bays and their devices. Add,
 * Delete, the Edit methods and MoveNode change those lists through dialogs or directly, then
 * rebuild the tree with RefreshTreeView and reselect the affected node by name, setting isChanged.
 * SaveData checks that the ledger and each device have inspection points, stores the ledger
 * through SaveLocalLedgerService, clears isChanged and calls the subclass's SendNotice.
 * CancelClose and OpenPointTemplateBulkForm use isChanged to ask for a save first, and subclasses
 * must assign ledgerDTO before any of these run.
 */
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.EventBus;
using NORVAVAN.PdmIR.Application;
using PelriBex.Navitir.Controller.Types;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.Utils;

namespace PelriBex.Navitir.Controller.Ledger
{
    public abstract class LedgerDetailAddEditBaseController : LedgerDetailBaseController
    {
        /// <summary>
        /// The ledger being edited; its lists are read and changed in place by every method here,
        /// and its tree is rebuilt from them.
        /// </summary>
        protected LedgerDTO ledgerDTO;
        /// <summary>
        /// True while edits are pending: set from the constructor and after each successful edit,
        /// and cleared only when SaveData succeeds.
        /// </summary>
        protected bool isChanged;
        /// <summary>
        /// Set by SaveData on success, so CancelClose can tell whether the save it started actually
        /// went through.
        /// </summary>
        private bool isSave = false;
        /// <summary>
        /// Tree last built by RefreshTreeView; Add, Delete, the Edit methods and MoveNode search it
        /// by name and type to reselect a node after a change.
        /// </summary>
        private LedgerTreeVO ledgerTreeVO;
        private SaveLocalLedgerService saveLocalLedgerService = new SaveLocalLedgerService();

        public LedgerDetailAddEditBaseController(bool isChanged)
        {
            this.isChanged = isChanged;
        }

        public void RefreshTreeView()
        {
            // The rebuilt tree is cached before it is handed to the view, so lookups made right
            // after an edit see the new names and order.
            this.ledgerTreeVO = GetLedgerTreeVO();
            this.view.LedgerTreeData = this.ledgerTreeVO;
        }

        public LedgerTreeVO GetLedgerTreeVO()
        {
            // Item IDs are left empty here, so nodes can later be found only by their name and
            // type.
            LedgerTreeVO ledgerTreeVO = new LedgerTreeVO(ledgerDTO.ID, ledgerDTO.Name);
            foreach (LocationDTO location in ledgerDTO.LocationList)
            {
                LedgerTreeItemVO childTreeItemVO1 = new LedgerTreeItemVO("", 1, location.Name, LedgerTreeItemType.Bay, ledgerTreeVO);
                ledgerTreeVO.Items.Add(childTreeItemVO1);
                // Devices appear under their location in DeviceList order, which is the order
                // MoveNode changes; a device whose LocationID matches no location is not shown.
                foreach (DeviceDTO device in ledgerDTO.DeviceList.FindAll(p => p.LocationID == location.ID))
                {
                    LedgerTreeItemVO childTreeItemVO2 = new LedgerTreeItemVO("", 2, device.Name, LedgerTreeItemType.Device, ledgerTreeVO);
                    childTreeItemVO1.Items.Add(childTreeItemVO2);
                }
            }
            return ledgerTreeVO;
        }

        public override void LoadPointList()
        {
            // The search text is lowercased before the search; OpenPointTemplateBulkForm passes it
            // unchanged.
            this.view.TestPointList = LedgerHelper.SearchLedgerTestPoint(ledgerDTO, view.SelectedTreeNodeTag, view.SearchText.ToLower());
        }

        public override void Save()
        {
            this.view.ShowWaitForm(new Action(this.SaveData), LanguageUtil.GetLanguageStr("ResSaveing"));
        }

        /// <summary>
        /// Save2 behaves exactly like Save in this controller.
        /// </summary>
        public override void Save2()
        {
            this.view.ShowWaitForm(new Action(this.SaveData), LanguageUtil.GetLanguageStr("ResSaveing"));
        }

        private void SaveData()
        {
            // Example: with two devices where only the first has points, this check passes, the
            // loop below stops at the second device with its name in the message, and nothing is
            // saved.
            if (ledgerDTO.InspectionPointList.Count() == 0)
            {
                this.view.ShowMessage(LanguageUtil.GetLanguageStr("ResAtLeastOneInspectPoint2"));
                return;
            }
            foreach (DeviceDTO device in ledgerDTO.DeviceList)
            {
                if (ledgerDTO.InspectionPointList.FindAll(p => p.DeviceID == device.ID).Count() == 0)
                {
                    this.view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceNotFoundPoint").Replace("{0}", device.Name));
                    return;
                }
            }
            AppServiceResult result = saveLocalLedgerService.Save(ledgerDTO);
            // On failure isChanged stays true, which OpenPointTemplateBulkForm checks to learn
            // that the save did not succeed.
            if (!result.IsSuccess)
            {
                this.view.ShowMessage(result.Message);
                return;
            }
            this.isSave = true;
            this.isChanged = false;
            this.view.OnSucceed(LanguageUtil.GetLanguageStr("ResSaveSuccess"));
            SendNotice();
        }

        public void Add()
        {
            // With a device node selected, the test-point dialog opens for that device, found by
            // its name; any other node adds a new device.
            if (view.SelectLedgerTree.Type == TreeNodeType.Device)
            {
                DeviceDTO device = ledgerDTO.DeviceList.Find(a => string.Equals(this.view.SelectLedgerTree.DeviceName, a.Name));
                TestPointAddByDetailController controller = new TestPointAddByDetailController(ledgerDTO, device);
                if (view.ShowAddTestPointForm(controller))
                {
                    LoadPointList();
                    isChanged = true;
                }
            }
            else
            {
                EquipmentBaseController controller;
                // The new device gets a fresh ID of 32 hex digits (Guid format "N", no hyphens)
                // before its dialog opens.
                DeviceDTO device = new DeviceDTO { ID = Guid.NewGuid().ToString("N") };
                // On a bay node the device is bound to that bay's location ID; on other nodes no
                // location is set here and the location-level dialog is used.
                if (view.SelectLedgerTree.Type == TreeNodeType.Bay)
                {
                    LocationDTO addressList = ledgerDTO.LocationList.Find(a => string.Equals(this.view.SelectLedgerTree.Bay, a.Name));
                    device.LocationID = addressList.ID;
                    controller = new EquipmentAddByDeviceController(ledgerDTO, addressList, device);
                }
                else
                {
                    controller = new EquipmentAddByLocationController(ledgerDTO, device);
                }
                if (this.view.ShowAddEquipmentForm(controller))
                {
                    this.RefreshTreeView();
                    // The new device is found in the rebuilt tree by the name it has after the
                    // dialog.
                    LedgerTreeItemVO item = ledgerTreeVO.FindLedgerTreeItem(device.Name, LedgerTreeItemType.Device);
                    this.view.SetSelectedTreeItem(item);
                    isChanged = true;
                }
            }
        }

        public bool Delete()
        {
            // Returns true only when a bay or device was removed; a declined prompt or another
            // node type falls through to collapse the tree and return false.
            if (view.SelectLedgerTree == null)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNotSelectLedger"));
                return false;
            }
            if (view.SelectLedgerTree.Type == TreeNodeType.Bay)
            {
                if (view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskDeleteArea").Replace("{0}", view.SelectLedgerTree.Bay)))
                {
                    LocationDTO location = ledgerDTO.LocationList.Find(a => string.Equals(a.Name, view.SelectLedgerTree.Bay));
                    // Points and devices are removed by the location ID before the location
                    // itself, so none of them keep a reference to a removed location.
                    ledgerDTO.InspectionPointList.RemoveAll(a => a.LocationID == location.ID);
                    ledgerDTO.DeviceList.RemoveAll(a => a.LocationID == location.ID);
                    ledgerDTO.LocationList.RemoveAll(a => a.ID == location.ID);
                    isChanged = true;
                    RefreshTreeView();
                    this.view.SetSelectedTreeItem(null);
                    return true;
                }
            }
            else if (view.SelectLedgerTree.Type == TreeNodeType.Device)
            {
                if (view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskDeleteDevice").Replace("{0}", view.SelectLedgerTree.DeviceName)))
                {
                    DeviceDTO device = ledgerDTO.DeviceList.Find(a => string.Equals(a.Name, view.SelectLedgerTree.DeviceName));
                    ledgerDTO.InspectionPointList.RemoveAll(a => a.DeviceID == device.ID);
                    ledgerDTO.DeviceList.RemoveAll(a => a.ID == device.ID);

                    // When the deleted device was the last one in its location, that location is
                    // removed too, so no empty bay remains.
                    bool exists = ledgerDTO.DeviceList.Exists(a => string.Equals(a.LocationID, device.LocationID));
                    if (exists == false)
                    {
                        ledgerDTO.LocationList.RemoveAll(a => string.Equals(a.ID, device.LocationID));
                    }
                    isChanged = true;
                    RefreshTreeView();
                    // The parent bay is reselected if it still exists; otherwise the selection is
                    // cleared.
                    bool exists2 = ledgerDTO.LocationList.Exists(p => p.Name.Equals(view.SelectLedgerTree.Bay));
                    if (exists2)
                    {
                        LedgerTreeItemVO item = ledgerTreeVO.FindLedgerTreeItem(view.SelectLedgerTree.Bay, LedgerTreeItemType.Bay);
                        this.view.SetSelectedTreeItem(item);
                    }
                    else
                    {
                        this.view.SetSelectedTreeItem(null);
                    }
                    return true;
                }
            }
            view.TreeCollapse();
            return false;
        }

        public bool DeletePoint()
        {
            if (view.SelectTestPoint == null)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNotSelectLedger"));
                return false;
            }
            if (view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskDeleteInspectPoint").Replace("{0}", view.SelectTestPoint.GetFullName())))
            {
                NORVAVAN.PdmIR.Application.Ledger.DTO.InspectionPointDTO inspectionPoint = ledgerDTO.InspectionPointList.Find(a => string.Equals(a.ID, view.SelectTestPoint.TestPointID));
                DeviceDTO device = ledgerDTO.DeviceList.Find(dev => string.Equals(dev.ID, inspectionPoint.DeviceID));
                // The point is removed both from the ledger-wide list and from the owning device's
                // own list, so the two stay in step.
                ledgerDTO.InspectionPointList.RemoveAll(a => a.ID == this.view.SelectTestPoint.TestPointID);
                device.InspectionPointList.RemoveAll(a => a.ID == this.view.SelectTestPoint.TestPointID);
                LoadPointList();
                isChanged = true;
                return true;
            }
            return false;
        }

        public void Edit()
        {
            // Only site, bay and device nodes open an editor; other node types do nothing.
            if (this.view.SelectLedgerTree.Type == TreeNodeType.Site)
            {
                EditSite();
            }
            else if (this.view.SelectLedgerTree.Type == TreeNodeType.Bay)
            {
                EditBay();
            }
            else if (view.SelectLedgerTree.Type == TreeNodeType.Device)
            {
                EditEquipment();
            }
        }

        private void EditSite()
        {
            SiteEditController siteEditController = new SiteEditController(ledgerDTO);
            if (view.ShowAddSiteForm(siteEditController))
            {
                this.RefreshTreeView();
                 view.SetSelectedTreeItem(null);
                  view.TreeCollapse();
                isChanged = true;
            }
        }

        private void EditBay()
        {
            LocationDTO locatioinDTO = ledgerDTO.LocationList.Find(a => string.Equals(a.Name,  view.SelectLedgerTree.Bay));
            BayEditController baybaseController = new BayEditController(ledgerDTO, locatioinDTO);
            if (this.view.ShowEditBayForm(baybaseController))
            {
                RefreshTreeView();
                // The name is read from locatioinDTO after the dialog, so a rename made there is
                // followed when reselecting.
                LedgerTreeItemVO item = ledgerTreeVO.FindLedgerTreeItem(locatioinDTO.Name, LedgerTreeItemType.Bay);
                this.view.SetSelectedTreeItem(item);
                isChanged = true;
            }
        }
        private void EditEquipment()
        {
            DeviceDTO device = ledgerDTO.DeviceList.Find(a => string.Equals(a.Name, this.view.SelectLedgerTree.DeviceName));
            EquipmentEditController controller = new EquipmentEditController(ledgerDTO, device);
            if (this.view.ShowAddEquipmentForm(controller))
            {
                RefreshTreeView();
                // The device name is read after the dialog, so a rename made there is followed
                // when reselecting.
                LedgerTreeItemVO item = ledgerTreeVO.FindLedgerTreeItem(device.Name, LedgerTreeItemType.Device);
                this.view.SetSelectedTreeItem(item);
                isChanged = true;
            }
        }

        public void EditePoint()
        {
            // The device is found by the point's DeviceName and the point within it by
            // GetPointName, not by ID.
            DeviceDTO device = ledgerDTO.DeviceList.Find(a => string.Equals(a.Name, this.view.SelectTestPoint.DeviceName));
            NORVAVAN.PdmIR.Application.Ledger.DTO.InspectionPointDTO GetInspectionPoint = device.InspectionPointList.Find(a => string.Equals(a.GetPointName(), view.SelectTestPoint.GetPointName()));
            TestPointEditNameController controller=new TestPointEditNameController(device,GetInspectionPoint );
            if (view.ShowEditTestPointNameForm(controller))
            {
                LoadPointList();
                isChanged = true;
            }
        }

        /// <summary>
        /// Any node that is not a bay is handled as a device. Example: [A,B,C] with B moved Down:
        /// index 1 becomes 2, which is within 0..2; removing B gives [A,C], Count 2 equals the
        /// index, so B is appended to give [A,C,B]. A moved Up (-1) or C moved Down (3) returns
        /// with no change and isChanged untouched.
        /// </summary>
        public void MoveNode(MoveType moveType)
        {
            string selectText = view.SelectedTreeNodeTag.TreeNode;
            if (view.SelectedTreeNodeTag.Type == TreeNodeType.Bay)
            {
                List<LocationDTO> locationDTOList = ledgerDTO.LocationList;
                LocationDTO location = locationDTOList.Find(a => a.Name == selectText);
                int oldIndex = locationDTOList.IndexOf(location);
                if (moveType == MoveType.Down)
                {
                    oldIndex++;
                }
                else
                {
                    oldIndex--;
                }

                if (oldIndex < 0 || oldIndex > locationDTOList.Count - 1)
                {
                    return;
                }
                locationDTOList.Remove(location);
                // After the removal an index equal to Count means the item goes to the end.
                if (locationDTOList.Count == oldIndex)
                {
                    locationDTOList.Add(location);
                }
                else
                {
                    locationDTOList.Insert(oldIndex, location);
                }
                RefreshTreeView();
                LedgerTreeItemVO item = ledgerTreeVO.FindLedgerTreeItem(selectText, LedgerTreeItemType.Bay);
                this.view.SetSelectedTreeItem(item);
            }
            else
            {
                // The index is taken in the whole DeviceList, across all locations, not only among
                // the devices of the selected bay.
                List<DeviceDTO> deviceDTOList = ledgerDTO.DeviceList;
                DeviceDTO device = deviceDTOList.Find(a => a.Name==selectText );
                int oldIndex = deviceDTOList.IndexOf(device);
                if (moveType == MoveType.Down)
                {
                    oldIndex++;
                }
                else
                {
                    oldIndex--;
                }
                if (oldIndex <0 || oldIndex > deviceDTOList.Count - 1)
                {
                    return;
                }
                deviceDTOList.Remove(device);
                if (deviceDTOList.Count == oldIndex)
                {
                    deviceDTOList.Add(device);
                }
                else
                {
                    deviceDTOList.Insert(oldIndex, device);
                }

                RefreshTreeView();
                LedgerTreeItemVO item = ledgerTreeVO.FindLedgerTreeItem(selectText, LedgerTreeItemType.Device);
                this.view.SetSelectedTreeItem(item);
            }
            isChanged = true;
        }

        public bool CancelClose()
        {
            // Returns true when closing should be stopped. With the option panel hidden it never
            // stops; Yes saves and stops unless isSave was set by the time Save returns, No closes
            // without saving, and any other answer stops.
            bool isCancel = false;
            if (!this.view.PnlOptionBtn)
            {
                return isCancel;
            }
            if (isChanged)
            {
                EnumAsk ask = this.view.AskOKCancel(LanguageUtil.GetLanguageStr("ResAskSaveLedger"));
                if (ask == EnumAsk.Yes)
                {
                    this.isSave = false;
                    this.Save();
                    if (!isSave)
                    {
                        isCancel = true;
                    }
                }
                else if (ask == EnumAsk.No)
                {
                    isCancel = false;
                }
                else
                {
                    isCancel = true;
                }
            }
            return isCancel;
        }

        public override void OpenPointTemplateBulkForm()
        {
            // Unlike LoadPointList, the search text is passed here without lowercasing.
            List<InspectionPointDTO> pointList = LedgerHelper.SearchInspectionPoint(ledgerDTO, view.SelectedTreeNodeTag, view.SearchText);
            if (pointList.Count == 0)
            {
                this.view.ShowMessage(LanguageUtil.GetLanguageStr("ResNotToBeModeledPoint"));
                return;
            }
            // Pending edits must be saved before the bulk form opens; declining the prompt, or a
            // save that leaves isChanged set, ends here.
            if (isChanged)
            {
                bool isOK = this.view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskSaveLedgerToCreatePoint"));
                if (isOK)
                {
                    SaveData();
                    if (isChanged)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            PointTemplateBulkLocalController pointTemplateBulkController = new PointTemplateBulkLocalController(this.ledgerDTO, pointList);
            if (pointTemplateBulkController != null)
            {
                if (view.ShowPointTemplateBulkForm(pointTemplateBulkController))
                {
                    LoadPointList();
                    // Points are reloaded and SendNotice is called only when the bulk form reports
                    // success.
                    this.SendNotice();
                }
            }
        }

        /// <summary>
        /// Called after a successful SaveData and after the bulk template form succeeds; each
        /// subclass chooses what to notify.
        /// </summary>
        public abstract void SendNotice();
    }
}
