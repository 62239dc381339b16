/*
 * Shows per-target temperature and defect statistics for one inspection point of a ledger read
 * from a device, always read-only. LoadData resolves the site, bay, equipment and point names from
 * the ledger, queries the device daily service for the point's inspection data and builds
 * targetList. ShowTipMessage and ExportPartData then read targetList. ShowTipMessage fills a
 * tooltip from one target's records sorted by shot time, and ExportPartData writes every target's
 * defect counts to an Excel file. CreateTaskItemRecordController opens the record list for the
 * same ledger, point and device.
 */
using PelriBex.Navitir.Controller.Main;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Service.Report;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir.TypeConverter;
using NORVAVAN.PdmIR.Application.Localization;
using NORVAVAN.PdmIR.Application.Report.DTO;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Ledger.DTO;

namespace PelriBex.Navitir.Controller.Device
{
    public class DeviceDailyTargetController : TargetController
    {
        LedgerDTO ledgerDTO;
        PointDailyViewDTO pointDailyDataDTO;
        string serialNumber;
        QueryDeviceLedgerDailyService queryDeviceLedgerDailyService = new QueryDeviceLedgerDailyService();
        PointInspectDataViewDTO pointInspectDataViewDTO;
        /// <summary>
        /// Built by a successful LoadData; it is null until then and is left unchanged when a later
        /// query fails.
        /// </summary>
        List<TargetVO> targetList;

        public DeviceDailyTargetController(LedgerDTO ledgerDTO, PointDailyViewDTO pointDailyDataDTO, string serialNumber)
        {
            this.ledgerDTO = ledgerDTO;
            this.pointDailyDataDTO = pointDailyDataDTO;
            this.serialNumber = serialNumber;
        }

        public override void LoadData()
        {
            // The point is matched by PointDailyViewDTO.PointID, and its DeviceID and LocationID
            // then pick the equipment and bay shown in the header.
            var inspectionPoint = ledgerDTO.InspectionPointList.Find(a => string.Equals(a.ID, pointDailyDataDTO.PointID));
            var device = ledgerDTO.DeviceList.Find(a => string.Equals(a.ID, inspectionPoint.DeviceID));
            var location = ledgerDTO.LocationList.Find(a => string.Equals(a.ID, inspectionPoint.LocationID));

            view.SiteName = ledgerDTO.Name;
            view.Bay = location.Name;
            view.Equipment = device.Name;
            view.TestPoint = inspectionPoint.GetPointName();
            view.IsReadOnly = true;
            // Read-only is set both on the view and on the controller itself.
            IsReadOnly = true;

            var serviceResult = queryDeviceLedgerDailyService.GetPointInspectData(new LedgerID(ledgerDTO.ID), new PointID(inspectionPoint.ID), new DeviceID(serialNumber));
            if (serviceResult.IsSuccess)
            {
                pointInspectDataViewDTO = serviceResult.Data;

                // The point-wide total is shown as text, while each target's own totals are copied
                // further down.
                view.SumCount = pointInspectDataViewDTO.TotalCount.ToString();

                targetList = new List<TargetVO>();
                pointInspectDataViewDTO.TargetInspectDataViewList.ForEach(
                    target =>
                    {
                        var targetVO = new TargetVO
                        {
                            Name = target.TargetName,
                        };

                        target.TargetInspectDataList.ForEach(
                            data => {
                                // data.ID must be a decimal integer string, since int.Parse throws
                                // on anything else and stops the whole load.
                                var targetDetail = new TargetDetailVO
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
                                // Shot time is stored as text in yyyy-MM-dd HH:mm:ss form, which
                                // ShowTipMessage sorts as a string and parses back into a date.
                                targetDetail.targetEnvironment = new TargetEnvironment
                                {
                                    Distance = data.Distance,
                                    Humidity = data.Humidity,
                                    Temperature = data.Temperature,
                                    Weather = data.Weather,
                                    WindSpeed = data.WindSpeed,
                                    ShotDate = data.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss"),
                                };
                                // The detail list is created on the first record, so a target with
                                // no inspect data keeps a null list; ShowTipMessage checks for
                                // that.
                                if (targetVO.targetDetailVOs == null)
                                    targetVO.targetDetailVOs = new List<TargetDetailVO>();
                                targetVO.targetDetailVOs.Add(targetDetail);
                            }
                        );
                        targetVO.AttentionCount = target.AttentitionCount;
                        targetVO.CriticalDefectCount = target.CriticalDefectCount;
                        targetVO.EmergencyDefectCount = target.EmergencyDefectCount;
                        targetVO.GeneralDefectCount = target.GeneralDefectCount;
                        targetVO.NormalCount = target.NormalCount;
                        targetVO.SumCount = target.TotalCount;
                        targetList.Add(targetVO);
                    }
                );
                view.targetList = targetList;
            }
            else
            {
                // On failure the view gets an empty list, but the targetList field is not touched.
                view.targetList = new List<TargetVO>();
            }
        }

        /// <summary>
        /// The tip describes the record at position index + 1 among the target's records ordered by
        /// shot time. With three records and index 1, Count 3 is not greater than 2, so the tip is
        /// hidden. With index 0, the record at position 1 is shown.
        /// </summary>
        public override void ShowTipMessage(string targetName, int index)
        {
            var targetVO = targetList.Find(a => a.Name == targetName);
            if (targetVO != null && targetVO.targetDetailVOs!= null && targetVO.targetDetailVOs.Count > index + 1)
            {
                // Because ShotDate text is year-first with fixed-width fields, ordering the
                // strings also orders the records by time.
                var valueList = targetVO.targetDetailVOs.OrderBy(a => a.targetEnvironment?.ShotDate).ToList();
                var selectIndex = index + 1;

                view.TipShoudShow = true;
                var temp = valueList[selectIndex];
                // The stored text is parsed back and reformatted as yyyy.MM.dd HH:mm; a failed
                // parse leaves the default DateTime.
                DateTime.TryParse(temp.targetEnvironment.ShotDate, out DateTime _date);
                view.TipDate = _date.ToString("yyyy.MM.dd HH:mm");
                view.TipWindSpeed = temp.targetEnvironment.WindSpeed.ToString() + "m/s";
                // The temperature is converted from Kelvin by the current temperature converter
                // and shown with one decimal and a fixed ℃ suffix.
                view.TipTemperature = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(temp.targetEnvironment.Temperature).ToString("F1") +"℃";
                view.TipHumidity = temp.targetEnvironment.Humidity.ToString("0.00");
                view.TipDistance = temp.targetEnvironment.Distance.ToString() + "m";
                // The user's defect type takes precedence; the system's type is used only when the
                // user type is Unknown.
                var defectType = temp.UserDefectType;
                if (defectType == DefectType.Unknown)
                    defectType = temp.SystemDefectType;
                view.DefectResult = DefectTypeConvert.GetDefectDescribe(defectType);
            }
            else
            {
                view.TipShoudShow = false;
            }
        }

        public override void ExportPartData()
        {
            // The {0} in the localized file name template is replaced by site, bay, equipment and
            // point, joined with underscores.
            string saveFileName = LanguageUtil.GetLanguageStr("ResDefectStaticInfo").Replace("{0}", view.SiteName + "_" + view.Bay + "_" + view.Equipment + "_" + view.TestPoint);
            string appDocPath = view.ShowSaveFileDialog(saveFileName, LanguageUtil.GetLanguageStr("ResNeedSelectDir"), LanguageUtil.GetLanguageStr("ResSelectExcel"));

            // A null or empty path ends the export without writing anything.
            if (string.IsNullOrEmpty(appDocPath))
                return;

            List<TestPointStatisticsDataDTO> listPartExport = new List<TestPointStatisticsDataDTO>();
            // The first row carries the localized column titles, so the exporter receives the
            // header as an ordinary data row.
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
            // Adds one row per target with its counts as strings; when targetList is null, only
            // the header row is exported.
            targetList?.ForEach(a => {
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

            ExportExcelReportService exportExcelReportService = new ExportExcelReportService();
            var serviceResult = exportExcelReportService.Export(listPartExport, appDocPath);

            // The service result decides between the success notice and a failure notice that
            // carries the service's message.
            if (serviceResult.IsSuccess)
                view.ExportSucceed();
            else
                view.ExportFailed(serviceResult.Message);
        }

        public override InspectionItemRecordBaseController CreateTaskItemRecordController()
        {
            // The record list is built from the same ledger, point data and serial number this
            // controller was given.
            return new DeviceDailyRecordController(ledgerDTO, pointDailyDataDTO, serialNumber);
        }
    }
}
