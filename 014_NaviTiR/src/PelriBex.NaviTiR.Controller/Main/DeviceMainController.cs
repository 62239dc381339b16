/*
 * Builds a device's inspection overview. It loads the ledger stored for the view's device serial
 * number into a tree, then turns the daily inspection records of the points under the selected
 * tree node into numbered table rows. It filters those rows by search text and defect-level check
 * boxes, and it starts syncing daily data from the device. ledgerDTO, set by LoadData, is read by
 * most other methods, so LoadData has to run first. deviceStatisticalDataList is rebuilt by
 * LoadInspectData and read elsewhere only by Filter, which can be rerun alone when the search or
 * check boxes change; the import path of SysLedgerDaily keeps its check result and chosen points
 * in fields that the later sync steps read.
 */
using PelriBex.NaviTiR.Overview;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Overview.Model;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Utils;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelriBex.NaviTiR.Controller.Main
{
    public class DeviceMainController
    {
        private global::Navitir.ViewModel.Device.DeviceOverviewMainViewModel view;
        private QueryDeviceLedgerDailyService queryDeviceDailyService;
        private QueryDeviceLedgerService queryDeviceLedgerService;
        private CheckInspectPointCountService checkInspectPointCountService;

        private InspectionPointInfoDTO inspectionPointInfoDTO;
        /// <summary>
        /// Points chosen for import in SysLedgerDaily, which SynLedgerPointDaily turns into the
        /// point IDs to sync; LoadInspectData declares a local of the same name and never touches
        /// this field.
        /// </summary>
        private List<InspectionPointDTO> inspectionPointDTOList = new List<InspectionPointDTO>();
        private LedgerID ledgerID;
        private LedgerDTO ledgerDTO;

        /// <summary>
        /// Rows built by LoadInspectData before any filtering; null until LoadInspectData first
        /// runs, which Filter treats as no rows.
        /// </summary>
        private List<DeviceStatisticalDataModel> deviceStatisticalDataList;

        public DeviceMainController(global::Navitir.ViewModel.Device.DeviceOverviewMainViewModel view)
        {
            queryDeviceLedgerService = new QueryDeviceLedgerService();
            queryDeviceDailyService = new QueryDeviceLedgerDailyService();
            checkInspectPointCountService = new CheckInspectPointCountService();
            this.view = view;
            ledgerID = new LedgerID(Guid.Empty.ToString("N"));
        }

        public void LoadData()
        {
            // The device is identified by the serial number of the device shown in the view, here
            // and in every later service call.
            var queryResult = queryDeviceLedgerService.GetLedger(ledgerID, new DeviceID(this.view.deviceDTO.SerialNumber));
            if (queryResult.IsSuccess)
            {
                ledgerDTO = queryResult.Data;

                if (ledgerDTO != null)
                {
                    List<LedgerTreeVO> treeNodeDataList = new List<LedgerTreeVO>();
                    var node = LedgerHelper.ToLedgerTreeVO(ledgerDTO);
                    // A conversion that yields null still replaces the previous tree, leaving it
                    // empty.
                    if (node != null)
                    { treeNodeDataList.Add(node); }
                    this.view.LegerTreeList = treeNodeDataList;
                }
            }
            else
            {
                // A failed query leaves ledgerDTO and the tree as they were and disables the sync
                // action.
                view.IsEnableSyn = false;
            }

        }

        public void LoadInspectPointData()
        {
            // Filter has to follow LoadInspectData because it builds its totals and table from the
            // rows just rebuilt.
            Execute.OnUIThread(() =>
            {
                this.LoadInspectData();
                this.Filter();
            }, false);
        }

        private void LoadInspectData()
        {
            // A fresh list means points that left the selection or date range drop out of the
            // table.
            deviceStatisticalDataList = new List<DeviceStatisticalDataModel>();
            // Only points under the tree node selected in the view are kept.
            var inspectionPointDTOList = LedgerHelper.SearchInspectionPoint(ledgerDTO, view.SelectedTreeNodeTag);
            // Daily records are fetched for the whole device over the range from BeginDate and
            // EndDate, then matched to points below.
            var result = queryDeviceDailyService.Query(ledgerID, new QueryTime(BeginDate, EndDate), new DeviceID(this.view.deviceDTO.SerialNumber));
            if (result.IsSuccess)
            {
                var daillyData = result.Data;
                if (daillyData != null)
                {
                    var pointDailyViewList = daillyData.PointDailyViewList;
                    if (ledgerDTO.InspectionPointList != null)
                    {
                        foreach (var pointDTO in ledgerDTO.InspectionPointList)
                        {
                            // A point yields rows only if it is in the selection and both its
                            // device and its location are found in the ledger; otherwise it is
                            // skipped without notice.
                            if (inspectionPointDTOList.Exists((a => string.Equals(a.ID, pointDTO.ID))))
                            {
                                var deviceDTO = ledgerDTO.DeviceList.Find(a => string.Equals(a.ID, pointDTO.DeviceID));
                                var locationDTO = ledgerDTO.LocationList.Find(a => string.Equals(a.ID, pointDTO.LocationID));
                                if (null != locationDTO && null != deviceDTO)
                                {
                                    // Each daily record of the point becomes its own row, so a
                                    // point with three records in the range gives three rows
                                    // numbered in the order added, all carrying the same point ID.
                                    pointDailyViewList.FindAll(a => string.Equals(a.PointID, pointDTO.ID)).ForEach(point =>
                                    {
                                        var deviceModel = new DeviceStatisticalDataModel
                                        {
                                            Index = deviceStatisticalDataList.Count + 1,
                                            ID = point.PointID,
                                            LocationName = locationDTO.Name,
                                            DeviceName = deviceDTO.Name,
                                            InspectPointName = pointDTO.GetPointName(),
                                            AttentionCount = point.AttentionDefectCount,
                                            CriticalDefectCount = point.CriticalDefectCount,
                                            EmergencyDefectCount = point.EmergencyDefectCount,
                                            GeneralDefectCount = point.GeneralDefectCount,
                                            NormalCount = point.NormalCount,
                                            InspectCount = point.TotalCount
                                        };
                                        if (pointDTO.Template == null)
                                        {
                                            deviceModel.TemplateStatus = TemplateStatus.NoTemplate;
                                        }
                                        else
                                        {
                                            // If State is an int-based enum its hash code is its
                                            // numeric value, so the cast picks the TemplateStatus
                                            // member with the same number.
                                            deviceModel.TemplateStatus = (TemplateStatus)pointDTO.Template.State.GetHashCode();
                                        }
                                        deviceStatisticalDataList.Add(deviceModel);
                                    });
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filters in two stages, search text first and defect check boxes second, and pushes both
        /// the totals and the resulting table to the view.
        /// </summary>
        public void Filter()
        {
            List<DeviceStatisticalDataModel> dataListTemp = new List<DeviceStatisticalDataModel>();
            if (deviceStatisticalDataList != null)
            {
                // SearchContent is never null, and an empty string is contained in every name, so
                // with no search text all rows pass.
                dataListTemp = deviceStatisticalDataList.FindAll(a => a.LocationName.Contains(SearchContent) || a.DeviceName.Contains(SearchContent) || a.InspectPointName.Contains(SearchContent));
            }
            // Totals are summed over the search result before the check-box stage, so ticking
            // boxes narrows the table but not these counts.
            var mainStaticsticalModel = new MainStatisticalDataModel
            {
                EmergencyDefectCount = dataListTemp.Sum(a => a.EmergencyDefectCount),
                CriticalDefectCount = dataListTemp.Sum(a => a.CriticalDefectCount),
                GeneralDefectCount = dataListTemp.Sum(a => a.GeneralDefectCount),
                AttentionCount = dataListTemp.Sum(a => a.AttentionCount),
                NormalCount = dataListTemp.Sum(a => a.NormalCount),
                InspectDataCount = dataListTemp.Sum(a => a.InspectCount),
            };
            // The point and template counts cover the whole ledger, ignoring both the tree
            // selection and the search.
            if (ledgerDTO != null)
            {
                mainStaticsticalModel.InspectPointCount = ledgerDTO.InspectionPointList.Count;
                mainStaticsticalModel.HaveTemplateCount = ledgerDTO.InspectionPointList.FindAll(a => a.Template != null).Count;
            }
            view.MainStatisticalData = mainStaticsticalModel;

            List<DeviceStatisticalDataModel> dataList = new List<DeviceStatisticalDataModel>();
            // Each ticked box adds the rows with a positive count in its field: IsCheckedCritical
            // uses EmergencyDefectCount and IsCheckedSevere uses CriticalDefectCount. A row
            // matching several boxes appears once, at the place of the first box that matched;
            // with no box ticked every searched row is shown.
            if (view.IsCheckedCritical || view.IsCheckedGeneral || view.IsCheckedSevere || view.IsCheckedAttention || view.IsCheckedNormal)
            {
                if (view.IsCheckedCritical)
                {
                    AddStatisticalModel(dataListTemp.FindAll(a => a.EmergencyDefectCount > 0), dataList);
                }
                if (view.IsCheckedGeneral)
                {
                    AddStatisticalModel(dataListTemp.FindAll(a => a.GeneralDefectCount > 0), dataList);
                }
                if (view.IsCheckedSevere)
                {
                    AddStatisticalModel(dataListTemp.FindAll(a => a.CriticalDefectCount > 0), dataList);
                }
                if (view.IsCheckedAttention)
                {
                    AddStatisticalModel(dataListTemp.FindAll(a => a.AttentionCount > 0), dataList);
                }
                if (view.IsCheckedNormal)
                {
                    AddStatisticalModel(dataListTemp.FindAll(a => a.NormalCount > 0), dataList);
                }
            }
            else
            {
                dataList = dataListTemp;
            }

            //重新排序
            int index = 1;
            // Renumbers from 1 in display order, so rows kept at positions 4 and 7 become 1 and 2;
            // they are the same objects as in deviceStatisticalDataList, so the stored Index
            // changes there too.
            for (int i = 0; i < dataList.Count; i++)
            {
                dataList[i].Index = index;
                index += 1;
            }
            view.DeviceStatisticalDataList = dataList;
        }

        /// <summary>
        /// Appends each row whose ID is not yet in the target list; since ID is the point ID,
        /// several daily rows of one point collapse to the first one added when check boxes are
        /// used.
        /// </summary>
        private void AddStatisticalModel(List<DeviceStatisticalDataModel> defectList, List<DeviceStatisticalDataModel> dataListTemp)
        {
            foreach (var item in defectList)
            {
                if (!dataListTemp.Exists(a => a.ID == item.ID))
                {
                    dataListTemp.Add(item);
                }
            }
        }

        /// <summary>
        /// Does nothing until a ledger is loaded. When the point-count check passes the whole
        /// ledger is synced; otherwise the user is told how many points are left and how many would
        /// be imported, and may pick which new points to take.
        /// </summary>
        public void SysLedgerDaily()
        {
            if (ledgerDTO == null) { return; }

            var checkResult = checkInspectPointCountService.Check(new LedgerID(this.ledgerDTO.ID), new DeviceID(this.view.deviceDTO.SerialNumber));
            if (checkResult.IsSuccess)
            {
                this.SynLedgerDaily();
            }
            else
            {
                inspectionPointInfoDTO = checkResult.Data;

                if (inspectionPointInfoDTO != null)
                {
                    // Free slots are the limit minus the local ledger's point count, and the
                    // import count is the device's points minus those already local: with a limit
                    // of 500 and 480 local points, and 60 device points of which 15 are local, the
                    // message shows 20 and 45.
                    int shengyuCount = CheckInspectPointCountService.MAXINSPECTPOINTCOUNT - inspectionPointInfoDTO.LocalLedger.InspectionPointList.Count;

                    int daoruCount = inspectionPointInfoDTO.DeviceLedger.InspectionPointList.Count - inspectionPointInfoDTO.LocalExistInspectionPointList.Count;
                    // The two numbers replace the {0} and {1} placeholders of the localized text.
                    string message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResImportWaring").Replace("{0}", shengyuCount.ToString()).Replace("{1}", daoruCount.ToString());

                    if (this.view.AskMessage(message))
                    {
                        var newmodel = new SelectLedgerDeviceViewModel(inspectionPointInfoDTO);
                        // A negative answer in either dialog ends the sync with nothing started.
                        var r = this.view.ShowSelectLedgerDeviceForm(newmodel);
                        if (r)
                        {
                            // The chosen list is kept in the field because SynLedgerPointDaily
                            // reads it from there.
                            inspectionPointDTOList = this.GetInspectionPointDTOList(newmodel.GetSelectInspectPointIDList());
                            this.SynLedgerPointDaily();
                        }
                    }
                }
            }
        }

        private void SynLedgerDaily()
        {
            List<SynDeviceDailyVO> synList = new List<SynDeviceDailyVO>();
            // The sync form gets a single entry for this ledger, labelled with the localized store
            // name and tagged with the device's serial number and model.
            SynDeviceDailyVO ledger = new SynDeviceDailyVO
            {
                ID = ledgerDTO.ID,
                Name = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceStore"),
                DeviceSerialNumber = this.view.deviceDTO.SerialNumber,
                DeviceModel = this.view.deviceDTO.Model,
            };
            synList.Add(ledger);
            view.OpenSynDailyForm(new Navitir.Controller.Device.SynDailyToLocalController(synList, PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResSyncFromDevice")));
        }

        private void SynLedgerPointDaily()
        {
            List<PointID> pointIDs = new List<PointID>();
            // Every stored point becomes a PointID, including the already-local points that
            // GetInspectionPointDTOList always adds.
            inspectionPointDTOList.ForEach(a => pointIDs.Add(new PointID(a.ID)));

            var ledger = new SynDeviceDailyVO()
            {
                ID = ledgerDTO.ID,
                Name = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceStore"),
                DeviceSerialNumber = this.view.deviceDTO.SerialNumber,
                DeviceModel = this.view.deviceDTO.Model,
            };

            view.OpenSynDailyForm(new SynDevicePointDailyToLocalController(ledger, pointIDs));
        }

        /// <summary>
        /// Reads inspectionPointInfoDTO, so it only works after SysLedgerDaily stored a failed
        /// check result. New points are kept only if their ID is in the given list, then every
        /// point already local is added whatever the selection.
        /// </summary>
        private List<InspectionPointDTO> GetInspectionPointDTOList(List<string> inspectionPointIDList)
        {
            List<InspectionPointDTO> inspectionPointDTOList = new List<InspectionPointDTO>();
            this.inspectionPointInfoDTO.NewInspectionPointList.ForEach(a =>
            {
                if (inspectionPointIDList.Exists(b => string.Equals(b, a.ID)))
                {
                    inspectionPointDTOList.Add(a);
                }
            });
            this.inspectionPointInfoDTO.LocalExistInspectionPointList.ForEach(a =>
            {
                inspectionPointDTOList.Add(a);
            });
            return inspectionPointDTOList;
        }

        public DeviceInspectTargetController CreateInspectTargetController(DeviceStatisticalDataModel model)
        {
            // The row's ID is a point ID, so this finds the ledger point shown in the row; with no
            // match a null point is passed on.
            var inspectionPointDTO = ledgerDTO.InspectionPointList.Find(a => string.Equals(a.ID, model.ID));
            return new DeviceInspectTargetController(ledgerDTO, inspectionPointDTO, this.view.deviceDTO);
        }

        private string SearchContent
        {
            get
            {
                // Null and empty search text both become an empty string, which the Contains
                // checks in Filter treat as matching every name.
                if (string.IsNullOrEmpty(this.view.SearchContent))
                {
                    return string.Empty;
                }
                return view.SearchContent;
            }
        }

        public DateTime BeginDate
        {
            get
            {
                // The All date type spans every representable date.
                if (this.view.DateType == DateType.All)
                {
                    return DateTime.MinValue;
                }
                // The view's date text is parsed with DateTime.Parse, which throws a
                // FormatException on text it cannot read.
                return DateTime.Parse(this.view.BeginDate);
            }
        }

        public DateTime EndDate
        {
            get
            {
                if (this.view.DateType == DateType.All)
                {
                    return DateTime.MaxValue;
                }
                // One day is added so the chosen end day is covered to its end: an end of day D
                // becomes midnight at the start of day D+1.
                return DateTime.Parse(this.view.EndDate).AddDays(1);
            }
        }
    }
}
