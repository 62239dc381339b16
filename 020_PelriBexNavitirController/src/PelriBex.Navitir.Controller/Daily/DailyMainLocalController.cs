/*
 * Builds the daily inspection summary for one locally stored ledger and pushes it to the bound
 * view. A constructor gets the ledger's daily view, either passed in or read from the local query
 * service. LoadData then fills a one-node ledger tree and a test-point table. Each row joins an
 * inspection point with its daily counts, location and device, and the summed counts go to the
 * statistics panel. FilterData narrows the table by a search string without changing the cached
 * rows. The cached rows are also what Export writes to an Excel file, and the selected row decides
 * which daily view the target and record child controllers receive.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Service.Report;
using NORVAVAN.PdmIR.Application.Utils;
using PelriBex.Navitir.Controller.Main;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.ViewModel.Daily;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using PelriBex.Navitir.Controller.Types;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.Navitir.Controller.Utils;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Report.DTO;

namespace PelriBex.Navitir.Controller.Daily
{
    public class DailyMainLocalController : DailyMainBaseController
    {
        /// <summary>
        /// Rows from the last LoadTestPointDailyData call; FilterData and ExportData both read this
        /// list, and FilterData never replaces it.
        /// </summary>
        private List<DailyTestPointVO> dailyTestPoints;

        private LedgerDailyViewDTO ledgerDailyView;

        private LedgerDTO ledgerDTO;

        /// <summary>
        /// Rebuilt from the view's date strings on every read. The end is moved one day later, so
        /// an end that parses to midnight of a day becomes midnight of the next day.
        /// </summary>
        private QueryTime queryTime
        {
            get
            {
                return new QueryTime(Convert.ToDateTime(view.BeginTime), Convert.ToDateTime(view.EndTime).AddDays((double)1));
            }
        }
        private QueryLocalLedgerDailyService queryLocalLedgerDialyService = new QueryLocalLedgerDailyService();

        public DailyMainLocalController(LedgerDailyViewDTO ledgerDailyView)
            : base()
        {
            this.ledgerDailyView = ledgerDailyView;
            this.ledgerDTO = ledgerDailyView.Ledger;
            this.IsReadOnly = false;
            this.dailyTestPoints = new List<DailyTestPointVO>();
        }

        /// <summary>
        /// Unlike the other constructor, this one loads the daily view from the local service by
        /// ledger ID before anything is bound.
        /// </summary>
        public DailyMainLocalController(LedgerID ledgerID)
            : base()
        {
            this.ledgerDailyView = this.queryLocalLedgerDialyService.GetLedgerDailyView(ledgerID);
            this.ledgerDTO = this.ledgerDailyView.Ledger;
            // IsReadOnly is later copied onto the record controller made by
            // CreateTaskItemRecordController.
            this.IsReadOnly = false;
            this.dailyTestPoints = new List<DailyTestPointVO>();
        }

        public override void LoadData()
        {
            this.view.DateIsVisible = false;
            this.LoadLedgerTreeData();
            // The level must be set before LoadTestPointDailyData runs: BayVoltageLevel falls
            // through to the branch that lists every inspection point of the ledger.
            this.view.DailyMainSelectData.SelectTreeLevel = EquipmentLedgerItemType.BayVoltageLevel;
            this.LoadTestPointDailyData();
        }

        /// <summary>
        /// The tree holds at most one node, made from the whole ledger; if the helper returns null,
        /// the tree is empty and the statistics are reset to a new StatisticalDataVO.
        /// </summary>
        private void LoadLedgerTreeData()
        {
            List<LedgerTreeVO> ledgerTreeList = new List<LedgerTreeVO>();
            LedgerTreeVO ledgerTreeView = LedgerHelper.ToLedgerTreeVO(this.ledgerDTO);
            if (ledgerTreeView != null)
            {
                ledgerTreeList.Add(ledgerTreeView);
            }
            this.view.LegerTreeList = ledgerTreeList;
            if (ledgerTreeList.Count == 0)
            {
                this.view.StatisticalData = new StatisticalDataVO();
            }
        }

        public override void LoadTestPointDailyData()
        {
            List<InspectionPointDTO> listInspectionPoint = new List<InspectionPointDTO>();
            // Bay and Equipment levels match by name, not ID, so several locations or devices that
            // share the selected name all add their points. Any other level keeps the ledger's
            // full point list.
            if (this.view.DailyMainSelectData.SelectTreeLevel == EquipmentLedgerItemType.Bay)
            {
                List<LocationDTO> locationList = this.ledgerDTO.LocationList.FindAll((LocationDTO a) => a.Name == this.view.DailyMainSelectData.SelectBay);
                listInspectionPoint = this.ledgerDTO.InspectionPointList.FindAll((InspectionPointDTO a) => locationList.Find((LocationDTO b) => b.ID == a.LocationID) != null);
            }
            else if (this.view.DailyMainSelectData.SelectTreeLevel == EquipmentLedgerItemType.Equipment)
            {
                List<DeviceDTO> deviceList = this.ledgerDTO.DeviceList.FindAll((DeviceDTO a) => a.Name == this.view.DailyMainSelectData.SelectEquipment);
                listInspectionPoint = this.ledgerDTO.InspectionPointList.FindAll((InspectionPointDTO a) => deviceList.Find((DeviceDTO b) => b.ID == a.DeviceID) != null);
            }
            else
            {
                listInspectionPoint = this.ledgerDTO.InspectionPointList;
            }
            List<DailyTestPointVO> lstDailyTestPoints = new List<DailyTestPointVO>();
            foreach (InspectionPointDTO point in listInspectionPoint)
            {
                // Each point is joined to its daily counts by PointID, and to its location and
                // device by ID, all with ordinal string comparison.
                PointDailyViewDTO pointDailyView = this.ledgerDailyView.PointDailyViewList.Find((PointDailyViewDTO p) => string.Equals(p.PointID, point.ID));
                LocationDTO location = this.ledgerDTO.LocationList.Find((LocationDTO l) => string.Equals(l.ID, point.LocationID));
                DeviceDTO device = this.ledgerDTO.DeviceList.Find((DeviceDTO dev) => string.Equals(dev.ID, point.DeviceID));
                DailyTestPointVO dailyTestPoint = new DailyTestPointVO() { AttentionCount = pointDailyView.AttentionDefectCount, CriticalDefectCount = pointDailyView.CriticalDefectCount, EmergencyDefectCount = pointDailyView.EmergencyDefectCount, GeneralDefectCount = pointDailyView.GeneralDefectCount, NormalCount = pointDailyView.NormalCount, DailyCount = pointDailyView.TotalCount };
                dailyTestPoint.Site = this.ledgerDTO.Name;
                dailyTestPoint.Bay = location.Name;
                dailyTestPoint.Equipment = device.Name;
                dailyTestPoint.EquipmentNo = device.DeviceNo;
                dailyTestPoint.PointName = point.GetPointName();
                dailyTestPoint.SiteID = this.ledgerDTO.ID;
                dailyTestPoint.Site = this.ledgerDTO.Name;
                dailyTestPoint.PointID = point.ID;
                lstDailyTestPoints.Add(dailyTestPoint);
            }
            // The same list goes to the view and to the cache, so FilterData and Export start from
            // exactly what was shown. Statistics are then recomputed from it.
            this.view.DailyTestPointList = lstDailyTestPoints;
            this.dailyTestPoints = lstDailyTestPoints;
            this.LoadStatistical(lstDailyTestPoints);
        }

        public override void FilterData()
        {
            // Each term is a case-sensitive substring test on Bay, Equipment, EquipmentNo (skipped
            // when empty) and PointName, and a row matches on the first hit. Because the source is
            // always the cached full list, each new search starts from all rows instead of
            // narrowing the previous result.
            List<DailyTestPointVO> findR = this.dailyTestPoints.FindAll((DailyTestPointVO a) =>
                            {
                                if (a.Bay.Contains(this.view.SearchContext))
                                {
                                    return true;
                                }
                                if (a.Equipment.Contains(this.view.SearchContext))
                                {
                                    return true;
                                }
                                if (!string.IsNullOrEmpty(a.EquipmentNo) && a.EquipmentNo.Contains(this.view.SearchContext))
                                {
                                    return true;
                                }
                                if (a.PointName.Contains(this.view.SearchContext))
                                {
                                    return true;
                                }
                                return false;
                            });
            this.view.DailyTestPointList = findR;
            this.LoadStatistical(findR);
        }

        /// <summary>
        /// Sums five counters over the given rows; DailyCount is not totalled. Example: rows with
        /// EmergencyDefectCount 1 and 2 give 3.
        /// </summary>
        private void LoadStatistical(List<DailyTestPointVO> listDailyTestPoint)
        {
            StatisticalDataVO statisticalDataView = new StatisticalDataVO();
            statisticalDataView.EmergencyDefectCount = listDailyTestPoint.Sum((DailyTestPointVO a) => a.EmergencyDefectCount);
            statisticalDataView.CriticalDefectCount = listDailyTestPoint.Sum((DailyTestPointVO a) => a.CriticalDefectCount);
            statisticalDataView.GeneralDefectCount = listDailyTestPoint.Sum((DailyTestPointVO a) => a.GeneralDefectCount);
            statisticalDataView.AttentionCount = listDailyTestPoint.Sum((DailyTestPointVO a) => a.AttentionCount);
            statisticalDataView.NormalCount = listDailyTestPoint.Sum((DailyTestPointVO a) => a.NormalCount);
            this.view.StatisticalData = statisticalDataView;
        }

        public override TargetController CreateTargetController()
        {
            // Both factory methods look up the daily view of the row selected in the view and pass
            // it on with the date range as it reads at that moment.
            PointDailyViewDTO pointDailyView = this.ledgerDailyView.PointDailyViewList.Find((PointDailyViewDTO p) => string.Equals(p.PointID, this.view.SelectDailyTestPoint.PointID));
            return new DailyTargetController(this.ledgerDailyView, pointDailyView, this.queryTime);
        }

        public override InspectionItemRecordBaseController CreateTaskItemRecordController()
        {
            PointDailyViewDTO pointDailyView = this.ledgerDailyView.PointDailyViewList.Find((PointDailyViewDTO p) => string.Equals(p.PointID, this.view.SelectDailyTestPoint.PointID));
            return new LocalDailyInspectRecordController(this.ledgerDTO, pointDailyView, this.queryTime) { IsReadOnly = this.IsReadOnly };
        }

        public virtual void Export()
        {
            DailyMainSelectVO mainTreeSelect = this.view.DailyMainSelectData;
            // The file name starts with a localized base and gets the selected site, bay and
            // equipment joined by "_", as far down as the tree level goes. At Bay level this gives
            // base_Site_Bay.xlsx; other levels add no suffix.
            string baseFileName = LanguageUtil.GetLanguageStr("ResDefectInfo");
            if (mainTreeSelect.SelectTreeLevel == EquipmentLedgerItemType.BayVoltageLevel)
            {
                baseFileName = baseFileName + "_" + mainTreeSelect.SelectSite;
            }
            else if (mainTreeSelect.SelectTreeLevel == EquipmentLedgerItemType.Bay)
            {
                baseFileName = baseFileName + "_" + mainTreeSelect.SelectSite + "_" + mainTreeSelect.SelectBay;
            }
            else if (mainTreeSelect.SelectTreeLevel == EquipmentLedgerItemType.Equipment)
            {
                baseFileName = baseFileName + "_" + mainTreeSelect.SelectSite + "_" + mainTreeSelect.SelectBay + "_" + mainTreeSelect.SelectEquipment;
            }
            baseFileName = baseFileName + ".xlsx";
            string savePath = this.view.ShowSaveFileDialog(baseFileName);
            // An empty or null path from the dialog means nothing is written.
            if (!string.IsNullOrEmpty(savePath))
            {
                this.ExportData(savePath);
            }
        }

        private void ExportData(string savePath)
        {
            // The first row carries the localized column titles, which works because every field
            // of the export DTO is a string.
            List<TestPointDailyDataDTO> dailyTestPointExport = new List<TestPointDailyDataDTO>();
            TestPointDailyDataDTO dailyTestPoint = new TestPointDailyDataDTO()
            {
                Index = LanguageUtil.GetLanguageStr("ResIndex"),
                Bay = LanguageUtil.GetLanguageStr("ResRegion"),
                Equipment = LanguageUtil.GetLanguageStr("ResDevice"),
                PointName = LanguageUtil.GetLanguageStr("ResInspectPoint"),
                EmergencyDefectCount = LanguageUtil.GetLanguageStr("ResCritical"),
                CriticalDefectCount = LanguageUtil.GetLanguageStr("ResSevere"),
                GeneralDefectCount = LanguageUtil.GetLanguageStr("ResGeneralDefect"),
                AttentionCount = LanguageUtil.GetLanguageStr("ResAttention"),
                NormalCount = LanguageUtil.GetLanguageStr("ResNormal")
            };
            dailyTestPointExport.Add(dailyTestPoint);
            // Row numbers start at 1 and follow the order of the cached list. That list holds
            // every row from the last load, even when the view shows a filtered subset.
            int index = 1;
            this.dailyTestPoints.ForEach((DailyTestPointVO a) =>
            {
                dailyTestPoint = new TestPointDailyDataDTO()
                {
                    Index = (index++).ToString(),
                    Bay = a.Bay,
                    Equipment = a.Equipment,
                    PointName = a.PointName,
                    EmergencyDefectCount = a.EmergencyDefectCount.ToString(),
                    CriticalDefectCount = a.CriticalDefectCount.ToString(),
                    GeneralDefectCount = a.GeneralDefectCount.ToString(),
                    AttentionCount = a.AttentionCount.ToString(),
                    NormalCount = a.NormalCount.ToString()
                };
                dailyTestPointExport.Add(dailyTestPoint);
            });
            // Success or the service's failure message is reported to the view; no exception
            // handling is done here.
            AppServiceResult serviceResult = new ExportExcelReportService().Export(dailyTestPointExport, savePath);
            if (serviceResult.IsSuccess)
            {
                this.view.ExportSucceed();
            }
            else
            {
                this.view.ExportFailed(serviceResult.Message);
            }
        }
    }
    
}
