/*
 * Loads one local ledger into memory, keeps it in the ledgerDTO field and projects it onto the
 * view model as summary counts, a device tree and a paged grid of inspection points. UI actions
 * then edit that same in-memory ledger: adding, editing, deleting and reordering devices and
 * regions, editing templates and exporting QR codes. Changes are written back through the save
 * service. Several edit paths follow the same order: change ledgerDTO, save, call LoadData to
 * re-read and rebuild the tree, then find the affected item in the rebuilt ledgerTreeVO and
 * reselect it. Tree nodes are matched to DTOs by display name, so names act as keys, and LoadData
 * must run before the other public methods.
 */
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.Types;
using PelriBex.Navitir.Controller.Utils;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.Controller.Device;
using PelriBex.NaviTiR.ViewModel.Device.Model;
using PelriBex.NaviTiR.ViewModel.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger.Model;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Process = System.Diagnostics.Process;
using LedgerTestPointVO = PelriBex.Navitir.Controller.VO.Ledger.LedgerTestPointVO;

namespace PelriBex.NaviTiR.Controller.Ledger
{
    /// <summary>
    /// Keeps the ledger and its tree projection as per-instance state, so one controller serves one
    /// device-store view.
    /// </summary>
    public class DeviceMainController
    {
        /// <summary>
        /// Receives every result (counts, tree, grid rows, messages). It also supplies the inputs
        /// read here: the selected tree node, the search text, the tab index and the template
        /// filter.
        /// </summary>
        private DeviceMainViewModel vm;

        private QueryLocalLedgerService queryLocalLedgerService;
        /// <summary>
        /// Ledger that every edit mutates in place. It is replaced on each LoadData and stays null
        /// until the first one.
        /// </summary>
        private LedgerDTO ledgerDTO;
        /// <summary>
        /// Tree built from ledgerDTO by RefreshTreeView. It is used to find the item to reselect
        /// after a rebuild, so it is only current after that call.
        /// </summary>
        private LedgerTreeVO ledgerTreeVO;
        private SaveLocalLedgerService saveLocalLedgerService;
        private CheckInspectPointCountService checkInspectPointCountService;

        public DeviceMainController(DeviceMainViewModel vm)
        {
            this.vm = vm;
            queryLocalLedgerService = new QueryLocalLedgerService();
            saveLocalLedgerService = new SaveLocalLedgerService();
            checkInspectPointCountService = new CheckInspectPointCountService();
            // Subscribes in the constructor, so every Update event published from then on reloads
            // this controller's ledger.
            PelriBex.EventBus.EventBus.Current.Subscribe<LedgerEvent>(LedgerEventHandler);
        }

        private void LedgerEventHandler(LedgerEvent ledgerEvent)
        {
            // Event types other than Update are ignored.
            if (ledgerEvent.EventType == LedgerEventType.Update)
            {
                // LoadData runs on a thread-pool task that is not awaited, so the publisher
                // continues while the ledger reloads.
                Task loadLegeder = new Task(LoadData);
                loadLegeder.Start();
            }
        }

        public void LoadData()
        {
            // Selection stays disabled until LoadPointList finds rows on the current page.
            vm.SelectEnable = false;
            LedgerDTO ledgerDTO = new LedgerDTO();
            // The same fixed id is looked up on every call, so all work here is against a single
            // local ledger.
            string defaultLedgerId = Guid.Empty.ToString("N");
            AppServiceResult<LedgerDTO> result = queryLocalLedgerService.GetLedger(new LedgerID(defaultLedgerId));
            if (result.IsSuccess)
            {
                ledgerDTO = result.Data;
            }
            else
            {
                // When the lookup fails, the ledger starts empty under the fixed id, with both
                // dates set to the same current timestamp.
                ledgerDTO.ID = defaultLedgerId;
                ledgerDTO.Name = LanguageUtil.GetLanguageStr("ResDefaultLedger");
                string dateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                ledgerDTO.ModifiedDate = dateTime;
                ledgerDTO.CreateDate = dateTime;
            }

            // Overwrites the name whichever branch ran, so the default-ledger name set above never
            // survives past this line.
            ledgerDTO.Name = LanguageUtil.GetLanguageStr("ResDeviceStore");
            this.ledgerDTO = ledgerDTO;
            // Worked example: with 5 points of which 3 have a valid template, the labels read
            // "...(5)", "...(3)" and "...(2)". The last two counts always add up to the first.
            vm.PointNumber = (LanguageUtil.GetLanguageStr("ResInspectPoint") + "(" +
                              ledgerDTO.InspectionPointList.Count() + ")");
            vm.TemplateNumber = (LanguageUtil.GetLanguageStr("ResModuleCreated") + "(" +
                                 ledgerDTO.InspectionPointList.Count(p => p.IsTemplateValid) + ")");
            vm.UnTemplateNumber = (LanguageUtil.GetLanguageStr("ResModuleNotCreated") + "(" +
                                   ledgerDTO.InspectionPointList.Count(p => !p.IsTemplateValid) + ")");

            // Rebuilds the tree from the new ledgerDTO and replaces ledgerTreeVO, which later
            // reselection lookups depend on.
            RefreshTreeView();
        }

        public void AddDevice()
        {
            // Checks capacity against the current ledger id before any dialog is shown; on failure
            // the service message is shown and nothing changes.
            AppServiceResult result = checkInspectPointCountService.Check(new LedgerID(ledgerDTO.ID));
            if (!result.IsSuccess)
            {
                vm.ShowMessage(result.Message);
                return;
            }

            DeviceBaseController controller;
            // The new device gets a fresh 32-hex-digit id (format "N") before the dialog opens.
            DeviceDTO device = new DeviceDTO
            {
                ID = Guid.NewGuid().ToString("N")
            };
            // A selected Bay node means the device is tied to that location, found by its display
            // name. Any other node type uses the site-level controller without a location.
            if (vm.SelectedTreeNodeTag.Type == TreeNodeType.Bay)
            {
                LocationDTO locationDTO = ledgerDTO.LocationList.Find(a => string.Equals(vm.SelectedTreeNodeTag.TreeNode, a.Name));
                device.LocationID = locationDTO.ID;
                controller = new DeviceAddByRegionController(ledgerDTO, locationDTO, device);
            }
            else
            {
                controller = new DeviceAddBySiteController(ledgerDTO, device);
            }

            // The ledger is saved and reloaded only when the dialog returns true; cancelling
            // leaves the stored ledger as it was.
            if (vm.ShowAddDeviceForm(controller))
            {
                AppServiceResult appServiceResult = saveLocalLedgerService.Save(ledgerDTO);
                if (!appServiceResult.IsSuccess)
                {
                    vm.ShowMessage(appServiceResult.Message);
                    return;
                }
                // LoadData replaces both ledgerDTO and ledgerTreeVO, so the lookup below must come
                // after it.
                LoadData();
                // Uses device.Name as it stands after the dialog, so the name entered in the form
                // is the one looked up in the rebuilt tree.
                LedgerTreeItemVO itemVO = ledgerTreeVO.FindLedgerTreeItem(device.Name, LedgerTreeItemType.Device);
                vm.SetSelectedTreeItem(itemVO);
            }
        }

        public void EditDevice()
        {
            // Finds the device by the selected node's display name.
            DeviceDTO deviceDTO =
                ledgerDTO.DeviceList.Find(a => string.Equals(a.Name, vm.SelectedTreeNodeTag.TreeNode));
            DeviceEditController controller = new DeviceEditController(ledgerDTO, deviceDTO);
            if (vm.ShowAddDeviceForm(controller))
            {
                AppServiceResult result = saveLocalLedgerService.Save(ledgerDTO);
                if (!result.IsSuccess)
                {
                    vm.ShowMessage(result.Message);
                    return;
                }
                LoadData();
                // deviceDTO is the object edited in the dialog, not the reloaded copy. Only its
                // Name is used here to find the node in the new tree.
                LedgerTreeItemVO itemVO = ledgerTreeVO.FindLedgerTreeItem(deviceDTO.Name, LedgerTreeItemType.Device);
                vm.SetSelectedTreeItem(itemVO);
            }
        }


        public bool DeleteDevice()
        {
            string  deleteStr= LanguageUtil.GetLanguageStr("ResAskDeleteDevice");
            // The "{0}" placeholder in the resource text is replaced with the selected node's name
            // before asking for confirmation.
            if (vm.ShowQuestion(deleteStr.Replace("{0}",vm.SelectedTreeNodeTag.TreeNode) ))
            {
                DeviceDTO device =
                    ledgerDTO.DeviceList.Find(a => string.Equals(a.Name, vm.SelectedTreeNodeTag.TreeNode));
                // Cascade order: first the device's points, then the device, then possibly its
                // location.
                ledgerDTO.InspectionPointList.RemoveAll(a => a.DeviceID == device.ID);
                ledgerDTO.DeviceList.RemoveAll(a => a.ID == device.ID);
                // The location is removed only when no remaining device shares its LocationID. For
                // example, if location L holds devices A and B, deleting A keeps L, and deleting B
                // afterwards removes L too.
                if (!ledgerDTO.DeviceList.Exists(a => string.Equals(a.LocationID, device.LocationID)))
                {
                    ledgerDTO.LocationList.RemoveAll(a => string.Equals(a.ID, device.LocationID));
                }

                // Counts are recomputed from the in-memory ledger instead of reloading, so they
                // match what the tree shows.
                vm.PointNumber = (LanguageUtil.GetLanguageStr("ResInspectPoint") + "(" +
                                  ledgerDTO.InspectionPointList.Count() + ")");
                vm.TemplateNumber = (LanguageUtil.GetLanguageStr("ResModuleCreated") + "(" +
                                     ledgerDTO.InspectionPointList.Count(p => p.IsTemplateValid) + ")");
                vm.UnTemplateNumber = (LanguageUtil.GetLanguageStr("ResModuleNotCreated") + "(" +
                                       ledgerDTO.InspectionPointList.Count(p => !p.IsTemplateValid) + ")");
                RefreshTreeView();
                // Clears the selection, because the deleted node no longer exists in the rebuilt
                // tree.
                vm.SetSelectedTreeItem(null);
                saveLocalLedgerService.Save(ledgerDTO);
                return true;
            }

            return false;
        }

        public bool DeleteRegion()
        {
            string deleteStr = LanguageUtil.GetLanguageStr("ResAskDeleteArea");
            if (vm.ShowQuestion(deleteStr.Replace("{0}", vm.SelectedTreeNodeTag.TreeNode)))
            {
                // The location is looked up by its display name; its ID then drives the removals
                // below.
                LocationDTO location = ledgerDTO.LocationList.Find(a =>
                    string.Equals(a.Name, vm.SelectedTreeNodeTag.TreeNode));
                // Removes points, then devices, then the location, all keyed on the same location
                // ID captured above.
                ledgerDTO.InspectionPointList.RemoveAll(a => a.LocationID == location.ID);
                ledgerDTO.DeviceList.RemoveAll(a => a.LocationID == location.ID);
                ledgerDTO.LocationList.RemoveAll(a => a.ID == location.ID);

                vm.PointNumber = (LanguageUtil.GetLanguageStr("ResInspectPoint") + "(" + ledgerDTO.InspectionPointList.Count() + ")");
                vm.TemplateNumber = (LanguageUtil.GetLanguageStr("ResModuleCreated") + "(" +
                                     ledgerDTO.InspectionPointList.Count(p => p.IsTemplateValid) + ")");
                vm.UnTemplateNumber = (LanguageUtil.GetLanguageStr("ResModuleNotCreated") + "(" +
                                       ledgerDTO.InspectionPointList.Count(p => !p.IsTemplateValid) + ")");

                RefreshTreeView();
                vm.SetSelectedTreeItem(null);
                saveLocalLedgerService.Save(ledgerDTO);
                return true;
            }
            return false;
        }

        public void EditRegion()
        {
            LocationDTO locationDTO =
                ledgerDTO.LocationList.Find(a => string.Equals(a.Name, vm.SelectedTreeNodeTag.TreeNode));
            RegionEditController controller = new RegionEditController(ledgerDTO, locationDTO);
            // On confirm, saves and reloads the ledger, then reselects the region under the name
            // it has after editing.
            if (vm.ShowEditRegionForm(controller))
            {
                saveLocalLedgerService.Save(ledgerDTO);
                LoadData();
                // locationDTO still refers to the object edited in the dialog; only its Name is
                // read to find the Bay node in the rebuilt tree.
                LedgerTreeItemVO itemVO = ledgerTreeVO.FindLedgerTreeItem(locationDTO.Name, LedgerTreeItemType.Bay);
                vm.SetSelectedTreeItem(itemVO);
            }
        }

        public void EditTemplate(LedgerDeviceVO deviceVO)
        {
            // A null row does nothing.
            if (deviceVO != null)
            {
                // The point is found by the row's PointID, not by name.
                InspectionPointDTO pointDTO = ledgerDTO.InspectionPointList.Find(p => p.ID == deviceVO.PointID);
                if (vm.ShowEditTemplateForm(new DeviceTemplateLocalController(ledgerDTO, pointDTO)))
                {
                    // The item is taken from the tree before LoadData rebuilds it, so the
                    // selection is restored with an item from the old tree.
                    LedgerTreeItemVO itemVO = ledgerTreeVO.FindLedgerTreeItem(vm.SelectedTreeNodeTag.TreeNode,
                        vm.SelectedTreeNodeTag.GetLedgerTreeItemType());
                    LoadData();
                    vm.SetSelectedTreeItem(itemVO);
                }
            }
        }

        //删除检测点位
        public void Delete(LedgerDeviceVO deviceVO)
        {
            // On confirm, removes the point's device from memory, then saves and reloads, which
            // refreshes counts and the tree.
            if (vm.ShowQuestion(LanguageUtil.GetLanguageStr("ResSureDeleteDevice")))
            {
                DeleteDevice(deviceVO);

                saveLocalLedgerService.Save(ledgerDTO);
                LoadData();
            }
        }

        //删除多个检测点位
        public void Delete(List<LedgerDeviceVO> deviceVOs)
        {
            // An empty selection only shows a prompt; nothing is removed or saved.
            if (deviceVOs.Count == 0)
            {
                vm.ShowMessage(LanguageUtil.GetLanguageStr("ResPleaseDeleteDevice"));
            }
            else
            {
                if (vm.ShowQuestion(LanguageUtil.GetLanguageStr("ResSureDeleteDevice")))
                {
                    // Each row is removed from the in-memory ledger in turn. A single save and
                    // reload follow the loop, so the ledger is written once.
                    foreach (LedgerDeviceVO deviceVO in deviceVOs)
                    {
                        DeleteDevice(deviceVO);
                    }

                    saveLocalLedgerService.Save(ledgerDTO);
                    LoadData();
                }
            }
        }

        private void DeleteDevice(LedgerDeviceVO deviceVO)
        {
            // Matches the device by the row's DeviceName. An unknown name returns without changing
            // anything, which lets repeated rows for the same device pass through.
            DeviceDTO deviceDTO = ledgerDTO.DeviceList.Find(p => p.Name == deviceVO.DeviceName);
            if (deviceDTO == null)
            {
                return;
            }
            ledgerDTO.InspectionPointList.RemoveAll(p => p.DeviceID == deviceDTO.ID);
            // Removes every device with that name, not just the one found above.
            ledgerDTO.DeviceList.RemoveAll(p => p.Name == deviceVO.DeviceName);

            // First throws InvalidOperationException when no location has the device's LocationID.
            LocationDTO locationDTO = ledgerDTO.LocationList.First(p => p.ID == deviceDTO.LocationID);
            // Decrements the location's point counter, or takes the removal branch when it is
            // exactly 1. For example, a count of 3 becomes 2, while a count of 1 leads to removal.
            if (locationDTO.InspectPointCount == 1)
            {
                ledgerDTO.LocationList.RemoveAll(p => p.LocationID == locationDTO.ID);
            }
            else
            {
                locationDTO.InspectPointCount--;
            }
        }

        public void BulkTemplate(List<LedgerDeviceVO> ledgerDeviceVOs)
        {
            if (ledgerDeviceVOs.Count == 0)
            {
                // No selected rows shows a prompt and opens no dialog.
                vm.ShowMessage(LanguageUtil.GetLanguageStr("ResSelectDevice"));
            }
            else
            {
                List<InspectionPointDTO> pointDtoList = new List<InspectionPointDTO>();
                foreach (var item in ledgerDeviceVOs)
                {
                    // Each selected row maps to its point by PointID. First throws if a row's id
                    // is not in the ledger.
                    pointDtoList.Add(ledgerDTO.InspectionPointList.First(p => p.ID == item.PointID));
                }

                if (vm.ShowEditTemplateForm(new DeviceTemplateBulkLocalController(ledgerDTO, pointDtoList)))
                {
                    // The item is found in the tree before LoadData rebuilds it, as in
                    // EditTemplate.
                    LedgerTreeItemVO itemVO = ledgerTreeVO.FindLedgerTreeItem(vm.SelectedTreeNodeTag.TreeNode,
                        vm.SelectedTreeNodeTag.GetLedgerTreeItemType());
                    LoadData();
                    vm.SetSelectedTreeItem(itemVO);
                }
            }
        }

        /// <summary>
        /// 导出设备指定的二维码
        /// </summary>
        public void ExportQRCode(string exportDir, List<LedgerDeviceVO> ledgerDeviceVOs)
        {
            // The directory is checked first, so an unwritable folder produces a message and no QR
            // generation.
            if (!DirectoryUtil.IsWritable(exportDir))
            {
                vm.ShowMessage(LanguageUtil.GetLanguageStr("ResDirectoryPermission"));
                return;
            }
            List<InspectionPointDTO> inspectionPointDtos = new List<InspectionPointDTO>();
            foreach (LedgerDeviceVO item in ledgerDeviceVOs)
            {
                // Rows map to points by PointID; First throws when an id is missing.
                inspectionPointDtos.Add(ledgerDTO.InspectionPointList.First(p => p.ID == item.PointID));
            }
            GenerateDeviceQRCodeRequest request = new GenerateDeviceQRCodeRequest(ledgerDTO,exportDir,inspectionPointDtos);
            GenerateQRCode2Service.GetInstance().Generate(request);
            // Once Generate returns, the user is asked whether to open the folder; yes hands the
            // directory path to Process.Start.
            if (vm.ShowQuestion(LanguageUtil.GetLanguageStr("ResExportQRCode")))
            {
                Process.Start(exportDir);
            }
        }
        /// <summary>
        ///  数据导入
        /// </summary>
        public DeviceManagerController CreateDeviceManagerImportController()
        {
            // The import controller gets a one-element list holding a summary of the current
            // ledger, copied field by field.
            return new DeviceManagerImportController(new List<LedgerInfoDTO>
            {
                new LedgerInfoDTO
                {
                    ID = ledgerDTO.ID,
                    Name = ledgerDTO.Name,
                    CreateDate = ledgerDTO.CreateDate,
                    ModifiedDate = ledgerDTO.ModifiedDate,
                    InspectPointCount = ledgerDTO.InspectPointCount,
                    TemplateInspectPointCount = ledgerDTO.TemplateInspectPointCount
                }
            });
        }
        /// <summary>
        /// 从设备端获取
        /// </summary>
        public DeviceManagerController CreateSynFromDeviceController()
        {
            // The sync controller gets the same summary of the current ledger, as a single object
            // rather than a list.
            return new SynFromDeviceController(new LedgerInfoDTO
            {
                ID = ledgerDTO.ID,
                Name = ledgerDTO.Name,
                CreateDate = ledgerDTO.CreateDate,
                ModifiedDate = ledgerDTO.ModifiedDate,
                InspectPointCount = ledgerDTO.InspectPointCount,
                TemplateInspectPointCount = ledgerDTO.TemplateInspectPointCount
            });
        }

        //刷新设备列表
        public void RefreshTreeView()
        {
            // The view's tree list holds at most one root. It is left empty when ToLedgerTreeVO
            // returns null.
            List<LedgerTreeVO> locPointList = new List<LedgerTreeVO>();
            // SelectTabIndex is cast straight to LedgerTreeSelectType, so the tab order must match
            // the enum's numeric values.
            ledgerTreeVO = LedgerHelper.ToLedgerTreeVO(ledgerDTO, (LedgerTreeSelectType)vm.SelectTabIndex);
            if (ledgerTreeVO != null)
            {
                locPointList.Add(ledgerTreeVO);
            }

            vm.LegerTreeList = locPointList;
        }

        public void MoveNode(MoveType moveType)
        {
            // The node text is captured first because it is also used to reselect the node after
            // the tree is rebuilt.
            string selectText = vm.SelectedTreeNodeTag.TreeNode;
            if (vm.SelectedTreeNodeTag.Type == TreeNodeType.Bay)
            {
                //区域
                var list = ledgerDTO.LocationList;
                // A Bay node reorders LocationList; any other node type reorders DeviceList by the
                // same steps.
                LocationDTO locationDTO = list.Find(a => a.Name == selectText);
                var index = list.IndexOf(locationDTO);
                if (moveType == MoveType.Down)
                {
                    index += 1;
                }
                else
                {
                    index -= 1;
                }

                // Moves past either end are ignored. For example, moving the first item up gives
                // -1, and moving the last item down gives Count, so both return with nothing
                // changed or saved.
                if (index < 0 || index > list.Count - 1)
                {
                    return;
                }

                list.Remove(locationDTO);
                // After removal the list is one shorter, so an index equal to Count means the end.
                // Worked example: [A,B,C], move B down gives index 2, removal leaves [A,C] with
                // Count 2, and Add yields [A,C,B].
                if (list.Count == index)
                {
                    list.Add(locationDTO);
                }
                else
                {
                    list.Insert(index, locationDTO);
                }

                // Rebuilds the tree from the edited ledger without reloading, then reselects the
                // moved node by name.
                RefreshTreeView();
                LedgerTreeItemVO itemVO = ledgerTreeVO.FindLedgerTreeItem(selectText, LedgerTreeItemType.Bay);
                vm.SetSelectedTreeItem(itemVO);
            }
            else
            {
                //设备
                var list = ledgerDTO.DeviceList;
                DeviceDTO deviceDTO = list.Find(a => a.Name == selectText);
                var index = list.IndexOf(deviceDTO);
                if (moveType == MoveType.Down)
                {
                    index += 1;
                }
                else
                {
                    index -= 1;
                }

                if (index < 0 || index > list.Count - 1)
                {
                    return;
                }

                list.Remove(deviceDTO);
                if (list.Count == index)
                {
                    list.Add(deviceDTO);
                }
                else
                {
                    list.Insert(index, deviceDTO);
                }

                RefreshTreeView();
                LedgerTreeItemVO itemVO = ledgerTreeVO.FindLedgerTreeItem(selectText, LedgerTreeItemType.Device);
                vm.SetSelectedTreeItem(itemVO);
            }

            // Saves after either branch; the early returns above skip this.
            saveLocalLedgerService.Save(ledgerDTO);
        }


        /// <summary>
        /// 加载设备列表
        /// </summary>
        public void LoadPointList()
        {
            // Clears the rows first, so each call rebuilds the grid from scratch.
            vm.DeviceDatas.Clear();
            int number = 0;
            // The search text is lowercased; a null search stays null through the ?. operator.
            List<LedgerTestPointVO> pointVOs = LedgerHelper.SearchLedgerTestPoint(ledgerDTO, vm.SelectedTreeNodeTag, vm.SearchContent?.ToLower());
            foreach (LedgerTestPointVO testPointVO in pointVOs)
            {
                // Number is incremented before the template filter. Rows therefore show their
                // position among all search results, and filtered rows leave gaps: with 3 results
                // and the second filtered out, the rows are numbered 1 and 3.
                number++;
                // The UnTemplate filter drops points that have a valid template; the Template
                // filter below drops those that do not.
                if (testPointVO.IsTemplateValid && vm.TemplateSelect ==
                    TemplateSelect.UnTemplate)
                {
                    continue;
                }

                if (!testPointVO.IsTemplateValid && vm.TemplateSelect ==
                    TemplateSelect.Template)
                {
                    continue;
                }

                LedgerDeviceVO ledgerDeviceVo = new LedgerDeviceVO
                {
                    IsSelect = false,
                    LocationName = testPointVO.BayName,
                    PointName = testPointVO.Part,
                    DeviceName = testPointVO.DeviceName
                };

                if (testPointVO.IsTemplateValid)
                {
                    // Casts TemplateState straight to TemplateStatus, so the two enums must share
                    // numeric values.
                    ledgerDeviceVo.TemplateStatus = (TemplateStatus)testPointVO.TemplateState;
                }
                else
                {
                    ledgerDeviceVo.TemplateStatus = TemplateStatus.NoTemplate;
                }

                ledgerDeviceVo.PointID = testPointVO.TestPointID;
                ledgerDeviceVo.Number = number;
                // A valid template whose state is neither Template nor BatchTemplate leaves
                // HasTemplate unset.
                if (testPointVO.IsTemplateValid)
                {
                    if (testPointVO.TemplateState == TemplateState.Template)
                    {
                        ledgerDeviceVo.HasTemplate = LanguageUtil.GetLanguageStr("ResAccurateModule");
                    }
                    else if (testPointVO.TemplateState == TemplateState.BatchTemplate)
                    {
                        ledgerDeviceVo.HasTemplate = LanguageUtil.GetLanguageStr("ResBatchCreateMoodules");
                    }
                }
                else
                {
                    ledgerDeviceVo.HasTemplate = LanguageUtil.GetLanguageStr("ResModuleNotCreated");
                }
                vm.DeviceDatas.Add(ledgerDeviceVo);
                
            }

            // The empty-state icon shows only when no row passed the filters.
            vm.IconEmptyVisibility =
                vm.DeviceDatas.Count > 0 ? Visibility.Hidden : Visibility.Visible;
            
            // Paging runs after all rows are added; selection is enabled only if the current page
            // has rows.
            vm.GridViewPage();

            vm.SelectEnable = vm.DevicePageDatas.Count > 0;
        }
    }
}
