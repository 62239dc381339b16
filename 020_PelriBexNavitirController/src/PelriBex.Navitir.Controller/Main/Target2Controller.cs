/*
 * Builds per-target statistics and trend details for one inspection point over a query period and
 * feeds them to a target trend view. LoadData fills the view header from the ledger, queries
 * QueryStatisticsService once and caches the mapped targets in targetList. ShowTipMessage and
 * ExportPartData work only from that cache, so LoadData must run first for them to see data.
 * CreateTaskItemRecordController opens the record list for the same ledger, point and period.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Main;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Localization;
using NORVAVAN.PdmIR.Application.Report.DTO;
using NORVAVAN.PdmIR.Application.Service.Report;
using NORVAVAN.PdmIR.Application.Statistics.DTO;
using NORVAVAN.PdmIR.Application.Statistics.Service;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelriBex.Navitir.Controller.Main
{
    /// <summary>
    /// 目标趋势2
    /// </summary>
    public class Target2Controller : TargetController
    {
        /// <summary>
        /// Cache filled by LoadData; it is null before LoadData and empty when the query fails.
        /// </summary>
        private List<TargetVO> targetList;

        private LedgerDTO ledgerDTO;

        private InspectionPointDTO selectPoint;

        private QueryTime queryTime;

        private QueryStatisticsService queryStatisticsService;

        public Target2Controller(LedgerDTO ledgerDTO, InspectionPointDTO pointDTO, QueryTime queryTime)
        {
            this.ledgerDTO = ledgerDTO;
            this.selectPoint = pointDTO;
            this.queryTime = queryTime;
            queryStatisticsService = new QueryStatisticsService();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public override void LoadData()
        {
            this.view.SiteName = ledgerDTO.Name;
            // The point's LocationID and DeviceID must exist in the ledger lists; otherwise Find
            // returns null and reading Name throws.
            this.view.Bay = ledgerDTO.LocationList.Find(p => p.ID == selectPoint.LocationID).Name;
            this.view.Equipment = ledgerDTO.DeviceList.Find(p => p.ID == selectPoint.DeviceID).Name;
            this.view.TestPoint = selectPoint.GetPointName();
            // The cache is reset before the query, so a failed query leaves an empty list rather
            // than data from an earlier call.
            this.targetList = new List<TargetVO>();

            var result = queryStatisticsService.GetPointInspectionData(new LedgerID(ledgerDTO.ID), new PointID(selectPoint.ID), queryTime);
            if (result.IsSuccess)
            {
                PointInspectionDataDTO pointInspectionDataDTO = result.Data;
                view.SumCount = pointInspectionDataDTO.InspectionDataList.Count.ToString();
                foreach (TargetInspectionStatisticsDTO item in pointInspectionDataDTO.TargetInspectionStatisticsList)
                {
                    TargetVO vo = new TargetVO();
                    vo.ID = item.TargetID;
                    vo.Name = item.TargetName;
                    vo.EmergencyDefectCount = item.EmergencyDefectCount;
                    vo.CriticalDefectCount = item.CriticalDefectCounts;
                    vo.GeneralDefectCount = item.GeneralDefectCount;
                    vo.AttentionCount = item.AttentionCount;
                    vo.NormalCount = item.NormalCount;
                    vo.SumCount = item.TotalCount;
                    vo.targetDetailVOs = new List<TargetDetailVO>();
                    foreach (TargetInspectDataDTO targetItem in item.TargetInspectionDataList)
                    {
                        TargetDetailVO targetVo = new TargetDetailVO();
                        // Detail IDs must be integer strings; int.Parse throws FormatException on
                        // text such as "12a".
                        targetVo.ID = int.Parse(targetItem.ID);
                        targetVo.Name = targetItem.Name;
                        targetVo.Max = targetItem.MaxTemperature;
                        targetVo.Min = targetItem.MinTemperature;
                        targetVo.SystemDefectType = targetItem.SystemDefectType;
                        targetVo.SystemDefectText = targetItem.SystemDefectText;
                        targetVo.UserDefectType = targetItem.UserDefectType;
                        targetVo.UserDefectText = targetItem.UserDefectText;
                        targetVo.targetEnvironment = new TargetEnvironment();
                        targetVo.targetEnvironment.Weather = targetItem.Weather;
                        targetVo.targetEnvironment.WindSpeed = targetItem.WindSpeed;
                        targetVo.targetEnvironment.Temperature = targetItem.Temperature;
                        targetVo.targetEnvironment.Humidity = targetItem.Humidity;
                        targetVo.targetEnvironment.Distance = targetItem.Distance;
                        // The year-first, zero-padded format makes the string order of ShotDate
                        // follow time order, which ShowTipMessage relies on when it sorts by this
                        // text.
                        targetVo.targetEnvironment.ShotDate = targetItem.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                        targetVo.ShotDate = targetItem.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss");

                        vo.targetDetailVOs.Add(targetVo);
                    }
                    this.targetList.Add(vo);
                }
                this.view.targetList = this.targetList;
            }
            else
            {
                // On failure the view gets its own empty list, and the service's message is not
                // shown.
                this.view.targetList = new List<TargetVO>();
            }
        }

        /// <summary>
        /// 显示提示信息
        /// </summary>
        /// <param name="targetName"></param>
        /// <param name="index"></param>
        public override void ShowTipMessage(string targetName, int index)
        {
            // The target is looked up by name; if names repeat, the first match is taken.
            TargetVO vo = targetList.Find(a => a.Name == targetName);
            // This check guarantees that result[index + 1] exists. With 3 details, index 1 shows
            // the third entry, while index 2 fails the check and leaves the tip unchanged. This
            // method only ever sets TipShoudShow to true.
            if (vo != null && vo.targetDetailVOs != null && vo.targetDetailVOs.Count > index + 1)
            {
                // Sorting by the formatted ShotDate text puts details oldest first; a detail with
                // a null environment sorts before all the others.
                var result = vo.targetDetailVOs.OrderBy(a => a.targetEnvironment?.ShotDate).ToList();
                int nextIndex = index + 1;

                view.TipShoudShow = true;
                TargetDetailVO nextTaget = result[nextIndex];
                // If ShotDate does not parse, value stays default(DateTime) and the tip shows
                // "0001.01.01 00:00".
                DateTime.TryParse(nextTaget.targetEnvironment.ShotDate, out DateTime value);
                view.TipDate = value.ToString("yyyy.MM.dd HH:mm");
                view.TipWeather = nextTaget.targetEnvironment.Weather;
                view.TipWindSpeed = nextTaget.targetEnvironment.WindSpeed.ToString() + "m/s";
                // The temperature goes through the current converter's KelvinToLocal and is shown
                // with one decimal place.
                view.TipTemperature = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(nextTaget.targetEnvironment.Temperature).ToString("F1") + "℃";
                // Humidity always shows two decimals; for example, 0.5 becomes "0.50".
                view.TipHumidity = nextTaget.targetEnvironment.Humidity.ToString("0.00");
                view.TipDistance = nextTaget.targetEnvironment.Distance.ToString() + "m";

                PelriBex.Navitir.Types.DefectType defect = nextTaget.UserDefectType;
                // The user's defect type wins; the system type is used only when the user type is
                // Unknown.
                if (defect == PelriBex.Navitir.Types.DefectType.Unknown)
                {
                    defect = nextTaget.SystemDefectType;
                }
                view.DefectResult = PelriBex.Navitir.TypeConverter.DefectTypeConvert.GetDefectDescribe(defect);
            }
        }

        /// <summary>
        /// 导出部件数据
        /// </summary>
        public override void ExportPartData()
        {
            // The "{0}" in the localized template is replaced with the site, bay, equipment and
            // test point joined by underscores, for example "S1_B2_E3_P4".
            string fileName = LanguageUtil.GetLanguageStr("ResDefectStaticInfo").Replace("{0}", view.SiteName + "_" + view.Bay + "_" + view.Equipment + "_" + view.TestPoint);
            string path = view.ShowSaveFileDialog(fileName, LanguageUtil.GetLanguageStr("ResNeedSelectDir"), LanguageUtil.GetLanguageStr("ResSelectExcel"));
            // An empty path means the dialog was cancelled, so nothing is exported.
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            List<TestPointStatisticsDataDTO> listPartExport = new List<TestPointStatisticsDataDTO>();
            // The first row holds localized column titles, which is why every count field of
            // TestPointStatisticsDataDTO is a string.
            listPartExport.Add(new TestPointStatisticsDataDTO()
            {
                Name = LanguageUtil.GetLanguageStr("ResTargetName2"),
                CriticalDefectCount = LanguageUtil.GetLanguageStr("ResSevere"),
                EmergencyDefectCount = LanguageUtil.GetLanguageStr("ResCritical"),
                GeneralDefectCount = LanguageUtil.GetLanguageStr("ResGeneralDefect"),
                AttentionCount = LanguageUtil.GetLanguageStr("ResAttention"),
                NormalCount = LanguageUtil.GetLanguageStr("ResNormal"),
                SumCount = LanguageUtil.GetLanguageStr("ResTotal")
            });

            // The null-conditional call lets export run before LoadData, producing a file with
            // only the title row.
            targetList?.ForEach(targetVo =>
            {
                TestPointStatisticsDataDTO dto = new TestPointStatisticsDataDTO();
                dto.Name = targetVo.Name;
                dto.CriticalDefectCount = targetVo.CriticalDefectCount.ToString();
                dto.EmergencyDefectCount = targetVo.EmergencyDefectCount.ToString();
                dto.GeneralDefectCount = targetVo.GeneralDefectCount.ToString();
                dto.AttentionCount = targetVo.AttentionCount.ToString();
                dto.NormalCount = targetVo.NormalCount.ToString();
                dto.SumCount = targetVo.SumCount.ToString();
                listPartExport.Add(dto);
            });

            ExportExcelReportService excelService = new ExportExcelReportService();
            var result = excelService.Export(listPartExport, path);
            if (result.IsSuccess)
            {
                view.ExportSucceed();
            }
            else
            {
                view.ExportFailed(result.Message);
            }
        }

        /// <summary>
        /// 创建检测记录区相关类
        /// </summary>
        public override InspectionItemRecordBaseController CreateTaskItemRecordController()
        {
            // The record controller gets the same ledger, point and query period, so it lists the
            // same inspection data.
            return new TaskItemRecord2Controller(ledgerDTO, selectPoint, queryTime);
        }
    }
}
