/*
 * Lets the user review and edit an imported device ledger (locations, devices and inspection
 * points) in a tree view, then merges it into the locally stored ledger and saves it. The
 * constructor loads the local ledger once. BindView attaches the view and copies matching local
 * point IDs, templates and device numbers onto the imported data by name, and each confirmed
 * device add or edit repeats that step. The edit methods change ledgerDTO's lists in place,
 * rebuild the tree and set isChanged. Import runs SaveData, which validates, merges into a freshly
 * loaded local ledger, enforces the point limit and saves, and undoes the merge's ID rewrites on
 * every failure path.
 */
using PelriBex.Navitir.Controller;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.Types;
using PelriBex.Navitir.Controller.Utils;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.ViewModel.Ledger;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Collections.Generic;
using System.Linq;


namespace PelriBex.NaviTiR.Controller.Ledger
{
    /// <summary>
    /// 导入设备台账操作控制器
    /// </summary>
    public class DeviceImportDetailController : LedgerDetailBaseController
    {
        /// <summary>
        /// Upper bound on inspection points in the merged ledger; SaveData refuses to save above
        /// it.
        /// </summary>
        public static readonly int MAXINSPECTPOINTCOUNT = 1000;
        protected AddLedgerViewModel view;
        /// <summary>
        /// The imported ledger being edited; tree edits change its lists in place, and
        /// MergeLocalLedger rewrites some of its location and device IDs.
        /// </summary>
        protected LedgerDTO ledgerDTO;
        /// <summary>
        /// Local ledger loaded once in the constructor; it stays null if the query fails, and then
        /// UpdateImportData and the name check in CheckSaveData do nothing.
        /// </summary>
        protected LedgerDTO LocalLedger;
        private bool isChanged;//用于在界面关闭时使用。判断台账树是否已经修改。
        private bool isSave;//用于检查台账是否已保存
        private QueryLocalLedgerService queryLocalLedgerService;
        private CheckInspectPointCountService checkInspectPointCountService;
        private SaveLocalLedgerService saveLocalLedgerService;

        public DeviceImportDetailController(LedgerDTO ledgerDTO)
        {
            this.ledgerDTO = ledgerDTO;
            queryLocalLedgerService = new QueryLocalLedgerService();
            checkInspectPointCountService = new CheckInspectPointCountService();
            saveLocalLedgerService = new SaveLocalLedgerService();
            string ledgerID;
            // The imported ledger is given the same fixed ID that the local ledger is queried
            // with, overwriting whatever ID the caller's DTO had; AddDevice's point-count check
            // runs against this ID.
            ledgerID = Guid.Empty.ToString("N");
            ledgerDTO.ID = ledgerID;
            AppServiceResult<LedgerDTO> result;
            result = queryLocalLedgerService.GetLedger(new LedgerID(ledgerID));
            if (result.IsSuccess)
            {
                LocalLedger = result.Data;
            }
        }

        public void BindView(AddLedgerViewModel view)
        {
            this.view = view;
            // Holds the IDs of all local points, or stays empty when no local ledger was loaded.
            view.LocalTestPointIds = new List<string>();
            if (LocalLedger != null)
            {
                foreach (InspectionPointDTO point in LocalLedger.InspectionPointList)
                {
                    view.LocalTestPointIds.Add(point.ID);
                }
            }
            // Aligns imported points with local ones by name before any tree is built from
            // ledgerDTO.
            UpdateImportData();
        }

        /// <summary>
        /// 加载台账树型
        /// </summary>
        public override void LoadData()
        {
            // The null check lets LoadData run before BindView; it rebuilds the whole tree from
            // ledgerDTO and clears the selection.
            if (view != null)
            {
                view.LedgerTreeData = LedgerHelper.ToLedgerTreeVO(ledgerDTO);
                view.SetSelectedTreeItem(null);
            }
        }

        /// <summary>
        /// 加载台账测点
        /// </summary>
        public override void LoadPointList()
        {
            // Reads view without a null check, like every public method except LoadData, so
            // BindView must be called first.
            view.TestPointList = LedgerHelper.SearchLedgerTestPoint(ledgerDTO, view.SelectedTreeNodeTag, view.SearchText);
        }

        /// <summary>
        /// 添加设备
        /// </summary>
        public void AddDevice()
        {
            // The limit check runs before any form opens; on failure its message is shown and
            // nothing is added.
            AppServiceResult checkResult = checkInspectPointCountService.Check(new LedgerID(ledgerDTO.ID));
            if (!checkResult.IsSuccess)
            {
                view.ShowMessage(checkResult.Message);
                return;
            }

            LedgerTreeItemVO ledgerTreeItem = view.SelectedTreeNodeTag.LedgerTreeItemVO;

            DeviceDTO deviceDTO = new DeviceDTO()
            {
                ID = Guid.NewGuid().ToString("N")
            };

            DeviceBaseController deviceController;

            // With a bay node selected, the device goes into the location whose Name equals the
            // node text; any other node adds it at site level and leaves LocationID unset here.
            if (view.SelectedTreeNodeTag.Type == TreeNodeType.Bay)
            {
                LocationDTO LocationDTO = ledgerDTO.LocationList.Find(
                delegate (LocationDTO a)
                {
                    return string.Equals(view.SelectedTreeNodeTag.TreeNode, a.Name);
                }
                );
                deviceDTO.LocationID = LocationDTO.ID;

                deviceController = new DeviceAddByRegionController(ledgerDTO,LocationDTO, deviceDTO);
            }
            else
            {
                deviceController = new DeviceAddBySiteController(ledgerDTO, deviceDTO);
            }


            // On confirm, UpdateImportData re-applies local IDs and templates, LoadData rebuilds
            // the tree and clears the selection, and only then can the new device be found in the
            // rebuilt tree and reselected by name.
            if (view.ShowAddDeviceForm(deviceController))
            {
                UpdateImportData();
                LoadData();
                LedgerTreeItemVO item = view.LedgerTreeData.FindLedgerTreeItem(deviceDTO.Name, LedgerTreeItemType.Device);
                view.SetSelectedTreeItem(item);
                isChanged = true;
            }
        }

        /// <summary>
        /// 编辑设备
        /// </summary>
        public void EditDevice()
        {
            // The device is found by name equal to the selected node's text, so device names act
            // as keys.
            DeviceDTO deviceDTO = ledgerDTO.DeviceList.Find(
                delegate (DeviceDTO a)
                {
                    return string.Equals(a.Name, view.SelectedTreeNodeTag.TreeNode);
                }
                );
            DeviceEditController ctr = new DeviceEditController(ledgerDTO, deviceDTO);
            if (view.ShowAddDeviceForm(ctr))
            {
                UpdateImportData();
                LoadData();
                // deviceDTO.Name is read after the form closes, so a renamed device is still found
                // and reselected.
                LedgerTreeItemVO item = view.LedgerTreeData.FindLedgerTreeItem(deviceDTO.Name, LedgerTreeItemType.Device);
                view.SetSelectedTreeItem(item);

                isChanged = true;
            }
        }

        /// <summary>
        /// 删除设备
        /// </summary>
        public bool DeleteDevice()
        {

            // {0} in the localized question becomes the node text; declining returns false with
            // nothing changed.
            if (view.ShowQuestion(LanguageUtil.GetLanguageStr("ResAskDeleteDevice").Replace("{0}", view.SelectedTreeNodeTag.TreeNode)))
            {
                // The device is captured before removal so its ID and LocationID stay usable for
                // the cascade below.
                DeviceDTO device = ledgerDTO.DeviceList.Find(
                    delegate (DeviceDTO a)
                    {
                        return string.Equals(a.Name, view.SelectedTreeNodeTag.TreeNode);
                    }
                    );
                ledgerDTO.InspectionPointList.RemoveAll(
                    delegate (InspectionPointDTO a)
                    {
                        return a.DeviceID == device.ID;
                    }
                    );
                ledgerDTO.DeviceList.RemoveAll(
                    delegate (DeviceDTO a)
                    {
                        return a.ID == device.ID;
                    }
                    );

                // Checked after the device is removed, so the deleted device itself does not keep
                // its location alive.
                if (!ledgerDTO.DeviceList.Exists(
                    delegate (DeviceDTO a)
                    {
                        return string.Equals(a.LocationID, device.LocationID); ;
                    }
                    ))//如果该区域内已没有其他设备，则删除该区域。
                {
                    ledgerDTO.LocationList.RemoveAll(
                    delegate (LocationDTO a)
                    {
                        return string.Equals(a.ID, device.LocationID);
                    }
                    );
                }

                // Rebuilds the tree directly and clears the selection, since the selected node no
                // longer exists.
                view.LedgerTreeData = LedgerHelper.ToLedgerTreeVO(ledgerDTO);
                view.SetSelectedTreeItem(null);

                isChanged = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 删除区域
        /// </summary>
        public bool DeleteRegion()
        {
            if (view.ShowQuestion(LanguageUtil.GetLanguageStr("ResAskDeleteArea").Replace("{0}", view.SelectedTreeNodeTag.TreeNode)))
            {
                LocationDTO location = ledgerDTO.LocationList.Find(
                    delegate (LocationDTO a)
                    {
                        return string.Equals(a.Name, view.SelectedTreeNodeTag.TreeNode);
                    }
                    );

                // Points and devices in the location are removed before the location itself, so
                // nothing is left referring to a deleted location.
                ledgerDTO.InspectionPointList.RemoveAll(
                    delegate (InspectionPointDTO a)
                    {
                        return a.LocationID == location.ID;
                    }
                    );
                ledgerDTO.DeviceList.RemoveAll(
                    delegate (DeviceDTO a)
                    {
                        return a.LocationID == location.ID;
                    }
                    );
                ledgerDTO.LocationList.RemoveAll(
                    delegate (LocationDTO a)
                    {
                        return a.ID == location.ID;
                    }
                    );
                view.LedgerTreeData = LedgerHelper.ToLedgerTreeVO(ledgerDTO);
                view.SetSelectedTreeItem(null);
                isChanged = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 编辑区域
        /// </summary>
        public void EditRegion()
        {
            LocationDTO location = ledgerDTO.LocationList.Find(
                delegate (LocationDTO a)
                {
                    return string.Equals(a.Name, view.SelectedTreeNodeTag.TreeNode);
                }
                );

            // On confirm the tree is rebuilt and the region reselected by its possibly edited
            // name; unlike device edits, UpdateImportData is not rerun.
            RegionEditController ctr = new RegionEditController(ledgerDTO, location);
            if (view.ShowEditRegionForm(ctr))
            {
                LoadData();
                LedgerTreeItemVO item = view.LedgerTreeData.FindLedgerTreeItem(location.Name, LedgerTreeItemType.Bay);
                view.SetSelectedTreeItem(item);

                isChanged = true;
            }
        }

        /// <summary>
        /// 移动对象
        /// </summary>
        public void MoveNode(MoveType moveType)
        {

            // The node text is the key both for finding the item and for reselecting its tree node
            // after the move.
            string selectText = view.SelectedTreeNodeTag.TreeNode;
            if (view.SelectedTreeNodeTag.Type == TreeNodeType.Bay)
            {

                List<LocationDTO> locations = ledgerDTO.LocationList;
                LocationDTO selectLocation = locations.Find(a => a.Name == selectText);
                // Moves the item one place. Example: [A,B,C] with B at 1 moved down gives index 2;
                // removing B leaves [A,C], Count equals 2, so B is appended, giving [A,C,B].
                int selectLocationIndex = locations.IndexOf(selectLocation);
                if (moveType == MoveType.Down)
                {
                    selectLocationIndex++;
                }
                else
                {
                    selectLocationIndex--;
                }
                // An out-of-range index returns before isChanged is set, so moving the first item
                // up or the last item down changes nothing.
                if (selectLocationIndex < 0 || selectLocationIndex > locations.Count - 1)
                {
                    return;
                }

                locations.Remove(selectLocation);
                if (locations.Count == selectLocationIndex)
                {
                    locations.Add(selectLocation);
                }
                else
                {
                    locations.Insert(selectLocationIndex, selectLocation);
                }

                view.LedgerTreeData = LedgerHelper.ToLedgerTreeVO(ledgerDTO);
                LedgerTreeItemVO item = view.LedgerTreeData.FindLedgerTreeItem(selectText, LedgerTreeItemType.Bay);
                view.SetSelectedTreeItem(item);
            }
            else
            {
                // Any selection other than a bay is handled as a device, with the same steps on
                // DeviceList.
                List<DeviceDTO> devices = ledgerDTO.DeviceList;
                DeviceDTO selectDevice = devices.Find(a => a.Name == selectText);
                int selectDeviceIndex = devices.IndexOf(selectDevice);
                if (moveType == MoveType.Down)
                {
                    selectDeviceIndex++;
                }
                else
                {
                    selectDeviceIndex--;
                }
                if (selectDeviceIndex < 0 || selectDeviceIndex > devices.Count - 1)
                {
                    return;
                }

                devices.Remove(selectDevice);
                if (devices.Count == selectDeviceIndex)
                {
                    devices.Add(selectDevice);
                }
                else
                {
                    devices.Insert(selectDeviceIndex, selectDevice);
                }

                view.LedgerTreeData = LedgerHelper.ToLedgerTreeVO(ledgerDTO);
                LedgerTreeItemVO item = view.LedgerTreeData.FindLedgerTreeItem(selectText, LedgerTreeItemType.Device);
                view.SetSelectedTreeItem(item);
            }
            isChanged = true;
        }


        public void Import()
        {
            // SaveData runs under a wait form showing the localized saving message.
            view.ShowWaitForm(SaveData, LanguageUtil.GetLanguageStr("ResSaveing"));
        }

        /// <summary>
        /// 保存台账数据
        /// </summary>
        private void SaveData()
        {
            // Validation fails before anything is merged, so no IDs need restoring here.
            if (!CheckSaveData())
            {
                return;
            }

            // MergeLocalLedger rewrites LocationID and DeviceID on imported points and devices to
            // local IDs. These snapshots let restoreIds put the import IDs back on each failure
            // path, so ledgerDTO stays consistent with its own lists for further editing; the
            // success path keeps the rewritten IDs.
            var pointIds = ledgerDTO.InspectionPointList.Select(p => new { Point = p, p.LocationID, p.DeviceID }).ToList();
            var deviceIds = ledgerDTO.DeviceList.Select(d => new { Device = d, d.LocationID }).ToList();
            Action restoreIds = () =>
            {
                pointIds.ForEach(p => { p.Point.LocationID = p.LocationID; p.Point.DeviceID = p.DeviceID; });
                deviceIds.ForEach(d => d.Device.LocationID = d.LocationID);
            };
            LedgerDTO mergeLedgerDTO = MergeLocalLedger();
            if (mergeLedgerDTO.InspectionPointList.Count > MAXINSPECTPOINTCOUNT)
            {
                // Example: merged list of 1200 points with InspectPointCount 900 gives validCount
                // 100 and invalidCount 300 for the {0} and {1} placeholders.
                int validCount = MAXINSPECTPOINTCOUNT - mergeLedgerDTO.InspectPointCount;
                int invalidCount = mergeLedgerDTO.InspectionPointList.Count - mergeLedgerDTO.InspectPointCount;
                string message = LanguageUtil.GetLanguageStr("ResMaxPointImportLimitCount");
                view.ShowMessage(message.Replace("{0}", validCount.ToString()).Replace("{1}", invalidCount.ToString()));
                restoreIds();
                return;
            }
            // 用于检查设备是否有测点
            foreach (DeviceDTO device in mergeLedgerDTO.DeviceList)
            {
                // Every device in the merged ledger, including local devices the import did not
                // touch, needs at least one point; the first device without one stops the save.
                List<InspectionPointDTO> findResult = mergeLedgerDTO.InspectionPointList.FindAll(p => p.DeviceID == device.ID);
                if (findResult.Count() == 0)
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceNotFoundPoint").Replace("{0}", device.Name));
                    restoreIds();
                    return;
                }
            }

            // A failed save shows the service message and restores the import IDs.
            AppServiceResult result = saveLocalLedgerService.Save(mergeLedgerDTO);
            if (!result.IsSuccess)
            {
                view.ShowMessage(result.Message);
                restoreIds();
                return;
            }
            // Flags change only on success; CancelClose reads isSave right after calling Import.
            isSave = true;
            isChanged = false;
            view.OnSucceed(LanguageUtil.GetLanguageStr("ResImportSuccess"));
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public bool CancelClose()
        {
            // Unchanged ledger returns false without asking. Otherwise No returns false, Cancel or
            // any other answer returns true, and Yes returns true only if isSave is still false
            // after Import.
            bool result = false;
            if (isChanged)//台账树是否已修改。
            {
                EnumAsk ask = view.AskOKCancel(LanguageUtil.GetLanguageStr("ResAskSaveLedger"));
                if (ask == EnumAsk.Yes)
                {
                    // isSave is read as soon as Import returns, so it reflects this save only if
                    // the wait form has run SaveData by then.
                    Import();
                    if (!isSave)//取消保存
                    {
                        result = true;
                    }
                }
                else if (ask == EnumAsk.No)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }

            }

            return result;
        }


        private void UpdateImportData()
        {
            if (LocalLedger != null)
            {
                // Matching is by location and device name, not ID; First throws if a point's
                // LocationID or DeviceID is missing from the imported lists, so each point must
                // refer to an existing imported location and device.
                foreach (InspectionPointDTO item in ledgerDTO.InspectionPointList)
                {
                    // 设备台账中查找测点对应的局部台账
                    LocationDTO importLocation = ledgerDTO.LocationList.First(p => p.ID == item.LocationID);
                    LocationDTO localLocation = LocalLedger.LocationList.FirstOrDefault(p=>p.Name == importLocation.Name);
                    DeviceDTO importDevice = ledgerDTO.DeviceList.First(p => p.ID == item.DeviceID);
                    DeviceDTO localDevice = LocalLedger.DeviceList.FirstOrDefault(p=>p.Name == importDevice.Name);
                    if (localLocation != null && localDevice != null)
                    {                            
                        // The local device number is copied whenever both names exist locally,
                        // even when no point matches.
                        importDevice.DeviceNo = localDevice.DeviceNo;

                        // A local point counts as the same when its Part matches and it sits at
                        // the matched local device and location; the imported point then takes
                        // over its ID and Template.
                        InspectionPointDTO oldTestPoint = LocalLedger.InspectionPointList.FirstOrDefault(p => p.Part == item.Part && p.DeviceID == localDevice.ID && p.LocationID == localLocation.ID);
                        if (oldTestPoint != null )
                        {
                            item.ID = oldTestPoint.ID;
                            item.Template = oldTestPoint.Template;
                        }
                    }
                }
            }
        }

        private bool CheckSaveData()
        {
            // At least one imported point is required before anything else is checked.
            if (ledgerDTO.InspectionPointList.Count() == 0)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResAtLeastOneInspectPoint2"));
                return false;
            }

            foreach (var item in ledgerDTO.DeviceList)
            {
                // An imported device whose name exists locally must sit in a location with the
                // same name. Example: local device P in location A, imported P in location B,
                // shows the message naming P and blocks the save.
                var findResult = LocalLedger == null ? null : LocalLedger.DeviceList.FirstOrDefault(p => p.Name == item.Name);
                if (findResult != null)
                {
                    LocationDTO localLocation = LocalLedger.LocationList.Find(p => p.ID == findResult.LocationID);
                    LocationDTO newLocation = ledgerDTO.LocationList.Find(p => p.ID == item.LocationID);
                    if (localLocation.Name != newLocation.Name)
                    {
                        view.ShowMessage(LanguageUtil.GetLanguageStr("ResFoundManyDevice").Replace("{0}", item.Name));
                        return false;
                    }
                }
            }
            return true;
        }

        private LedgerDTO MergeLocalLedger()
        {
            // Returned unmerged when the local ledger query fails, so the import is saved alone.
            LedgerDTO mergeLedger = ledgerDTO;
            string ledgerID;
            ledgerID = Guid.Empty.ToString("N");
            
            // The local ledger is queried again here rather than reusing LocalLedger.
            AppServiceResult<LedgerDTO> result = queryLocalLedgerService.GetLedger(new LedgerID(ledgerID));
            if (result.IsSuccess)
            {
                LedgerDTO localLedger = result.Data;
               
                //合并区域
                foreach (LocationDTO location in ledgerDTO.LocationList)
                {
                    LocationDTO localLocation = localLedger.LocationList.FirstOrDefault(p => p.Name == location.Name);
                    // New locations are added as the imported objects themselves, keeping their
                    // import IDs.
                    if (localLocation == null) //导入的区域不在本地则直接添加
                    {
                        localLedger.LocationList.Add(location);
                    }
                    else//如果导入的区域在本地已存在，则按导入的顺序调整本地区域的位置
                    {

                        // Matched local locations move to the imported index. Example: local
                        // [X,Y,Z], import [Z,X]: Z goes to 0 giving [Z,X,Y], then X is removed and
                        // reinserted at 1, leaving [Z,X,Y].
                        int locationIndex = ledgerDTO.LocationList.IndexOf(location);
                        localLedger.LocationList.Remove(localLocation);
                        if (localLedger.LocationList.Count == locationIndex)
                        {
                            localLedger.LocationList.Add(localLocation);
                        }
                        else
                        {
                            localLedger.LocationList.Insert(locationIndex, localLocation);
                        }
                    }
                }
                //合并设备
                foreach (DeviceDTO device in ledgerDTO.DeviceList)
                {
                    DeviceDTO localDevice = localLedger.DeviceList.FirstOrDefault(p => p.Name == device.Name);
                    if (localDevice == null)
                    {
                        // Locations are merged first, so this finds either the matching local
                        // location or the imported one just added, and the device is pointed at
                        // that location's ID.
                        LocationDTO partLocation = ledgerDTO.LocationList.First(p => p.ID == device.LocationID);
                        LocationDTO localLocation = localLedger.LocationList.FirstOrDefault(p => p.Name == partLocation.Name);
                        if (localLocation != null)
                        {
                            device.LocationID = localLocation.ID;
                        }
                        localLedger.DeviceList.Add(device);
                    }
                    else//如果导入的设备在本地已存在，则按导入的顺序调整本地设备的位置
                    {
                        // An existing local device keeps its own object and fields; only its
                        // position follows the import order.
                        int deviceIndex = ledgerDTO.DeviceList.IndexOf(device);

                        localLedger.DeviceList.Remove(localDevice);
                        if (localLedger.DeviceList.Count == deviceIndex)
                        {
                            localLedger.DeviceList.Add(localDevice);
                        }
                        else
                        {
                            localLedger.DeviceList.Insert(deviceIndex, localDevice);
                        }
                    }
                }

                //合并测点，如果本地不存在测点则添加；如果存在则忽略该测点。
                foreach (InspectionPointDTO item in ledgerDTO.InspectionPointList)
                {
                    // Each point is resolved by the names of its imported location and device to
                    // the merged ones.
                    LocationDTO partLocation = ledgerDTO.LocationList.First(p => p.ID == item.LocationID);
                    LocationDTO localLocation = localLedger.LocationList.FirstOrDefault(p => p.Name == partLocation.Name);
                    DeviceDTO partDevice = ledgerDTO.DeviceList.First(p => p.ID == item.DeviceID);
                    DeviceDTO localDevice = localLedger.DeviceList.FirstOrDefault(p => p.Name == partDevice.Name);
                    if (localDevice != null && localLocation != null)
                    {
                        // A point already present locally is skipped and left untouched; a new
                        // point is pointed at the local location and device IDs before it is
                        // added.
                        var existingPoint = localLedger.InspectionPointList.FirstOrDefault(p => p.Part == item.Part && p.DeviceID == localDevice.ID && p.LocationID == localLocation.ID);
                        if (existingPoint == null)
                        {
                            item.LocationID = localLocation.ID;
                            item.DeviceID = localDevice.ID;
                            localLedger.InspectionPointList.Add(item);
                        }
                    }
                }

                // The returned local ledger now holds some of the imported objects themselves,
                // with their IDs rewritten.
                return localLedger;
            }
            return mergeLedger;
        }


    }
}
