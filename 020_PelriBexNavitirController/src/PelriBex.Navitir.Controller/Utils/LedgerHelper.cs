/*
 * Builds inspection-point searches and navigation trees from one ledger's location, device and
 * point lists. SearchInspectionPoint first narrows the lists to the selected site, bay or device.
 * It then optionally filters by text and reorders the result by location and device.
 * SearchLedgerTestPoint runs that search and joins each point back to its bay and device to build
 * display rows. The two ToLedgerTreeVO methods turn the same lists into a bay/device tree, with
 * the second keeping only the devices that pass a template filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.VO.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.LanguageUtils;
using LedgerTestPointVO = PelriBex.Navitir.Controller.VO.Ledger.LedgerTestPointVO;

namespace PelriBex.Navitir.Controller.Utils
{
    public static class LedgerHelper
    {
        /// <summary>
        /// 搜索测温点
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="selectedTreeNodeTag"></param>
        /// <returns></returns>
        public static List<InspectionPointDTO> SearchInspectionPoint(LedgerDTO ledger, TreeNodeTag selectedTreeNodeTag)
        {
            // An empty search text skips the text filter, so only the node scope and the
            // location/device ordering apply.
            return SearchInspectionPoint(ledger, selectedTreeNodeTag, string.Empty);
        }

        /// <summary>
        /// 搜索测温点
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="selectedTreeNodeTag"></param>
        /// <param name="searchText"></param>
        /// <returns></returns>
        public static List<InspectionPointDTO> SearchInspectionPoint(LedgerDTO ledger, TreeNodeTag selectedTreeNodeTag, string searchText)
        {
            List<InspectionPointDTO> pointOrderList = new List<InspectionPointDTO>();
            // A null selection yields an empty list rather than every point.
            if (selectedTreeNodeTag == null)
            {
                return pointOrderList;
            }

            List<InspectionPointDTO> pointList = null;
            List<LocationDTO> locationList = new List<LocationDTO>();
            List<DeviceDTO> deviceList = new List<DeviceDTO>();

            // Bay and Device nodes are matched by display name, not ID, so the first location or
            // device whose Name equals the node text is the one used. Site takes the ledger's own
            // lists unfiltered.
            switch (selectedTreeNodeTag.Type)
            {
                case TreeNodeType.Bay:
                    // A bay's scope holds its one location, every device placed in it, and every
                    // point whose LocationID is that bay.
                    LocationDTO bayLocation = ledger.LocationList.Find(loc => string.Equals(selectedTreeNodeTag.TreeNode, loc.Name));
                    locationList.Add(bayLocation);

                    deviceList = ledger.DeviceList.FindAll(d => string.Equals(d.LocationID, bayLocation.ID));

                    pointList = ledger.InspectionPointList.FindAll(p => string.Equals(bayLocation.ID, p.LocationID));
                    break;
                case TreeNodeType.Device:
                    // A device's scope holds its points, its parent location and the device
                    // itself, so text in the bay name still matches its points.
                    DeviceDTO device = ledger.DeviceList.Find(d => string.Equals(selectedTreeNodeTag.TreeNode, d.Name)); 
                    pointList = ledger.InspectionPointList.FindAll(p => string.Equals(device.ID, p.DeviceID));
                    locationList.Add(ledger.LocationList.Find(loc => string.Equals(device.LocationID, loc.ID)));
                    deviceList.Add(device);
                    break;
                case TreeNodeType.Site:
                    locationList = ledger.LocationList;
                    deviceList = ledger.DeviceList;
                    pointList = ledger.InspectionPointList;
                    break;
            }

            // Matching ignores case by lowering both sides. Only locations and devices inside the
            // current scope count as name matches.
            if(!string.IsNullOrEmpty(searchText))
            {
                List<string> locationIDList = locationList.FindAll(loc => loc.Name.ToLower().Contains(searchText.ToLower())).
                    Select(loc=>loc.ID).Distinct().ToList();

                List<string> deviceIDList = deviceList.FindAll(d => d.Name.ToLower().Contains(searchText.ToLower())).
                    Select(d => d.ID).Distinct().ToList();

                //按测温点、设备名称、间隔名称搜索（满足其中一个条件即可）
                pointList = pointList.FindAll(p=>p.GetPointName().ToLower().Contains(searchText.ToLower())||locationIDList.Contains(p.LocationID)||deviceIDList.Contains(p.DeviceID));
            }

            // Reorders the filtered points by walking ledger locations in list order, then each
            // location's devices in device-list order. For example, with locations L1, L2 and
            // devices D1 in L2 and D2 in L1, points P1 on D1 and P2 on D2 come out as P2, P1. A
            // point whose DeviceID matches no device under any location is left out.
            ledger.LocationList.ForEach(a =>
                {
                    List<DeviceDTO> deviceSubList = ledger.DeviceList.FindAll(b => b.LocationID == a.ID);
                    foreach (DeviceDTO device in deviceSubList)
                    {
                        pointOrderList.AddRange(pointList.FindAll(b => string.Equals(b.DeviceID, device.ID)));
                    }
                });

            return pointOrderList;
        }

        /// <summary>
        /// 搜索测温点
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="selectedTreeNodeTag"></param>
        /// <param name="searchText"></param>
        /// <returns></returns>
        public static List<LedgerTestPointVO> SearchLedgerTestPoint(LedgerDTO ledger, TreeNodeTag selectedTreeNodeTag, string searchText)
        {
            // Each row resolves its bay and device by ID from the full ledger lists, not the
            // scoped ones.
            List<LedgerTestPointVO> ledgerTestPointVOList = new List<LedgerTestPointVO>();

            var inspectPointList = SearchInspectionPoint(ledger, selectedTreeNodeTag, searchText);
            if(inspectPointList != null)
            {
                inspectPointList.ForEach(p =>
                {
                    LocationDTO location = ledger.LocationList.Find(loc => string.Equals(loc.ID, p.LocationID));
                    DeviceDTO device = ledger.DeviceList.Find(d => string.Equals(d.ID, p.DeviceID));

                    LedgerTestPointVO item = new LedgerTestPointVO();
                    item.BayName = location.Name;
                    item.DeviceName = device.Name;
                    item.DeviceNo = device.DeviceNo;

                    item.TestPointID = p.ID;
                    item.Name = p.GetPointName();
                    item.Part = p.Part;
                    item.Phase = p.Phase;
                    // A point counts as having a template when it has a valid local template or a
                    // cloud template.
                    item.IsTemplateValid = p.IsTemplateValid || p.IsCloudTemplate;
                    item.RelationIDList = p.RelationIDList;

                    // Template state comes from the point itself and is kept apart from the
                    // combined validity flag above.
                    item.TemplateState = p.GetTemplateState();

                    ledgerTestPointVOList.Add(item);
                });
            }

            return ledgerTestPointVOList;
        }

        /// <summary>
        /// 将专题DTO转成树形结构VO
        /// </summary>
        /// <param name="ledgerDTO"></param>
        /// <returns></returns>
        public static LedgerTreeVO ToLedgerTreeVO(this LedgerDTO ledgerDTO)
        {
            // Root is keyed by the ledger ID and titled with the localized "ResDefaultLedger"
            // string.
            LedgerTreeVO ledgerTreeVO = new LedgerTreeVO(ledgerDTO.ID, LanguageUtil.GetLanguageStr("ResDefaultLedger"));
            foreach (LocationDTO location in ledgerDTO.LocationList)
            {
                // Every location becomes a level-1 bay node, even one with no devices, and its
                // devices become level-2 children in device-list order.
                LedgerTreeItemVO bayTreeItemVO = new LedgerTreeItemVO("", 1, location.Name, LedgerTreeItemType.Bay, ledgerTreeVO);
                ledgerTreeVO.Items.Add(bayTreeItemVO);

                var deviceDTOList = (from p in ledgerDTO.DeviceList where string.Equals(location.ID, p.LocationID) select p).ToList();
                foreach (DeviceDTO device in deviceDTOList)
                {
                    LedgerTreeItemVO deviceTreeItemVO = new LedgerTreeItemVO("", 2, device.Name, LedgerTreeItemType.Device, ledgerTreeVO);
                    bayTreeItemVO.Items.Add(deviceTreeItemVO);
                }
            }
            return ledgerTreeVO;
        }

        /// <summary>
        /// 将专题DTO转成树形结构VO
        /// </summary>
        /// <param name="ledgerDTO"></param>
        /// <returns></returns>
        public static LedgerTreeVO ToLedgerTreeVO(LedgerDTO ledgerDTO, LedgerTreeSelectType ledgerTreeSelectType)
        {
            // Unlike the extension overload, a bay is added to the root only once one of its
            // devices passes the filter, so bays with no kept devices drop out.
            LedgerTreeVO ledgerTreeVO = new LedgerTreeVO(ledgerDTO.ID, LanguageUtil.GetLanguageStr("ResDefaultLedger"));
            foreach (LocationDTO location in ledgerDTO.LocationList)
            {
                LedgerTreeItemVO bayTreeItemVO = new LedgerTreeItemVO("", 1, location.Name, LedgerTreeItemType.Bay, ledgerTreeVO);

                var deviceDTOList = (from p in ledgerDTO.DeviceList where string.Equals(location.ID, p.LocationID) select p).ToList();
                foreach (DeviceDTO device in deviceDTOList)
                {
                    LedgerTreeItemVO deviceTreeItemVO = new LedgerTreeItemVO("", 2, device.Name, LedgerTreeItemType.Device, ledgerTreeVO);
                    // Points must match both the bay and the device. The query is deferred and
                    // only runs when Any evaluates it.
                    var pointList = from p in ledgerDTO.InspectionPointList where p.LocationID == location.ID && p.DeviceID == device.ID select p;

                    switch (ledgerTreeSelectType)
                    {
                        case LedgerTreeSelectType.All:
                            // The Contains check keeps the bay from being added once per kept
                            // device.
                            if (!ledgerTreeVO.Items.Contains(bayTreeItemVO))
                            {
                                ledgerTreeVO.Items.Add(bayTreeItemVO);
                            }
                            bayTreeItemVO.Items.Add(deviceTreeItemVO);
                            break;
                        case LedgerTreeSelectType.HasTemplate:
                            // Only the local IsTemplateValid flag is checked here, not the
                            // cloud-template flag used by SearchLedgerTestPoint. A device with no
                            // points fails both template filters and appears only under All.
                            if (pointList.Any(p => p.IsTemplateValid))
                            {
                                if (!ledgerTreeVO.Items.Contains(bayTreeItemVO))
                                {
                                    ledgerTreeVO.Items.Add(bayTreeItemVO);
                                }
                                bayTreeItemVO.Items.Add(deviceTreeItemVO);
                            }
                            break;
                        case LedgerTreeSelectType.UnTemplate:
                            // A device whose points mix valid and missing templates passes both
                            // HasTemplate and UnTemplate.
                            if (pointList.Any(p => !p.IsTemplateValid))
                            {
                                if (!ledgerTreeVO.Items.Contains(bayTreeItemVO))
                                {
                                    ledgerTreeVO.Items.Add(bayTreeItemVO);
                                }
                                bayTreeItemVO.Items.Add(deviceTreeItemVO);
                            }
                            break;
                    }
                }
            }

            return ledgerTreeVO;
        }

    }
}
