/*
 * Drives the daily main screen for one cloud ledger in read-only mode. LoadData builds a
 * single-root ledger tree and selects the bay-voltage level. LoadTestPointDailyData then lists
 * that ledger's test points, narrowed by the selected bay or equipment, with defect counts from
 * the daily view. FilterData searches that cached list, and each load or filter recomputes the
 * summary totals. The child-controller factories look up the daily data of the point the view has
 * selected.
 */
using PelriBex.Navitir.Controller.Main;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Controller.VO.Main;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System.Collections.Generic;
using System.Linq;

namespace PelriBex.Navitir.Controller.Daily
{
    public class DailyMainCloudController : DailyMainBaseController
    {
        LedgerDailyViewDTO ledgerDailyViewDTO;
        /// <summary>
        /// Last list built by LoadTestPointDailyData; FilterData always searches this full list,
        /// not a previously filtered result.
        /// </summary>
        List<DailyTestPointVO> dailyTestPoints;

        public DailyMainCloudController(LedgerDailyViewDTO ledgerDailyViewDTO)
        {
            this.ledgerDailyViewDTO = ledgerDailyViewDTO;
            dailyTestPoints = new List<DailyTestPointVO>();
        }

        public override TargetController CreateTargetController()
        {
            // Daily data is matched to the selected point by PointID.
            PointDailyViewDTO pointDailyView = ledgerDailyViewDTO.PointDailyViewList.Find(p => string.Equals(p.PointID, view.SelectDailyTestPoint.PointID));
            return new DailyTargetCloudController(ledgerDailyViewDTO.Ledger, pointDailyView);
        }

        public override InspectionItemRecordBaseController CreateTaskItemRecordController()
        {
            PointDailyViewDTO pointDailyView = ledgerDailyViewDTO.PointDailyViewList.Find(p => string.Equals(p.PointID, view.SelectDailyTestPoint.PointID));
            return new CloudDailyInspectRecordController(ledgerDailyViewDTO.Ledger, pointDailyView);
        }

        /// <summary>
        /// Plain case-sensitive substring search over bay, equipment, equipment number and point
        /// name. A point is kept if any of these fields matches.
        /// </summary>
        public override void FilterData()
        {
            List<DailyTestPointVO> filterListP = dailyTestPoints.FindAll(a =>
             {
                 if (a.Bay.Contains(view.SearchContext)) return true;
                 if (a.Equipment.Contains(view.SearchContext)) return true;
                 // The equipment number may be missing, so it is tested only when non-empty; the
                 // other fields are searched directly.
                 if (!string.IsNullOrEmpty(a.EquipmentNo) && a.EquipmentNo.Contains(view.SearchContext)) return true;
                 if (a.PointName.Contains(view.SearchContext)) return true;
                 return false;
             });
            view.DailyTestPointList = filterListP;
            // Totals follow the filtered list, so the summary shows only the points that matched.
            LoadStatistical(filterListP);
        }

        public override void LoadData()
        {
            view.DateIsVisible = false;
            view.IsReadOnly = true;
            // 加载树形
            LedgerTreeVO ledgerTree = Utils.LedgerHelper.ToLedgerTreeVO(ledgerDailyViewDTO.Ledger);
            List<LedgerTreeVO> ledgertreeList = new List<LedgerTreeVO>
            {
                ledgerTree
            };
            view.LegerTreeList = ledgertreeList;
            // 加载测试对象
            view.DailyMainSelectData.SelectTreeLevel = Types.EquipmentLedgerItemType.BayVoltageLevel;
            LoadTestPointDailyData();
        }

        /// <summary>
        /// Builds one row per inspection point in scope. Each row takes its defect counts from the
        /// point's daily view and its bay and equipment names from the ledger.
        /// </summary>
        public override void LoadTestPointDailyData()
        {
            // 获取工单相关测试点
            List<InspectionPointDTO> selectInspectionPointList = ledgerDailyViewDTO.Ledger.InspectionPointList;
            if (view.DailyMainSelectData.SelectTreeLevel == Types.EquipmentLedgerItemType.Bay)
            {
                // The bay is found by name, not ID, so the first location whose name equals the
                // selected bay is used.
                LocationDTO location = ledgerDailyViewDTO.Ledger.LocationList.Find(loc => string.Equals(loc.Name, view.DailyMainSelectData.SelectBay));
                selectInspectionPointList = selectInspectionPointList.FindAll(a => string.Equals(a.LocationID, location.ID));
            }
            else if (view.DailyMainSelectData.SelectTreeLevel == Types.EquipmentLedgerItemType.Equipment)
            {
                // Equipment is likewise matched by name against the device list, and the first
                // match is used.
                DeviceDTO device = ledgerDailyViewDTO.Ledger.DeviceList.Find(dev => string.Equals(dev.Name, view.DailyMainSelectData.SelectEquipment));
                selectInspectionPointList = selectInspectionPointList.FindAll(a => string.Equals(a.DeviceID, device.ID));
            }

            // 获取点检数据
            List<DailyTestPointVO> list = new List<DailyTestPointVO>();
            foreach (InspectionPointDTO item in selectInspectionPointList)
            {
                // 日报数据
                PointDailyViewDTO pointDailyViewDTO = ledgerDailyViewDTO.PointDailyViewList.Find(a => string.Equals(a.PointID, item.ID));
                LocationDTO location = ledgerDailyViewDTO.Ledger.LocationList.Find(loc => string.Equals(loc.ID, item.LocationID));
                DeviceDTO device = ledgerDailyViewDTO.Ledger.DeviceList.Find(dev => string.Equals(dev.ID, item.DeviceID));
                DailyTestPointVO dailyTestPoint = new DailyTestPointVO();
                dailyTestPoint.EmergencyDefectCount = pointDailyViewDTO.EmergencyDefectCount;
                dailyTestPoint.CriticalDefectCount = pointDailyViewDTO.CriticalDefectCount;
                dailyTestPoint.GeneralDefectCount = pointDailyViewDTO.GeneralDefectCount;
                dailyTestPoint.AttentionCount = pointDailyViewDTO.AttentionDefectCount;
                dailyTestPoint.NormalCount = pointDailyViewDTO.NormalCount;
                dailyTestPoint.Bay = location.Name;
                dailyTestPoint.Equipment = device.Name;
                dailyTestPoint.EquipmentNo = device.DeviceNo;
                dailyTestPoint.PointName = item.GetPointName();
                dailyTestPoint.SiteID = ledgerDailyViewDTO.Ledger.ID;
                dailyTestPoint.Site = ledgerDailyViewDTO.Ledger.Name;
                dailyTestPoint.PointID = item.ID;

                list.Add(dailyTestPoint);
            }
            view.DailyTestPointList = list;
            // Cached so that FilterData works on this full list.
            dailyTestPoints = list;
            LoadStatistical(list);
        }

        /// <summary>
        /// Sums each defect category across the given rows; an empty list gives zeros. For example,
        /// rows with emergency counts 1 and 2 give an emergency total of 3.
        /// </summary>
        private void LoadStatistical(List<DailyTestPointVO> listDailyTestPoint)
        {
            // 统计数据
            StatisticalDataVO statistical = new StatisticalDataVO();
            statistical.EmergencyDefectCount = listDailyTestPoint.Sum(a => a.EmergencyDefectCount);
            statistical.CriticalDefectCount = listDailyTestPoint.Sum(a => a.CriticalDefectCount);
            statistical.GeneralDefectCount = listDailyTestPoint.Sum(a => a.GeneralDefectCount);
            statistical.AttentionCount = listDailyTestPoint.Sum(a => a.AttentionCount);
            statistical.NormalCount = listDailyTestPoint.Sum(a => a.NormalCount);
            view.StatisticalData = statistical;
        }

    }
}
