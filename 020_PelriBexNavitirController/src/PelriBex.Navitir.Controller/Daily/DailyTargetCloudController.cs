/*
 * Shows a read-only daily view of one inspection point whose data comes from the cloud ledger
 * service. The constructor stores the ledger and the chosen point. LoadData looks up the point's
 * site, bay and equipment names and fetches the point's inspection data. It turns each target into
 * a TargetVO holding one TargetDetailVO per record, and keeps both the raw DTO and the built list
 * in fields. ShowTipMessage, ExportPartData and CreateTaskItemRecordController all read those
 * fields, so LoadData must run first; until it succeeds, targetList and pointInspectDataViewDTO
 * stay null.
 */
using System;
using System.Collections.Generic;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Main;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Cloud;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Localization;
using NORVAVAN.PdmIR.Application.Report.DTO;
using NORVAVAN.PdmIR.Application.Service.Report;
using NORVAVAN.PdmIR.Application.Task.DTO;

namespace PelriBex.Navitir.Controller.Daily
{
    public class DailyTargetCloudController : TargetController
    {
        private LedgerDTO ledgerDTO;
        private PointDailyViewDTO pointDailyView;
        /// <summary>
        /// Set only when the cloud query in LoadData succeeds, and handed on to the record
        /// controller.
        /// </summary>
        private PointInspectDataViewDTO pointInspectDataViewDTO;
        /// <summary>
        /// Built by LoadData and given to the view; ShowTipMessage and ExportPartData read targets
        /// from here.
        /// </summary>
        private List<TargetVO> targetList;
        private readonly QueryCloudLedgerDailyService queryCloudLedgerDailyService = new QueryCloudLedgerDailyService();

        public DailyTargetCloudController(LedgerDTO ledgerDTO, PointDailyViewDTO pointDailyView)
        {
            // This view is always read-only, and LoadData sets the view's own flag to true as
            // well.
            IsReadOnly = true;
            this.ledgerDTO = ledgerDTO;
            this.pointDailyView = pointDailyView;
        }

        public override void LoadData()
        {
            // LoadData expects the ledger to contain the selected point and the location and
            // device that point refers to, since each Find result is used without a null check.
            InspectionPointDTO inspectionPointDTO = ledgerDTO.InspectionPointList.Find(p => string.Equals(p.ID, pointDailyView.PointID));
            LocationDTO locationDTO = ledgerDTO.LocationList.Find(loc => string.Equals(loc.ID, inspectionPointDTO.LocationID));
            DeviceDTO deviceDTO = ledgerDTO.DeviceList.Find(dev => string.Equals(dev.ID, inspectionPointDTO.DeviceID));
            view.SiteName = ledgerDTO.Name;
            view.Bay = locationDTO.Name;
            view.Equipment = deviceDTO.Name;
            view.TestPoint = inspectionPointDTO.GetPointName();
            view.IsReadOnly = true;

            // The cloud call reports failure through IsSuccess rather than a null result. On
            // failure the view gets an empty list, and the fields keep whatever they held before.
            AppServiceResult<PointInspectDataViewDTO> appServiceResult = queryCloudLedgerDailyService.GetPointInspectData(new LedgerID(ledgerDTO.ID)
                , new PointID(inspectionPointDTO.ID));
            if (appServiceResult.IsSuccess)
            {
                pointInspectDataViewDTO = appServiceResult.Data;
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
                        // is written as yyyy-MM-dd HH:mm:ss here and in the environment below, and
                        // ShowTipMessage later parses it back from the environment copy.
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
                        // The detail list is created only on the first record, so a target with no
                        // records keeps targetDetailVOs null, which ShowTipMessage checks for.
                        if (targetVO.targetDetailVOs == null)
                        {
                            targetVO.targetDetailVOs = new List<TargetDetailVO>();
                        }
                        targetVO.targetDetailVOs.Add(targetDetailVO);
                    });
                    // The per-target totals are copied once, after the records, so they are set
                    // even for a target that has no records.
                    targetVO.AttentionCount = target.AttentitionCount;
                    targetVO.CriticalDefectCount = target.CriticalDefectCount;
                    targetVO.EmergencyDefectCount = target.EmergencyDefectCount;
                    targetVO.GeneralDefectCount = target.GeneralDefectCount;
                    targetVO.NormalCount = target.NormalCount;
                    targetVO.SumCount = target.TotalCount;
                    targetList.Add(targetVO);
                });
                view.targetList = targetList;
            }
            else
            {
                view.targetList = new List<TargetVO>();
            }

        }

        /// <summary>
        /// Passes the DTO fetched by LoadData, which is still null if LoadData has not run or the
        /// cloud query failed.
        /// </summary>
        public override InspectionItemRecordBaseController CreateTaskItemRecordController()
        {
            return new CloudDailyInspectRecordController(ledgerDTO, pointInspectDataViewDTO);
        }

        public override void ExportPartData()
        {
            // The localized template's {0} is replaced by site, bay, equipment and test point
            // joined with underscores; for example S1, B2, E3 and P4 give S1_B2_E3_P4.
            string fileName = LanguageUtil.GetLanguageStr("ResDefectStaticInfo")
                .Replace("{0}", this.view.SiteName + "_" + this.view.Bay + "_" + this.view.Equipment + "_" + this.view.TestPoint);
            string filePath = this.view.ShowSaveFileDialog(fileName, LanguageUtil.GetLanguageStr("ResNeedSelectDir"), LanguageUtil.GetLanguageStr("ResSelectExcel"));
            // A null or empty path is treated as no selection, and nothing is exported.
            if (string.IsNullOrEmpty(filePath))
                return;
            var listPartExport = new List<TestPointStatisticsDataDTO>();
            {
                // The first row holds the localized column captions in the same string fields as
                // the data rows, so the whole sheet is one list of a single type.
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

            // Without a successful LoadData, targetList is null and only the caption row is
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
            // The view is told of success, or it is given the service's error message.
            AppServiceResult appServiceResult = new ExportExcelReportService().Export<TestPointStatisticsDataDTO>(listPartExport, filePath);
            if (appServiceResult.IsSuccess)
                this.view.ExportSucceed();
            else
                this.view.ExportFailed(appServiceResult.Message);
        }

        public override void ShowTipMessage(string targetName, int index)
        {
            // targetList must already be built by LoadData. Find returns the first target with
            // exactly this name.
            TargetVO targetVO = this.targetList.Find(a => a.Name == targetName);
            // The record shown is at index + 1, so index can be at most Count - 2. With three
            // records, index 1 shows the third record and index 2 shows nothing.
            if (targetVO != null && targetVO.targetDetailVOs != null && targetVO.targetDetailVOs.Count > index + 1)
            {
                this.view.TipShoudShow = true;
                // Records are taken in the order LoadData added them, with no sorting.
                TargetDetailVO targetDetailVO = targetVO.targetDetailVOs[index + 1];
                DateTime result;
                // If ShotDate does not parse, result stays DateTime.MinValue and the tip reads
                // 0001.01.01 00:00.
                DateTime.TryParse(targetDetailVO.targetEnvironment.ShotDate, out result);
                this.view.TipDate = result.ToString("yyyy.MM.dd HH:mm");
                this.view.TipWeather = targetDetailVO.targetEnvironment.Weather;
                this.view.TipWindSpeed = targetDetailVO.targetEnvironment.WindSpeed.ToString() + "m/s";
                // The stored temperature is treated as Kelvin, converted by the current
                // localization converter, and rounded to one decimal.
                this.view.TipTemperature =
                    LocalizationManager.GetInstance().CurrentTemperatureConverter
                    .KelvinToLocal(targetDetailVO.targetEnvironment.Temperature)
                    .ToString("F1") + "℃";
                this.view.TipHumidity = targetDetailVO.targetEnvironment.Humidity.ToString("0.00");
                this.view.TipDistance = targetDetailVO.targetEnvironment.Distance.ToString() + "m";
                // A user-assigned defect type takes precedence; the system-detected type is shown
                // only when the user type is Unknown.
                DefectType defectType = targetDetailVO.UserDefectType;
                if (defectType == DefectType.Unknown)
                    defectType = targetDetailVO.SystemDefectType;
                this.view.DefectResult = TypeConverter.DefectTypeConvert.GetDefectDescribe(defectType);
            }
        }
    }
}
