/*
 * Feeds the overview screen with the local ledger's tree and per-inspection-point statistics. The
 * constructor subscribes to ledger, task and daily events on the shared event bus. Ledger events
 * reload the ledger through LoadData, and task or daily events recompute statistics through
 * LoadInspectPointData, each on a newly started Task. LoadData must store a ledger before any
 * statistics appear, because the statistics path returns early while ledgerDTO is null.
 * LoadInspectData joins the points under the selected tree node with service statistics for the
 * chosen dates, and Filter narrows these by search text and severity boxes before pushing totals
 * and numbered rows to the view.
 */
namespace PelriBex.NaviTiR.Controller.Main
{
    using PelriBex.EventBus;
    using PelriBex.Navitir.Controller.Event;
    using PelriBex.Navitir.Controller.Utils;
    using PelriBex.Navitir.Controller.VO.Main;
    using PelriBex.Navitir.Types;
    using PelriBex.NaviTiR.Overview;
    using PelriBex.NaviTiR.ViewModel.Overview;
    using PelriBex.NaviTiR.ViewModel.Overview.Model;
    using NORVAVAN.PdmIR.Application;
    using NORVAVAN.PdmIR.Application.Ledger;
    using NORVAVAN.PdmIR.Application.Ledger.DTO;
    using NORVAVAN.PdmIR.Application.Statistics.DTO;
    using NORVAVAN.PdmIR.Application.Statistics.Service;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    public class MainController
    {
        #region Private Members

        private QueryLocalLedgerService queryLocalLedgerService;

        private QueryStatisticsService queryStatisticsService;

        /// <summary>
        /// The ledger from the last successful LoadData. LoadInspectData, Filter and
        /// CreateInspectTargetController read it, and Filter and CreateInspectTargetController
        /// dereference it without a null check.
        /// </summary>
        private LedgerDTO ledgerDTO;

        private OverviewMainViewModel view;

        /// <summary>
        /// The unfiltered rows built by the last LoadInspectData. Filter only reads this list, and
        /// it stays null until the first build.
        /// </summary>
        private List<DeviceStatisticalDataModel> deviceStatisticalDataList;

        #endregion
        /// <param name="view"></param>
        public MainController(OverviewMainViewModel view)
        {
            this.queryLocalLedgerService = new QueryLocalLedgerService();

            this.queryStatisticsService = new QueryStatisticsService();

            this.view = view;

            // Each handler below starts work only for the event types it tests and ignores all
            // others.
            EventBusExtension.Subscribe<LedgerEvent>(
                EventBus.Current, this.LedgerEventHandler);

            EventBusExtension.Subscribe<TaskEvent>(
                EventBus.Current, this.TaskEventHandler);

            EventBusExtension.Subscribe<DailyEvent>(
                EventBus.Current, this.DailyEventHandler
                );
        }

        #region Normal Methods

        /// <param name="taskEvent"></param>
        private void TaskEventHandler(TaskEvent taskEvent)
        {
            if (taskEvent.EventType == TaskEventType.Import
                || taskEvent.EventType == TaskEventType.Delete)
            {
                // The reload starts on a pool thread, and LoadInspectPointData then marshals its
                // work onto the UI thread.
                Task task = new Task(LoadInspectPointData);
                task.Start();
            }
        }

        /// <param name="dailyEvent"></param>
        private void DailyEventHandler(DailyEvent dailyEvent)
        {

            if (dailyEvent.EventType == DailyEventType.Delete
                || dailyEvent.EventType == DailyEventType.Update)
            {
                Task task = new Task(LoadInspectPointData);
                task.Start();
            }
        }

        /// <param name="ledgerEvent"></param>
        private void LedgerEventHandler(LedgerEvent ledgerEvent)
        {
            if (ledgerEvent.EventType == LedgerEventType.Load
                || ledgerEvent.EventType == LedgerEventType.Update
                || ledgerEvent.EventType == LedgerEventType.Delete
                || ledgerEvent.EventType == LedgerEventType.Import)
            {
                // Only the ledger tree is refreshed here; the statistics are recomputed only by
                // the task and daily handlers.
                Task task = new Task(LoadData);

                task.Start();
            }
        }

        public void LoadData()
        {
            // The ID is built the same way on every call, so this always queries one fixed ledger.
            var ledgerID = new LedgerID(Guid.Empty.ToString("N"));

            AppServiceResult<LedgerDTO> result = queryLocalLedgerService.GetLedger(ledgerID);

            // On failure the previous ledger and tree are kept. On success with null data,
            // ledgerDTO becomes null but the view's tree is left unchanged.
            if (result.IsSuccess)
            {
                this.ledgerDTO = result.Data;

                if (this.ledgerDTO != null)
                {
                    List<LedgerTreeVO> ledgerTreeVOList = new List<LedgerTreeVO>();

                    LedgerTreeVO ledgerVO = LedgerHelper.ToLedgerTreeVO(ledgerDTO);

                    // The tree holds at most one root. If the conversion gives null, an empty list
                    // is assigned, which clears the tree.
                    if (ledgerVO != null)
                    {
                        ledgerTreeVOList.Add(ledgerVO);
                    }

                    this.view.LegerTreeList = ledgerTreeVOList;
                }
            }
        }

        public void LoadInspectPointData()
        {
            Execute.OnUIThread(() =>
            {
                // There is nothing to compute until LoadData has stored a ledger.
                if (this.ledgerDTO == null)
                {
                    return;
                }

                // LoadInspectData must run first, because Filter reads the list it rebuilds.
                this.LoadInspectData();

                this.Filter();
            },false);
        }

        private void LoadInspectData()
        {
            // A new list is created on each run, so Filter never sees rows left over from a
            // previous selection or date range.
            this.deviceStatisticalDataList = new List<DeviceStatisticalDataModel>();

            // The points under the selected tree node are used only as a membership test by ID in
            // the loop below.
            List<InspectionPointDTO> result = LedgerHelper.SearchInspectionPoint(this.ledgerDTO, view.SelectedTreeNodeTag);

            NORVAVAN.PdmIR.Application.AppServiceResult<NORVAVAN.PdmIR.Application.Statistics.DTO.LedgerInspectionStatisticsDTO> apiResult =
                this.queryStatisticsService.GetLedgerInspectionStatistics(new LedgerID( this.ledgerDTO.ID), new QueryTime(this.BeginDate, this.EndDate));

            // If the statistics call fails, the list stays empty, so Filter shows no rows and zero
            // defect totals, though the point counts still reflect the ledger.
            if (apiResult.IsSuccess)
            {
                var pointInspectionStatisticsList = apiResult.Data.PointInspectionStaticsList;

                // Rows follow the ledger's inspection point order, not the order of the
                // statistics.
                foreach (var pointDTO in this.ledgerDTO.InspectionPointList)
                {
                    if (result.Exists(a => string.Equals(a.ID, pointDTO.ID)))
                    {
                        DeviceDTO deviceDTO = this.ledgerDTO.DeviceList.Find(
                            a => string.Equals(a.ID, pointDTO.DeviceID)
                        );

                        LocationDTO locationDTO = this.ledgerDTO.LocationList.Find(
                            a => string.Equals(a.ID, pointDTO.LocationID));

                        // A point whose device or location ID matches nothing in the ledger gives
                        // no rows at all.
                        if (locationDTO != null && deviceDTO != null)
                        {
                            // One row is made per statistics entry with this point ID, so two
                            // entries for the same point give two rows sharing one ID.
                            pointInspectionStatisticsList.FindAll(a => string.Equals(a.PointID, pointDTO.ID)).ForEach(point =>
                            {
                                // Index is provisional, the list count plus one before the add (1,
                                // 2, 3...). Filter renumbers the rows after filtering.
                                DeviceStatisticalDataModel vo = new DeviceStatisticalDataModel()
                                {
                                    Index = this.deviceStatisticalDataList.Count + 1,
                                    ID = point.PointID,
                                    LocationName = locationDTO.Name,
                                    DeviceName = deviceDTO.Name,
                                    InspectPointName = pointDTO.GetPointName(),
                                    AttentionCount = point.AttentionCount,
                                    CriticalDefectCount = point.CriticalDefectCount,
                                    EmergencyDefectCount = point.EmergencyDefectCount,
                                    GeneralDefectCount = point.GeneralDefectCount,
                                    NormalCount = point.NormalCount,
                                    InspectCount = point.InspectCount
                                };

                                if (pointDTO.Template == null)
                                {
                                    vo.TemplateStatus = TemplateStatus.NoTemplate;
                                }
                                else
                                {
                                    // This relies on GetHashCode returning the state's numeric
                                    // value, as it does for int and int-backed enums, so that
                                    // value must match a TemplateStatus member.
                                    vo.TemplateStatus = (TemplateStatus)pointDTO.Template.State.GetHashCode();
                                }

                                this.deviceStatisticalDataList.Add(vo);
                            });
                        }
                    }
                }
            }
        }

        public void Filter()
        {
            List<DeviceStatisticalDataModel> dataListTemp = new List<DeviceStatisticalDataModel>();

            // Before the first LoadInspectData, dataListTemp stays empty, and every defect total
            // comes out as zero.
            if (this.deviceStatisticalDataList != null)
            {
                // This is a case-sensitive substring match on three names. An empty search text
                // matches every row, since Contains("") is true.
                dataListTemp = this.deviceStatisticalDataList.FindAll(
                   a => a.LocationName.Contains(this.SearchContent)

                   || a.DeviceName.Contains(this.SearchContent)

                   || a.InspectPointName.Contains(this.SearchContent)
               );
            }

            // The defect and inspection sums cover only the text-filtered rows, but both point
            // counts cover the whole ledger, whatever tree node or search is active.
            MainStatisticalDataModel mainStatisticalDataVO = new MainStatisticalDataModel()
            {

                EmergencyDefectCount = dataListTemp.Sum(a => a.EmergencyDefectCount),

                CriticalDefectCount = dataListTemp.Sum(a => a.CriticalDefectCount),

                GeneralDefectCount = dataListTemp.Sum(a => a.GeneralDefectCount),

                AttentionCount = dataListTemp.Sum(a => a.AttentionCount),

                NormalCount = dataListTemp.Sum(a => a.NormalCount),

                InspectDataCount = dataListTemp.Sum(a => a.InspectCount),

                InspectPointCount = this.ledgerDTO.InspectionPointList.Count,

                HaveTemplateCount = this.ledgerDTO.InspectionPointList.FindAll(a => a.Template != null).Count
            };

            view.MainStatisticalData = mainStatisticalDataVO;

            List<DeviceStatisticalDataModel> dataList = new List<DeviceStatisticalDataModel>();

            // With no box checked, no severity filter is applied. Otherwise the result is the
            // union of rows with a positive count in any checked category: IsCheckedCritical tests
            // EmergencyDefectCount and IsCheckedSevere tests CriticalDefectCount. For example,
            // with Critical and Normal checked, row A (emergency 1) and row B (emergency 0, normal
            // 2) give [A, B], and a row matching both appears once.
            if (view.IsCheckedCritical || view.IsCheckedGeneral || view.IsCheckedSevere || view.IsCheckedAttention || view.IsCheckedNormal)
            {
                if (view.IsCheckedCritical)
                {
                    this.AddStatisticalModel(dataListTemp.FindAll(a => a.EmergencyDefectCount > 0), dataList);
                }

                if (view.IsCheckedGeneral)
                {
                    this.AddStatisticalModel(dataListTemp.FindAll(a => a.GeneralDefectCount > 0), dataList);
                }

                if (view.IsCheckedSevere)
                {
                    this.AddStatisticalModel(dataListTemp.FindAll(a => a.CriticalDefectCount > 0), dataList);
                }

                if (view.IsCheckedAttention)
                {
                    this.AddStatisticalModel(dataListTemp.FindAll(a => a.AttentionCount > 0), dataList);
                }

                if (view.IsCheckedNormal)
                {
                    this.AddStatisticalModel(dataListTemp.FindAll(a => a.NormalCount > 0), dataList);
                }
            }
            else
            {
                dataList = dataListTemp;
            }

            // Rows are renumbered 1..n in display order. They are the same objects held in
            // deviceStatisticalDataList, so the full list's Index values change too.
            int index = 1;

            for (int i = 0; i < dataList.Count; i++)
            {
                dataList[i].Index = index;

                index++;
            }

            view.DeviceStatisticalDataList = dataList;
        }

        /// <param name="defectList"></param>
        /// <param name="dataListTemp"></param>
        private void AddStatisticalModel(List<DeviceStatisticalDataModel> defectList, List<DeviceStatisticalDataModel> dataListTemp)
        {
            // Items are appended in order, skipping any whose ID is already present. So when any
            // box is checked, a second row with the same point ID is dropped, while the unchecked
            // path keeps it.
            foreach (var item in defectList)
            {
                if (!dataListTemp.Exists(a => a.ID == item.ID))
                {
                    dataListTemp.Add(item);
                }
            }
        }

        /// <param name="model"></param>
        /// <returns></returns>
        public LocalInspectTargetController CreateInspectTargetController(DeviceStatisticalDataModel model)
        {
            // Find gives null when no ledger point has this ID, and that null is passed on to the
            // new controller.
            InspectionPointDTO point = this.ledgerDTO.InspectionPointList.Find(
                    a => string.Equals(a.ID, model.ID)
            );

            return new LocalInspectTargetController(this.ledgerDTO, point);
        }

        #endregion

        #region Property

        private string SearchContent
        {
            get
            {
                // Null is mapped to empty so that the Contains calls in Filter never receive null.
                if (string.IsNullOrEmpty(this.view.SearchContent))
                {
                    return string.Empty;
                }
                else
                {
                    return this.view.SearchContent;
                }
            }
        }

        public DateTime BeginDate
        {
            get
            {
                // With DateType.All the query spans the full DateTime range, and the view's date
                // strings are ignored.
                if (this.view.DateType == DateType.All)
                {
                    return DateTime.MinValue;
                }

                // DateTime.Parse uses the current culture and throws FormatException on
                // unparseable text.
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

                // Adding a day moves the bound to the following midnight, so times during the
                // chosen end day fall before it.
                return DateTime.Parse(this.view.EndDate).AddDays(1);
            }
        }

        #endregion
    }
}
