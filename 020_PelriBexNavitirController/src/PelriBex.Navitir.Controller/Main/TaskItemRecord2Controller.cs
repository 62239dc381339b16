/*
 * Builds the inspection record table for one point over a query period, newest record first, and
 * creates the detail and report controllers for a selected row. LoadData fills the header from the
 * ledger, and LoadStaticData queries QueryStatisticsService, keeping the result in
 * pointInspectionDataDTO. CreateDataItemDetailController later looks up the selected row in that
 * cached result, so it depends on a successful LoadData. Each record becomes one group with one
 * row per target, and only the first row of a group carries the record's ID, number, date and link
 * text.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Report;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.VO.Report;
using PelriBex.Navitir.TypeConverter;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Localization;
using NORVAVAN.PdmIR.Application.Report.DTO;
using NORVAVAN.PdmIR.Application.Report.Service;
using NORVAVAN.PdmIR.Application.Service.Report;
using NORVAVAN.PdmIR.Application.Statistics.DTO;
using NORVAVAN.PdmIR.Application.Statistics.Service;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System;
using System.Linq;

namespace PelriBex.Navitir.Controller.Main
{
    /// <summary>
    ///  任务项检测记录控制器2
    /// </summary>
    public class TaskItemRecord2Controller : LocalInspectionItemRecordController
    {
        private LedgerDTO ledgerDTO;

        private InspectionPointDTO selectPoint;

        private QueryTime queryTime;

        private TaskPartRecordGroupListVO taskPartRecordGroup;

        private QueryStatisticsService queryStatisticsService;


        /// <summary>
        /// Cached query result; it stays null until a query succeeds, and later lookups read it
        /// directly.
        /// </summary>
        private PointInspectionDataDTO pointInspectionDataDTO;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="ledgerDTO"></param>
        /// <param name="pointDTO"></param>
        /// <param name="queryTime"></param>
        public TaskItemRecord2Controller(LedgerDTO ledgerDTO, InspectionPointDTO pointDTO, QueryTime queryTime)
        {
            this.ledgerDTO = ledgerDTO;
            this.selectPoint = pointDTO;
            this.queryTime = queryTime;
            this.queryStatisticsService = new QueryStatisticsService();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public override void LoadData()
        {
            this.view.SiteName = ledgerDTO.Name;
            // The point's LocationID and DeviceID must exist in the ledger lists, or reading Name
            // after Find throws.
            this.view.Bay = ledgerDTO.LocationList.Find(p => p.ID == selectPoint.LocationID).Name;
            this.view.Equipment = ledgerDTO.DeviceList.Find(p => p.ID == selectPoint.DeviceID).Name;
            this.view.TestPoint = selectPoint.GetPointName();
            // A fresh group list on each LoadData keeps a reload from appending to earlier rows.
            this.taskPartRecordGroup = new TaskPartRecordGroupListVO();

            LoadStaticData();
            this.view.TaskPartRecordGroup = this.taskPartRecordGroup;
        }

        private void LoadStaticData()
        {
            var result = queryStatisticsService.GetPointInspectionData(new LedgerID(ledgerDTO.ID), new PointID(selectPoint.ID), queryTime);
            if (result.IsSuccess)
            {
                pointInspectionDataDTO = result.Data;
                // Sorting by ShotDateTime in descending order makes the newest record number 1.
                var dateList = pointInspectionDataDTO.InspectionDataList.OrderByDescending(d => d.ShotDateTime).ToList();
                foreach (var data in dateList)
                {
                    TaskPartRecordListVO voList = new TaskPartRecordListVO();
                    // Records with a null or empty target list are skipped and use up no number:
                    // with three records where the middle one has no targets, the other two get
                    // "1" and "2".
                    if (data.TargetInspectDataList != null && data.TargetInspectDataList.Count > 0)
                    {
                        int i = 0;
                        foreach (TargetInspectDataDTO target in data.TargetInspectDataList)
                        {
                            var taskPartRecord = new TaskPartRecordVO()
                            {
                                TaskDate = "",
                                TaskName = "",
                                TargetName = target.Name,
                                SystemDefectType = DefectTypeConvert.GetDefectDescribe(target.SystemDefectType),
                                UserDefectType = DefectTypeConvert.GetDefectDescribe(target.UserDefectType)
                            };
                            // Temperatures go through the current converter's KelvinToLocal and
                            // are formatted with one decimal place.
                            taskPartRecord.MaxTemperature = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(target.MaxTemperature).ToString("F1");
                            taskPartRecord.MinTemperature = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(target.MinTemperature).ToString("F1");
                            if (i == 0)
                            {
                                taskPartRecord.ID = data.ID;
                                // Reading Count before the Add gives 1-based numbering, so the
                                // first group added gets "1".
                                taskPartRecord.Index = (taskPartRecordGroup.Count + 1).ToString();
                                taskPartRecord.TaskDate = data.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                                // Types other than Task and Daily leave LookTask unassigned.
                                if (data.Type == DataType.Task)
                                {
                                    taskPartRecord.LookTask = LanguageUtil.GetLanguageStr("ResLookTaskData");
                                }
                                else if (data.Type == DataType.Daily)
                                {
                                    taskPartRecord.LookTask = LanguageUtil.GetLanguageStr("ResLookDailyData");
                                }
                            }
                            voList.Add(taskPartRecord);
                            i++;
                        }
                        taskPartRecordGroup.Add(voList);
                    }

                }
            }
        }

        /// <summary>
        /// 创建数据项详细控制器
        /// </summary>
        /// <returns></returns>
        public override DataItemDetailController CreateDataItemDetailController()
        {
            // The lookup is an exact, case-sensitive match on the record ID, and only first rows
            // receive an ID from this code; when nothing matches, null is returned.
            InspectDataDTO inspect = pointInspectionDataDTO.InspectionDataList.Find(a => string.Equals(a.ID, this.view.SelectTaskPartRecordVO.ID));
            if (inspect != null)
            {
                return new RecordDataItemDetailController(ledgerDTO, selectPoint, inspect);
            }
            return null;
        }

        public override ReportManagerController CreateReportManagerController()
        {
            // The same ledger ID, point ID and period are passed, so reports cover the records
            // listed here.
            return new ReportManagerController(ledgerDTO.ID, selectPoint.ID, queryTime);
        }
    }
}
