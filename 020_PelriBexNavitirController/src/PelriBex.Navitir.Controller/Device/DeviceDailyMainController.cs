/*
 * Shows one ledger's daily inspection data read from a device as a single-node tree, a list of
 * test points and summed defect statistics. The constructor receives a LedgerDailyViewDTO that
 * holds the ledger and the per-point daily counts. LoadTestPointDailyData narrows the points by
 * the tree selection, builds DailyTestPointVO rows and caches them in dailyTestPoints. FilterData
 * then searches that cache, so it only finds rows after a load. The selected row's PointID links
 * back to PointDailyViewList when the target and record controllers are created, and both receive
 * the device serial number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir.Controller.VO.Daily;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.Utils;
using PelriBex.Navitir.Controller.Types;
using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.Main;
using NORVAVAN.PdmIR.Application.Ledger;

namespace PelriBex.Navitir.Controller.Device
{
    public class DeviceDailyMainController : DailyMainBaseController
    {
        string serialNumber;
        LedgerDailyViewDTO ledgerDailyViewDTO;
        /// <summary>
        /// Starts empty, so FilterData before any load shows no rows and all-zero totals.
        /// </summary>
        List<DailyTestPointVO> dailyTestPoints;

        public DeviceDailyMainController(LedgerDailyViewDTO ledgerDailyViewDTO, string serialNumber)
        {
            this.ledgerDailyViewDTO = ledgerDailyViewDTO;
            this.serialNumber = serialNumber;
            dailyTestPoints = new List<DailyTestPointVO>();
        }

        public override TargetController CreateTargetController()
        {
            // Matches the selected row's PointID ordinally; List.Find returns null when no entry
            // matches.
            PointDailyViewDTO pointDailyViewDTO = ledgerDailyViewDTO.PointDailyViewList.Find(p => string.Equals(p.PointID, view.SelectDailyTestPoint.PointID));
            return new DeviceDailyTargetController(ledgerDailyViewDTO.Ledger, pointDailyViewDTO, serialNumber);
        }

        public override InspectionItemRecordBaseController CreateTaskItemRecordController()
        {
            PointDailyViewDTO pointDailyViewDTO = ledgerDailyViewDTO.PointDailyViewList.Find(p => string.Equals(p.PointID, view.SelectDailyTestPoint.PointID));
            return new DeviceDailyRecordController(ledgerDailyViewDTO.Ledger, pointDailyViewDTO, serialNumber);
        }

        public override void FilterData()
        {
            List<DailyTestPointVO> listTestPoints = dailyTestPoints.FindAll(a =>
            {
                // A row is kept if any of the four fields contains the search text; searching "A1"
                // keeps a row whose Bay is "A1-North" even when its point name differs.
                // EquipmentNo is the only field checked for null or empty first.
                if (a.Bay.Contains(view.SearchContext))
                {
                    return true;
                }
                if (a.Equipment.Contains(view.SearchContext))
                {
                    return true;
                }
                if (!string.IsNullOrEmpty(a.EquipmentNo) && a.EquipmentNo.Contains(view.SearchContext))
                {
                    return true;
                }
                if (a.PointName.Contains(view.SearchContext))
                {
                    return true;
                }
                return false;
            });
            // Totals are recomputed from the filtered rows, so the statistics follow the search.
            view.DailyTestPointList = listTestPoints;
            LoadStatistical(listTestPoints);
        }

        public override void LoadData()
        {
            // The view is read-only with the date hidden, and its tree holds just this one ledger
            // node.
            view.IsReadOnly = true;
            view.DateIsVisible = false;
            LedgerTreeVO nodeSite = LedgerHelper.ToLedgerTreeVO(ledgerDailyViewDTO.Ledger);
            List<LedgerTreeVO> listNode = new List<LedgerTreeVO>();
            listNode.Add(nodeSite);
            view.LegerTreeList = listNode;
        }

        public override void LoadTestPointDailyData()
        {
            List<InspectionPointDTO> pointDTOList = ledgerDailyViewDTO.Ledger.InspectionPointList;
            // At Bay level the points narrow to the location whose Name equals the selected bay,
            // then by LocationID; Equipment level does the same through device name and DeviceID;
            // any other level keeps all points.
            if (view.DailyMainSelectData.SelectTreeLevel == EquipmentLedgerItemType.Bay)
            {
                LocationDTO location = ledgerDailyViewDTO.Ledger.LocationList.Find(loc => string.Equals(loc.Name, view.DailyMainSelectData.SelectBay));
                pointDTOList = pointDTOList.FindAll(a => string.Equals(a.LocationID, location.ID));
            }
            else if (view.DailyMainSelectData.SelectTreeLevel == EquipmentLedgerItemType.Equipment)
            {
                DeviceDTO device = ledgerDailyViewDTO.Ledger.DeviceList.Find(dev => string.Equals(dev.Name, view.DailyMainSelectData.SelectEquipment));
                pointDTOList = pointDTOList.FindAll(a => string.Equals(a.DeviceID, device.ID));
            }
            List<DailyTestPointVO> listDailyTestPoint = new List<DailyTestPointVO>();
            foreach (InspectionPointDTO item in pointDTOList)
            {
                // Counts come from the point's daily entry matched on PointID, and names come from
                // the location and device the point refers to.
                PointDailyViewDTO pointData = ledgerDailyViewDTO.PointDailyViewList.Find(a => string.Equals(a.PointID, item.ID));
                LocationDTO location = ledgerDailyViewDTO.Ledger.LocationList.Find(loc => string.Equals(loc.ID, item.LocationID));
                DeviceDTO device = ledgerDailyViewDTO.Ledger.DeviceList.Find(dev => string.Equals(dev.ID, item.DeviceID));
                DailyTestPointVO dailyTestPointVO = new DailyTestPointVO();
                dailyTestPointVO.EmergencyDefectCount = pointData.EmergencyDefectCount;
                dailyTestPointVO.CriticalDefectCount = pointData.CriticalDefectCount;
                dailyTestPointVO.GeneralDefectCount = pointData.GeneralDefectCount;
                dailyTestPointVO.AttentionCount = pointData.AttentionDefectCount;
                dailyTestPointVO.NormalCount = pointData.NormalCount;
                dailyTestPointVO.Bay = location.Name;
                dailyTestPointVO.Equipment = device.Name;
                dailyTestPointVO.EquipmentNo = device.DeviceNo;
                dailyTestPointVO.PointName = item.GetPointName();
                dailyTestPointVO.SiteID = ledgerDailyViewDTO.Ledger.ID;
                dailyTestPointVO.Site = ledgerDailyViewDTO.Ledger.Name;
                dailyTestPointVO.PointID = item.ID;
                listDailyTestPoint.Add(dailyTestPointVO);
            }
            view.DailyTestPointList = listDailyTestPoint;
            // The cache holds the unfiltered rows for the current tree selection; FilterData
            // searches only these.
            dailyTestPoints = listDailyTestPoint;
            LoadStatistical(listDailyTestPoint);
        }

        void LoadStatistical(List<DailyTestPointVO> listDailyTestPoint)
        {
            StatisticalDataVO data = new StatisticalDataVO();
            // Sum over an empty list gives 0; two rows with EmergencyDefectCount 1 and 2 give 3.
            data.EmergencyDefectCount = listDailyTestPoint.Sum(a => a.EmergencyDefectCount);
            data.CriticalDefectCount = listDailyTestPoint.Sum(a => a.CriticalDefectCount);
            data.GeneralDefectCount = listDailyTestPoint.Sum(a => a.GeneralDefectCount);
            data.AttentionCount = listDailyTestPoint.Sum(a => a.AttentionCount);
            data.NormalCount = listDailyTestPoint.Sum(a => a.NormalCount);
            view.StatisticalData = data;
        }
    }
}
