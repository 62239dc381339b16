/*
 * Shows the daily view of one inspection point, using data read from the local ledger store.
 * LoadData looks up the point's site, bay and equipment names and fetches the point's inspection
 * data. It builds one TargetVO per target, with a TargetDetailVO per record, and keeps both the
 * raw DTO and the list in fields. ShowTipMessage, ExportPartData and
 * CreateTaskItemRecordController read those fields, so LoadData must run first. The controller
 * never sets its own read-only flag; it passes the inherited IsReadOnly value and the query time
 * on to the record controller it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Main;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Localization;
using NORVAVAN.PdmIR.Application.Report.DTO;
using NORVAVAN.PdmIR.Application.Service.Report;
using NORVAVAN.PdmIR.Application.Task.DTO;

namespace PelriBex.Navitir.Controller.Daily
{
    public class DailyTargetController : TargetController
    {
        private readonly LedgerDailyViewDTO ledgerDailyView;
        private readonly PointDailyViewDTO pointDailyView;
        /// <summary>
        /// Not used when loading; it is only handed to the record controller built in
        /// CreateTaskItemRecordController.
        /// </summary>
        private QueryTime queryTime;
        private List<TargetVO> targetList;

        private readonly QueryLocalLedgerDailyService queryLocalLedgerDailyService;
        /// <summary>
        /// Null until LoadData gets data from the local service, and then shared with the record
        /// controller.
        /// </summary>
        private PointInspectDataViewDTO pointInspectDataViewDTO;

        public DailyTargetController(LedgerDailyViewDTO ledgerDailyView, PointDailyViewDTO pointDailyView,
            QueryTime queryTime)
        {
            this.ledgerDailyView = ledgerDailyView;
            this.pointDailyView = pointDailyView;
            this.queryTime = queryTime;
            queryLocalLedgerDailyService = new QueryLocalLedgerDailyService();
        }

        public override void LoadData()
        {
            // LoadData expects the ledger to contain the selected point and the location and
            // device that point refers to, since each Find result is used without a null check.
            InspectionPointDTO inspectionPointDTO = ledgerDailyView.Ledger.InspectionPointList.Find(p => string.Equals(p.ID, pointDailyView.PointID));
            LocationDTO locationDTO = ledgerDailyView.Ledger.LocationList.Find(loc => string.Equals(loc.ID, inspectionPointDTO.LocationID));
            DeviceDTO deviceDTO = ledgerDailyView.Ledger.DeviceList.Find(dev => string.Equals(dev.ID, inspectionPointDTO.DeviceID));
            view.SiteName = ledgerDailyView.Ledger.Name;
            view.Bay = locationDTO.Name;
            view.Equipment = deviceDTO.Name;
            view.TestPoint = inspectionPointDTO.GetPointName();

            // The local service signals missing data with null rather than a result object. In
            // that case the view gets an empty list, and targetList keeps whatever it held before.
            pointInspectDataViewDTO = queryLocalLedgerDailyService.GetPointInspectData(new LedgerID(ledgerDailyView.Ledger.ID), new PointID(inspectionPointDTO.ID));
            if (pointInspectDataViewDTO != null)
            {
                view.SumCount = pointInspectDataViewDTO.TotalCount.ToString();
                targetList = new List<TargetVO>();
                pointInspectDataViewDTO.TargetInspectDataViewList.ForEach(target =>
                {
                    TargetVO targetVO = new TargetVO()
                    {
                        Name = target.TargetName
                    };
                    target.TargetInspectDataList.ForEach(data =>
                    {
                        // int.Parse throws if a record ID is not an integer string. The shot time
                        // is stored as yyyy-MM-dd HH:mm:ss, which ShowTipMessage both sorts on and
                        // parses back.
                        TargetDetailVO targetDetailVO = new TargetDetailVO()
                        {
                            ID = int.Parse(data.ID),
                            Max = data.MaxTemperature,
                            Min = data.MinTemperature,
                            Name = data.Name,
                            SystemDefectText = "",
                            SystemDefectType = data.SystemDefectType,
                            UserDefectText = data.UserDefectText,
                            UserDefectType = data.UserDefectType,
                            ShotDate = data.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss"),
                        };
                        targetDetailVO.targetEnvironment = new TargetEnvironment()
                        {
                            Distance = data.Distance,
                            Humidity = data.Humidity,
                            Temperature = data.Temperature,
                            Weather = data.Weather,
                            WindSpeed = data.WindSpeed,
                            ShotDate = data.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss"),
                        };
                        // The list is created only on the first record, so a target without
                        // records keeps targetDetailVOs null.
                        if (targetVO.targetDetailVOs == null)
                        {
                            targetVO.targetDetailVOs = new List<TargetDetailVO>();
                        }
                        // The totals are copied inside the per-record loop, so the same values are
                        // written once per record. For a target with no records they are never
                        // copied.
                        targetVO.AttentionCount = target.AttentitionCount;
                        targetVO.CriticalDefectCount = target.CriticalDefectCount;
                        targetVO.EmergencyDefectCount = target.EmergencyDefectCount;
                        targetVO.GeneralDefectCount = target.GeneralDefectCount;
                        targetVO.NormalCount = target.NormalCount;
                        targetVO.SumCount = target.TotalCount;
                        targetVO.targetDetailVOs.Add(targetDetailVO);
                    });
                    targetList.Add(targetVO);
                });
                view.targetList = targetList;
            }
            else
            {
                view.targetList = new List<TargetVO>();
            }

        }

        public override void ShowTipMessage(string targetName, int index)
        {
            TargetVO targetVO = targetList.Find(a => a.Name == targetName);
            // The record used is at index + 1, so index can be at most Count - 2; with three
            // records, index 2 shows nothing.
            if (targetVO != null && targetVO.targetDetailVOs != null && targetVO.targetDetailVOs.Count > index + 1)
            {
                // Details are sorted by their shot-time string before indexing. Because the
                // yyyy-MM-dd HH:mm:ss form sorts the same way as the times themselves, the list
                // runs oldest first and index + 1 skips the oldest record. For example, with shots
                // at 09:00, 10:00 and 11:00 on one day, index 0 shows the 10:00 record.
                List<TargetDetailVO> list = targetVO.targetDetailVOs.OrderBy(a => a.targetEnvironment?.ShotDate).ToList();
                view.TipShoudShow = true;
                TargetDetailVO targetDetailVO = list[index + 1];
                // If ShotDate does not parse, result stays DateTime.MinValue and the tip reads
                // 0001.01.01 00:00.
                DateTime.TryParse(targetDetailVO.targetEnvironment.ShotDate, out DateTime result);
                view.TipDate = result.ToString("yyyy.MM.dd HH:mm");
                view.TipWeather = targetDetailVO.targetEnvironment.Weather;
                view.TipWindSpeed = targetDetailVO.targetEnvironment.WindSpeed.ToString() + "m/s";
                // The stored temperature is treated as Kelvin, converted by the current
                // localization converter, and rounded to one decimal.
                view.TipTemperature = LocalizationManager.GetInstance().CurrentTemperatureConverter
                    .KelvinToLocal(targetDetailVO.targetEnvironment.Temperature)
                    .ToString("F1") + "℃";
                view.TipHumidity = targetDetailVO.targetEnvironment.Humidity.ToString("0.00");
                view.TipDistance = targetDetailVO.targetEnvironment.Distance.ToString() + "m";
                // A user-assigned defect type takes precedence; the system-detected type is used
                // only when the user type is Unknown.
                DefectType defectType = targetDetailVO.UserDefectType;
                if (defectType == DefectType.Unknown)
                {
                    defectType = targetDetailVO.SystemDefectType;
                }
                view.DefectResult = TypeConverter.DefectTypeConvert.GetDefectDescribe(defectType);
            }
        }

        public override void ExportPartData()
        {
            string ledgerName = ledgerDailyView.Ledger.Name;
            // The localized template's {0} is replaced by site, bay, equipment and test point
            // joined with underscores; for example S1, B2, E3 and P4 give S1_B2_E3_P4.
            string fileName = LanguageUtil.GetLanguageStr("ResDefectStaticInfo").Replace("{0}", this.view.SiteName + "_" + this.view.Bay + "_" + this.view.Equipment + "_" + this.view.TestPoint);
            string filePath = this.view.ShowSaveFileDialog(fileName, LanguageUtil.GetLanguageStr("ResNeedSelectDir"), LanguageUtil.GetLanguageStr("ResSelectExcel"));
            // A null or empty path is treated as no selection, and nothing is exported.
            if(string.IsNullOrEmpty(filePath))
                return;
            var listPartExport = new List<TestPointStatisticsDataDTO>();
            {
                // The first row holds the localized column captions in the same string fields as
                // the data rows, so the sheet is exported as one list of a single type.
                listPartExport.Add(new TestPointStatisticsDataDTO()
                {
                    Name = LanguageUtil.GetLanguageStr("ResTargetName2"),
                    CriticalDefectCount = LanguageUtil.GetLanguageStr("ResSevere"),
                    EmergencyDefectCount = LanguageUtil.GetLanguageStr("ResCritical"),
                    GeneralDefectCount = LanguageUtil.GetLanguageStr("ResGeneralDefect"),
                    AttentionCount = LanguageUtil.GetLanguageStr("ResAttention"),
                    NormalCount = LanguageUtil.GetLanguageStr("ResNormal"),
                    SumCount = LanguageUtil.GetLanguageStr("ResTotal"),
                });
            }

            // If LoadData found no data, targetList may be null, and then only the caption row is
            // written.
            targetList?.ForEach(a =>
            {
                listPartExport.Add(new TestPointStatisticsDataDTO()
                {
                    Name = a.Name,
                    CriticalDefectCount = a.CriticalDefectCount.ToString(),
                    EmergencyDefectCount = a.EmergencyDefectCount.ToString(),
                    GeneralDefectCount = a.GeneralDefectCount.ToString(),
                    AttentionCount = a.AttentionCount.ToString(),
                    NormalCount = a.NormalCount.ToString(),
                    SumCount = a.SumCount.ToString(),
                });
            });
            AppServiceResult appServiceResult = new ExportExcelReportService().Export<TestPointStatisticsDataDTO>(listPartExport, filePath);
            // The view is told of success, or it is given the service's error message.
            if (appServiceResult.IsSuccess)
                this.view.ExportSucceed();
            else
                this.view.ExportFailed(appServiceResult.Message);
        }

        public override InspectionItemRecordBaseController CreateTaskItemRecordController()
        {
            // Passes the ledger, the DTO from LoadData (null until that succeeds) and the query
            // time, and copies this controller's IsReadOnly onto the new controller.
            return new LocalDailyInspectRecordController(ledgerDailyView.Ledger, pointInspectDataViewDTO, queryTime)
            {
                IsReadOnly = this.IsReadOnly
            };
        }
    }
}
