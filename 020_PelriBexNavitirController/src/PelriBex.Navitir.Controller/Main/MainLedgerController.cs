/*
 * Connects a main view to the local ledger and statistics query services. LoadData fetches one
 * ledger by ID and shows it as a tree of locations and devices. LoadTestPointStatisticsData then
 * finds the inspection points under the selected tree node, queries statistics for a date window,
 * and builds the per-point rows and totals. FilterData narrows the cached rows by search text, and
 * Export writes the cached rows to a report file. BindView must run before any other method,
 * because every method reads view. LoadData must run before the point-level methods, because only
 * LoadData sets ledgerDTO.
 */
using PelriBex.Navitir.Controller.Utils;
using PelriBex.Navitir.Controller.ViewModel.Main;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.DTO;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Service.Report;
using NORVAVAN.PdmIR.Application.Statistics;
using NORVAVAN.PdmIR.Application.Statistics.DTO;
using NORVAVAN.PdmIR.Application.Statistics.Service;
using PelriBex.LanguageUtils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelriBex.Navitir.Controller.Main {
    public class MainLedgerController {


        private IMainViewModel view;
        /// <summary>
        /// Rows from the last successful statistics load. FilterData and the export read this cache
        /// instead of querying again.
        /// </summary>
        private List<LedgerTestPointVO> ledgerTestPointData;
        //导出数据的文件路径
        private string exportPath;

        private QueryLocalLedgerService queryLocalLedgerService;
        private QueryStatisticsService queryStatisticsService;
        /// <summary>
        /// Statistics from the last successful query. SetStatisticalData looks up TotalCount here
        /// because the rows do not carry it.
        /// </summary>
        private LedgerInspectionStatisticsDTO ledgerStaticData;
        private LedgerID ledgerID;
        private LedgerDTO ledgerDTO;

        public MainLedgerController( LedgerID ledgerID ) {
            this.ledgerID = ledgerID;
            queryLocalLedgerService = new QueryLocalLedgerService();
            queryStatisticsService = new QueryStatisticsService();
        }

        public void BindView( IMainViewModel view ) {
            this.view = view;
        }

        public void LoadData() {
            List<LedgerTreeVO> ledgerTreeVOs = new List<LedgerTreeVO>();

            var result = this.queryLocalLedgerService.GetLedger( ledgerID );
            if( result.IsSuccess ) {
                ledgerDTO = result.Data;
                LedgerTreeVO ledgerTreeVO = this.ToLedgerTreeVO( ledgerDTO );
                if( ledgerTreeVO != null ) ledgerTreeVOs.Add( ledgerTreeVO );
            }
            // If the query fails, the view gets an empty tree list.
            this.view.LegerTreeList = ledgerTreeVOs;
            // Totals are reset only when there is no tree. Otherwise the previous totals stay
            // until LoadTestPointStatisticsData runs.
            if( ledgerTreeVOs.Count == 0 ) {
                this.view.StatisticalData = new StatisticalDataVO();
            }
        }


        /// <summary>
        /// Builds a single root per ledger, with each location as a level-1 Bay item and the
        /// devices whose LocationID matches it as level-2 children. For example, locations A and B
        /// with devices d1(A), d2(A) and d3(C) give A→d1,d2 and an empty B, and d3 does not appear
        /// at all.
        /// </summary>
        private LedgerTreeVO ToLedgerTreeVO( LedgerDTO ledger ) {
            var ledgerVO = new LedgerTreeVO( ledger.ID, ledger.Name );
            foreach( var location in ledger.LocationList ) {
                LedgerTreeItemVO bayTreeItem = new LedgerTreeItemVO( "", 1, location.Name, LedgerTreeItemType.Bay, ledgerVO );

                ledgerVO.Items.Add( bayTreeItem );

                foreach( var device in ledger.DeviceList.FindAll( a => a.LocationID == location.ID ) ) {
                    LedgerTreeItemVO deviceTreeItem = new LedgerTreeItemVO( "", 2, device.Name, LedgerTreeItemType.Device, ledgerVO );
                    bayTreeItem.Items.Add( deviceTreeItem );
                }
            }
            return ledgerVO;
        }

        /// <summary>
        /// 加载检测点统计数据
        /// </summary>
        public void LoadTestPointStatisticsData() {
            if( this.view.SelectedTreeNodeTag == null ) {
                return;
            }

            // A null result shows empty rows and zero totals. It does not replace
            // ledgerTestPointData, so FilterData and the export still see the earlier rows.
            List<InspectionPointDTO> points = LedgerHelper.SearchInspectionPoint( this.ledgerDTO, this.view.SelectedTreeNodeTag, this.view.SearchContext );
            if( points == null ) {
                this.SetStatisticalData( new List<LedgerTestPointVO>() );
                return;
            }

            // With the date filter off, the query covers the whole DateTime range.
            DateTime datetime = DateTime.MinValue;
            DateTime endtime = DateTime.MaxValue;
            //启用查询
            if( this.view.IsEnableDate ) {
                datetime = DateTime.Parse( this.view.BeginTime );
                // Adding one day turns EndTime into midnight of the following day, so records from
                // anywhere in the chosen end day fall inside the window. DateTime.Parse throws a
                // FormatException on unparsable text.
                endtime = DateTime.Parse( this.view.EndTime ).AddDays( 1 );
            }

            // Statistics are fetched for the whole ledger and then matched to each point found
            // above.
            var result = queryStatisticsService.GetLedgerInspectionStatistics( ledgerID, new Navitir.Types.QueryTime( datetime, endtime ) );
            // If the query fails, nothing in the view or the caches changes.
            if( result.IsSuccess ) {
                ledgerStaticData = result.Data;
                List<LedgerTestPointVO> taskItems = new List<LedgerTestPointVO>();
                StatisticalDataVO statisticalData = new StatisticalDataVO();
                foreach( var point in points ) {
                    PointInspectionStatisticsDTO pointStatic = ledgerStaticData.PointInspectionStaticsList.First( p => p.PointID == point.ID );
                    statisticalData.EmergencyDefectCount += pointStatic.EmergencyDefectCount;
                    statisticalData.CriticalDefectCount += pointStatic.CriticalDefectCount;
                    statisticalData.GeneralDefectCount += pointStatic.GeneralDefectCount;
                    statisticalData.AttentionCount += pointStatic.AttentionCount;
                    statisticalData.NormalCount += pointStatic.NormalCount;
                    statisticalData.TotalCount += pointStatic.TotalCount;

                    // The row leaves out TotalCount, so later totals must read it back from
                    // ledgerStaticData.
                    LedgerTestPointVO taskItem = new LedgerTestPointVO();
                    taskItem.EmergencyDefectCount = pointStatic.EmergencyDefectCount;
                    taskItem.CriticalDefectCount = pointStatic.CriticalDefectCount;
                    taskItem.GeneralDefectCount = pointStatic.GeneralDefectCount;
                    taskItem.AttentionCount = pointStatic.AttentionCount;
                    taskItem.NormalCount = pointStatic.NormalCount;
                    taskItem.PointID = pointStatic.PointID;
                    taskItem.SiteID = ledgerStaticData.Ledger.ID;
                    taskItem.Site = ledgerStaticData.Ledger.Name;
                    taskItem.Bay = ledgerDTO.LocationList.First( p => p.ID == point.LocationID ).Name;
                    taskItem.Equipment = ledgerDTO.DeviceList.First( p => p.ID == point.DeviceID ).Name;
                    taskItem.Part = point.GetPointName();

                    taskItems.Add( taskItem );
                }
                // The cache is replaced only here, on success, together with ledgerStaticData, so
                // the two stay from the same load.
                this.ledgerTestPointData = taskItems;
                this.view.LedgerTaskItemList = taskItems;
                this.view.StatisticalData = statisticalData;
            }
        } //LoadTestPointStatisticsData

        /// <summary>
        /// 过滤搜索结果
        /// </summary>
        public void FilterData() {
            List<LedgerTestPointVO> taskItems;
            // An empty search shows every cached row again.
            if( string.IsNullOrEmpty( this.view.SearchContext ) ) {
                taskItems = this.ledgerTestPointData;
            } else {
                taskItems = this.ledgerTestPointData?.FindAll( a => a.Bay.Contains( this.view.SearchContext ) ||
                                                                    a.Equipment.Contains( this.view.SearchContext ) ||
                                                                    a.Part.Contains( this.view.SearchContext ) );
            }
            this.SetStatisticalData( taskItems ?? new List<LedgerTestPointVO>() );
        }

        /// <summary>
        /// Recomputes the totals from whatever subset of rows is shown, so the totals always match
        /// the visible list.
        /// </summary>
        private void SetStatisticalData( List<LedgerTestPointVO> taskItems ) {
            this.view.LedgerTaskItemList = taskItems;

            StatisticalDataVO statisticalData = new StatisticalDataVO();
            statisticalData.EmergencyDefectCount = taskItems.Sum( a => a.EmergencyDefectCount );
            statisticalData.CriticalDefectCount = taskItems.Sum( a => a.CriticalDefectCount );
            statisticalData.GeneralDefectCount = taskItems.Sum( a => a.GeneralDefectCount );
            statisticalData.AttentionCount = taskItems.Sum( a => a.AttentionCount );
            statisticalData.NormalCount = taskItems.Sum( a => a.NormalCount );
            // TotalCount comes from the cached statistics for each row's PointID. It is 0 when no
            // statistics have been loaded yet.
            statisticalData.TotalCount = this.ledgerStaticData == null ? 0 : taskItems.Sum( a => this.ledgerStaticData.PointInspectionStaticsList.First( p => p.PointID == a.PointID ).TotalCount );

            this.view.StatisticalData = statisticalData;
        } //SetStatisticalData

        public void ShowTargetTrend() {
            // List.Find returns null when no point matches, and that null is passed on to the
            // trend controller unchanged.
            InspectionPointDTO point = ledgerDTO.InspectionPointList.Find( p => p.ID == this.view.SelectLedgerTestPoint.PointID );
            // Uses the same next-day end bound as the statistics query. When the date filter is
            // off, it passes a null QueryTime instead of a full range.
            Target2Controller controller = new Target2Controller( ledgerDTO, point, this.view.IsEnableDate 
                ? new QueryTime( Convert.ToDateTime( view.BeginTime ), Convert.ToDateTime( view.EndTime ).AddDays( 1D ) ) : null );
            view.OpenTargetTrendForm( controller );
        }
        /// <summary>
        /// Mirrors ShowTargetTrend but builds a TaskItemRecord2Controller for the selected point.
        /// </summary>
        public void ShowTaskItemRecord() {
            InspectionPointDTO point = ledgerDTO.InspectionPointList.Find( p => p.ID == this.view.SelectLedgerTestPoint.PointID );
            TaskItemRecord2Controller controller = new TaskItemRecord2Controller( ledgerDTO, point, this.view.IsEnableDate ?
                new QueryTime( Convert.ToDateTime( view.BeginTime ), Convert.ToDateTime( view.EndTime ).AddDays( 1D ) ):null  );
            view.OpenTaskItemRecordForm( controller );
        }
        /// <summary>
        /// 导出缺陷统计报告
        /// </summary>
        public void Export() {
            //当前选中的设备名称
            String defaultFolderName = "";
            if( this.view.SelectedTreeNodeTag != null ) {
                // The default name starts with the tree root's name and then adds "_" plus the
                // selected bay or device name. For example, ledger "S1" with bay "B2" selected
                // gives "S1_B2", which is then put into the {0} slot of the localized template.
                defaultFolderName += this.view.SelectedTreeNodeTag.LedgerTreeVO?.Name;
            }
            if( this.view.SelectLedgerTree != null ) {
                //选中的设备类型
                if( this.view.SelectLedgerTree.Type == TreeNodeType.Bay ) {
                    defaultFolderName = defaultFolderName + "_" + this.view.SelectLedgerTree.Bay;
                } else {
                    defaultFolderName = defaultFolderName + "_" + this.view.SelectLedgerTree.DeviceName;
                }
            }
            defaultFolderName = LanguageUtil.GetLanguageStr( "ResDefectStaticInfo" ).Replace( "{0}", defaultFolderName );
            this.exportPath = this.view.ShowSaveFileDialog( defaultFolderName );

            // A null or empty path means the dialog was cancelled, so no export starts.
            if( String.IsNullOrEmpty( this.exportPath ) ) {
                return;
            }
            // The export runs through the view's wait form, using the path stored in exportPath.
            this.view.ShowWaitForm( this.ExportDefectStatisticsReport, LanguageUtil.GetLanguageStr( "ResExportIng" ) );
        } //Export

        //导出资产缺陷统计报告
        private void ExportDefectStatisticsReport() {
            // Exports the full cached row set, not the subset FilterData last showed. If no rows
            // were ever loaded, the export does nothing and shows no message.
            if( this.ledgerTestPointData != null ) {
                List<TestPointDefectDTO> reports = new List<TestPointDefectDTO>();
                this.ledgerTestPointData.ForEach( item => {
                    reports.Add( new TestPointDefectDTO {
                        Bay = item.Bay,
                        Equipment = item.Equipment,
                        Part = item.Part,
                        EmergencyDefectCount = item.EmergencyDefectCount,
                        CriticalDefectCount = item.CriticalDefectCount,
                        GeneralDefectCount = item.GeneralDefectCount,
                        AttentionCount = item.AttentionCount,
                        NormalCount = item.NormalCount
                    } );
                } );


                // On failure, the service's message is put into the {0} slot of the error text.
                // Both outcomes are reported through ShowSuccedMessage.
                AppServiceResult re = new ExportDefectStatisticsReportService().Export( reports, this.exportPath );

                if( re.IsSuccess ) {
                    view.ShowSuccedMessage( LanguageUtil.GetLanguageStr( "ResExportSucess" ) );
                } else {
                    view.ShowSuccedMessage( LanguageUtil.GetLanguageStr( "ResExportError" ).Replace( "{0}", re.Message ) );
                }
            }
        }

    }
}
