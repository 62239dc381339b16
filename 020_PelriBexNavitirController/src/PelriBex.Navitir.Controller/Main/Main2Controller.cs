/*
 * Drives the home page. It builds a ledger → bay → device tree, totals inspection statistics for
 * the test points under the selected node, filters those rows by search text, and exports them as
 * a defect report. The constructor subscribes to ledger, task and daily events on the shared event
 * bus, and each handler reloads data on a started task without waiting for it. The cached ledgers
 * from LoadData must exist before LoadTestPointStatisticsData, ShowTargetTrend or
 * ShowTaskItemRecord run. LoadTestPointStatisticsData fills ledgerTestPointData, which FilterData
 * and the export then read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.Utils;
using PelriBex.Navitir.Controller.ViewModel.Main;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.DTO;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Service.Report;
using NORVAVAN.PdmIR.Application.Statistics.DTO;
using NORVAVAN.PdmIR.Application.Statistics.Service;
using InspectionPointDTO = NORVAVAN.PdmIR.Application.Ledger.DTO.InspectionPointDTO;
using PelriBex.EventBus;

namespace PelriBex.Navitir.Controller.Main
{
    using Task = System.Threading.Tasks.Task;

    /// <summary>
    /// 主页控制器
    /// </summary>
    public class Main2Controller
    {
        private IMainViewModel view;

        /// <summary>
        /// Full row list from the last statistics load. FilterData narrows only what is shown, so
        /// this list is never replaced by a filtered one.
        /// </summary>
        private List<LedgerTestPointVO> ledgerTestPointData;
        /// <summary>
        /// 本次导出的文件名
        /// </summary>
        private String exportPath;

        /// <summary>
        /// 查询本地台账服务
        /// </summary>
        private QueryLocalLedgerService queryLocalLedgerService;

        /// <summary>
        /// 台账
        /// </summary>
        private List<LedgerDTO> ledgers;

        /// <summary>
        /// 统计查询服务
        /// </summary>
        private QueryStatisticsService queryStatisticsService;

        /// <summary>
        /// 台账统计结果
        /// </summary>
        private LedgerInspectionStatisticsDTO ledgerStaticData;

        public Main2Controller(IMainViewModel view)
        {
            queryLocalLedgerService = new QueryLocalLedgerService();
            queryStatisticsService = new QueryStatisticsService();

            this.view = view;
            // The subscriptions are made per instance, and there is no matching unsubscribe here,
            // so the handlers stay registered for the life of the event bus.
            PelriBex.EventBus.EventBus.Current.Subscribe<LedgerEvent>(LedgerEventHandler);
            PelriBex.EventBus.EventBus.Current.Subscribe<TaskEvent>(TaskEventHandler);
            PelriBex.EventBus.EventBus.Current.Subscribe<DailyEvent>(DailyEventHandler);
        }


        /// <summary>
        /// 处理任务事件
        /// </summary>
        /// <param name="taskEvent"></param>
        private void TaskEventHandler(TaskEvent taskEvent)
        {
            // Only Import reloads the whole tree. Delete refreshes just the statistics for the
            // current selection, because deleted task data changes counts but not the ledger
            // structure.
            if (taskEvent.EventType == TaskEventType.Import)
            {
                // Task.Start schedules LoadData on the current task scheduler and returns at once,
                // so the event publisher is not blocked.
                Task task = new Task(LoadData);
                task.Start();
            }
            else if (taskEvent.EventType == TaskEventType.Delete)
            {
                Task task = new Task(LoadTestPointStatisticsData);
                task.Start();
            }
        }

        /// <summary>
        /// 处理日常事件
        /// </summary>
        /// <param name="dailyEvent"></param>
        private void DailyEventHandler(DailyEvent dailyEvent)
        {
            if (dailyEvent.EventType == DailyEventType.Delete)
            {
                Task task = new Task(LoadData);
                task.Start();
            }
        }

        /// <summary>
        /// 处理台账事件
        /// </summary>
        /// <param name="ledgerEvent"></param>
        private void LedgerEventHandler(LedgerEvent ledgerEvent)
        {
            // Any structural ledger change rebuilds the tree. Other ledger event types are
            // ignored.
            if (ledgerEvent.EventType == LedgerEventType.Add
                || ledgerEvent.EventType == LedgerEventType.Delete
                || ledgerEvent.EventType == LedgerEventType.Import
                || ledgerEvent.EventType == LedgerEventType.Update)
            {
                Task task = new Task(LoadData);
                task.Start();
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadData()
        {
            List<LedgerTreeVO> ledgerTreeVOs = new List<LedgerTreeVO>();
            var                ret           = this.queryLocalLedgerService.QueryLedger();
            // When the query fails, ledgers keeps its previous value, but the view still receives
            // an empty tree.
            if (ret.IsSuccess)
            {
                ledgers = ret.Data;
                ledgers.ForEach(ledger =>
                {
                    var ledgerTreeVO = ToLedgerTreeVO(ledger);
                    if (ledgerTreeVO != null) ledgerTreeVOs.Add(ledgerTreeVO);
                });
            }

            //绑定数据到界面
            view.LegerTreeList = ledgerTreeVOs;

            // With no tree nodes there is no selection to compute statistics for, so the totals
            // are reset to an empty object.
            if (ledgerTreeVOs.Count == 0)
            {
                view.StatisticalData = new StatisticalDataVO();
            }
        }

        /// <summary>
        /// 统一台账对象转库对象
        /// </summary>
        /// <param name="ledger">台账对象</param>
        /// <returns>使用界面树型对象</returns>
        private LedgerTreeVO ToLedgerTreeVO(LedgerDTO ledger)
        {
            // Bays become level-1 children and devices level-2 children. A device appears only
            // under the location whose ID equals its LocationID, so a device with no matching
            // location is left out of the tree.
            var ledgerTreeVO = new LedgerTreeVO(ledger.ID, ledger.Name);
            foreach (var location in ledger.LocationList)
            {
                var bayNode = new LedgerTreeItemVO("", 1, location.Name, LedgerTreeItemType.Bay, ledgerTreeVO);
                ledgerTreeVO.Items.Add(bayNode);
                foreach (var deviceDTO in ledger.DeviceList.FindAll(a => a.LocationID == location.ID))
                {
                    var deviceNode = new LedgerTreeItemVO("", 2, deviceDTO.Name, LedgerTreeItemType.Device, ledgerTreeVO);
                    bayNode.Items.Add(deviceNode);
                }
            }

            return ledgerTreeVO;
        }


        /// <summary>
        /// 加载任务项相关统计数据
        /// </summary>
        public void LoadTestPointStatisticsData()
        {
            // Without a selected tree node there is no ledger to look up, so the current display
            // is left unchanged.
            if (view.SelectedTreeNodeTag == null) return;

            //查找当前台账
            var ledger  = this.ledgers.Find(a => a.ID == view.SelectedTreeNodeTag.LedgerTreeVO.UUID);
            // If the search returns null, the grid and totals are cleared through
            // SetStatisticalData rather than left showing the previous selection.
            var points = LedgerHelper.SearchInspectionPoint(ledger, view.SelectedTreeNodeTag, view.SearchContext);
            if (points == null)
            {
                SetStatisticalData(new List<LedgerTestPointVO>());
                return;
            }

            // The end bound is moved one day forward. If EndTime holds only a date, it becomes
            // midnight of the next day, so records from the whole end day fall inside the range.
            QueryTime queryTime = new QueryTime(Convert.ToDateTime(view.BeginTime), Convert.ToDateTime(view.EndTime).AddDays(1));
            // Statistics are requested for the whole ledger and then matched to the selected
            // points below. If the call fails, the view and ledgerTestPointData keep their earlier
            // values.
            var ret              = queryStatisticsService.GetLedgerInspectionStatistics(new LedgerID(ledger.ID), queryTime);
            if (ret.IsSuccess)
            {
                ledgerStaticData = ret.Data;
                List<LedgerTestPointVO> ledgerTestPointList = new List<LedgerTestPointVO>();

                var staticalDataVO = new StatisticalDataVO();
                //绑定到台账点表单
                foreach (var point in points)
                {
                    // First throws InvalidOperationException if a point has no statistics entry,
                    // so every searched point must appear in the returned list.
                    var pointInspection = ledgerStaticData.PointInspectionStaticsList.First(p => p.PointID == point.ID);

                    // Totals add up across points. For example, points with 1 and 2 emergency
                    // defects give an EmergencyDefectCount of 3.
                    staticalDataVO.EmergencyDefectCount += pointInspection.EmergencyDefectCount;
                    staticalDataVO.CriticalDefectCount  += pointInspection.CriticalDefectCount;
                    staticalDataVO.GeneralDefectCount   += pointInspection.GeneralDefectCount;
                    staticalDataVO.AttentionCount       += pointInspection.AttentionCount;
                    staticalDataVO.NormalCount          += pointInspection.NormalCount;
                    staticalDataVO.TotalCount           += pointInspection.TotalCount;

                    LedgerTestPointVO ledgerTestPointVO = new LedgerTestPointVO()
                    {
                        EmergencyDefectCount = pointInspection.EmergencyDefectCount,
                        CriticalDefectCount  = pointInspection.CriticalDefectCount,
                        GeneralDefectCount   = pointInspection.GeneralDefectCount,
                        AttentionCount       = pointInspection.AttentionCount,
                        NormalCount          = pointInspection.NormalCount,
                        PointID              = pointInspection.PointID,
                        SiteID               = this.ledgerStaticData.Ledger.ID,
                        Site                 = this.ledgerStaticData.Ledger.Name,
                        Bay                  = ledger.LocationList.First(p => p.ID == point.LocationID).Name,
                        Equipment            = ledger.DeviceList.First(p => p.ID == point.DeviceID).Name,
                        Part                 = point.GetPointName()
                    };
                    ledgerTestPointList.Add(ledgerTestPointVO);
                }

                // The full list is cached for FilterData and the export before it is shown.
                ledgerTestPointData = ledgerTestPointList;
                view.LedgerTaskItemList = ledgerTestPointList;

                view.StatisticalData = staticalDataVO;
            }
        }

        /// <summary>
        /// 根据搜索条件过滤数据
        /// </summary>
        public void FilterData()
        {
            List<LedgerTestPointVO> ledgerTestPoints;
            // An empty search restores the cached list, because filtering never overwrites
            // ledgerTestPointData.
            if (string.IsNullOrEmpty(view.SearchContext))
            {
                ledgerTestPoints = this.ledgerTestPointData;
            }
            else
            {
                // A row is kept when its bay, equipment or part contains the search text, using an
                // ordinal, case-sensitive match; for example "A1" keeps any row with "A1" in one
                // of those three fields. If no statistics have been loaded, the result is null.
                ledgerTestPoints = this.ledgerTestPointData?.FindAll(a => a.Bay.Contains(view.SearchContext) || a.Equipment.Contains(view.SearchContext) ||
                                                                          a.Part.Contains(view.SearchContext));
            }

            // A null result is shown as an empty list, so the grid and totals are cleared instead
            // of failing.
            SetStatisticalData(ledgerTestPoints ?? new List<LedgerTestPointVO>());
        }

        /// <summary>
        /// 设置统计数据
        /// </summary>
        /// <param name="taskItems"></param>
        private void SetStatisticalData(List<LedgerTestPointVO> taskItems)
        {
            view.LedgerTaskItemList = taskItems;

            // Totals are recomputed from the rows being shown, so after filtering they match the
            // filtered grid.
            var statisticalDataVO = new StatisticalDataVO
            {
                EmergencyDefectCount = taskItems.Sum(a => a.EmergencyDefectCount),
                CriticalDefectCount  = taskItems.Sum(a => a.CriticalDefectCount),
                GeneralDefectCount   = taskItems.Sum(a => a.GeneralDefectCount),
                AttentionCount       = taskItems.Sum(a => a.AttentionCount),
                NormalCount          = taskItems.Sum(a => a.NormalCount)
            };
            view.StatisticalData = statisticalDataVO;
        }

        /// <summary>
        /// 打开测温目标趋势图界面
        /// </summary>
        public void ShowTargetTrend()
        {
            // The selected row's SiteID is the ledger ID and its PointID is the inspection point
            // ID, both set in LoadTestPointStatisticsData.
            var ledger     = this.ledgers.Find(p => p.ID == view.SelectLedgerTestPoint.SiteID);
            var ledgerTask = ledger.InspectionPointList.Find(p => p.ID == view.SelectLedgerTestPoint.PointID);
            var controller =
                new Target2Controller(ledger,ledgerTask,
                                      view.IsEnableDate ? new QueryTime(Convert.ToDateTime(view.BeginTime), Convert.ToDateTime(view.EndTime).AddDays(1)) : null);
            view.OpenTargetTrendForm(controller);
        }

        //打开任务项记录表
        public void ShowTaskItemRecord()
        {
            // Looks up the ledger and point the same way as ShowTargetTrend, but opens the record
            // form instead of the trend chart.
            var ledger     = this.ledgers.Find(p => p.ID == view.SelectLedgerTestPoint.SiteID);
            var ledgerTask = ledger.InspectionPointList.Find(p => p.ID == view.SelectLedgerTestPoint.PointID);
            var controller =
                new TaskItemRecord2Controller(ledger,ledgerTask,
                                              view.IsEnableDate ? new QueryTime(Convert.ToDateTime(view.BeginTime), Convert.ToDateTime(view.EndTime).AddDays(1)) : null);
            view.OpenTaskItemRecordForm(controller);
        }

        /// <summary>
        /// 导出缺陷统计报表
        /// </summary>
        public void Export()
        {
            var sheetName = "";
            if (view.SelectedTreeNodeTag != null)
            {
                // The sheet name starts with the ledger name. For example, ledger "L" with device
                // "D" selected gives "L_D", which then fills the resource string's {0}
                // placeholder.
                sheetName += view.SelectedTreeNodeTag.LedgerTreeVO?.Name;
            }

            if (view.SelectLedgerTree != null)
            {
                // A bay node adds its bay name, and any other node type adds its device name.
                if (view.SelectLedgerTree.Type == TreeNodeType.Bay)
                {
                    sheetName += "_" + view.SelectLedgerTree.Bay;
                }
                else
                {
                    sheetName += "_" + view.SelectLedgerTree.DeviceName;
                }
            }

            sheetName = LanguageUtil.GetLanguageStr("ResDefectStaticInfo").Replace("{0}", sheetName);
            // The path is stored in a field because ExportDefectStatisticsReport takes no
            // parameters and runs later, through the wait form.
            exportPath = view.ShowSaveFileDialog(sheetName);
            if (string.IsNullOrEmpty(exportPath))
                return;

            // The wait form runs the export callback while showing a localized progress message.
            view.ShowWaitForm(ExportDefectStatisticsReport, LanguageUtil.GetLanguageStr("ResExportIng"));
        }

        /// <summary>
        /// 执行导出
        /// </summary>
        private void ExportDefectStatisticsReport()
        {
            // The full cached row list is exported, not the search-filtered view. If statistics
            // were never loaded, nothing is written and no message is shown.
            if (ledgerTestPointData != null)
            {
                List<TestPointDefectDTO> testPointDefectDTOs = new List<TestPointDefectDTO>();
                this.ledgerTestPointData.ForEach(item =>
                {
                    testPointDefectDTOs.Add(new TestPointDefectDTO()
                    {
                        Bay                  = item.Bay,
                        Equipment            = item.Equipment,
                        Part                 = item.Part,
                        EmergencyDefectCount = item.EmergencyDefectCount,
                        CriticalDefectCount  = item.CriticalDefectCount,
                        GeneralDefectCount   = item.GeneralDefectCount,
                        AttentionCount       = item.AttentionCount,
                        NormalCount          = item.NormalCount
                    });
                });

                var exportService   = new ExportDefectStatisticsReportService();
                var exportResultDTO = exportService.Export(testPointDefectDTOs, exportPath);
                // Both outcomes are reported through ShowSuccedMessage. Only the localized text
                // differs, and on failure it carries the service message in place of {0}.
                if (exportResultDTO.IsSuccess)
                    view.ShowSuccedMessage(LanguageUtil.GetLanguageStr("ResExportSucess"));
                else
                    view.ShowSuccedMessage(LanguageUtil.GetLanguageStr("ResExportError").Replace("{0}", exportResultDTO.Message));
            }
        }
    }
}
