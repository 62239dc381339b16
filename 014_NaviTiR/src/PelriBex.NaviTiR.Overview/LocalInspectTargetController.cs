/*
 * Shows and manages the locally stored inspection records of one inspection point in a ledger.
 * LoadData resolves the point's location and device names and queries statistics for
 * QueryDateTime. It fills the view with defect counts, a per-target breakdown and a newest-first
 * record list, or with empty lists and the empty icon when no records return. Export reads the
 * rows kept in inspectDataModels, while delete and edit look records up by ID in the fetched
 * pointInspectionDataDTO and call LoadData again after a successful change. The factory overrides
 * pass ledger and point on to template, edit and report controllers.
 */
using PelriBex.NaviTiR.Converter;
using PelriBex.NaviTiR.Event;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.ViewModel.Overview;
using PelriBex.NaviTiR.ViewModel.Overview.Model;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.TypeConverter;
using PelriBex.Navitir.Types;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.DTO;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Service.Report;
using NORVAVAN.PdmIR.Application.Statistics.DTO;
using NORVAVAN.PdmIR.Application.Statistics.Service;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MessageBoxResult = PelriBex.NaviTiR.Base.MessageBoxResult;

namespace PelriBex.NaviTiR.Overview
{
    public class LocalInspectTargetController : InspectTargetBaseController
    {
        QueryStatisticsService queryStatisticsService;

        /// <summary>
        /// Holds the last successful query result, or an empty DTO after a load with no data.
        /// Delete and edit find records in it by ID.
        /// </summary>
        PointInspectionDataDTO pointInspectionDataDTO;

        /// <summary>
        /// The rows last shown. Export writes them in this order, so the spreadsheet matches the
        /// screen.
        /// </summary>
        List<InspectDataModel> inspectDataModels;

        /// <summary>
        /// Set by ExportExcel before the background export runs, which then reads it.
        /// </summary>
        string exportPath;

        public LocalInspectTargetController(LedgerDTO ledgerDTO, InspectionPointDTO pointDTO) : base(ledgerDTO, pointDTO)
        {
            queryStatisticsService = new QueryStatisticsService();
        }

        public override void LoadData()
        {
            // Reset first so that a failed or empty query leaves no records from an earlier load
            // for Delete or Edit to find.
            pointInspectionDataDTO = new PointInspectionDataDTO();

            if (pointDTO.Template == null)
            {
                view.TemplateStatus = Navitir.Controller.VO.Main.TemplateStatus.NoTemplate;
            }
            else
            {
                // The template state is cast through its integer value, so both enums must share
                // the same numbering.
                view.TemplateStatus = (Navitir.Controller.VO.Main.TemplateStatus)pointDTO.Template.State.GetHashCode();
            }

            // Device and location are matched by ID with exact string equality. The header then
            // shows them as "location / device / point".
            var device = ledgerDTO.DeviceList.Find(a => string.Equals(a.ID, pointDTO.DeviceID));
            var location = ledgerDTO.LocationList.Find(a => string.Equals(a.ID, pointDTO.LocationID));

            view.BayName = location.Name;
            view.DeviceName = device.Name;
            view.InspectPointName = pointDTO.GetPointName();
            view.LedgerInfo = view.BayName + " / " + view.DeviceName + " / " + view.InspectPointName;

            DefectStatisticalModel defectStatisticalModel = new DefectStatisticalModel();
            AppServiceResult<PointInspectionDataDTO> result = queryStatisticsService.GetPointInspectionData(new LedgerID(ledgerDTO.ID), new PointID(pointDTO.ID), QueryDateTime);

            // Data counts only when the call succeeded and returned at least one record. An empty
            // list takes the else branch, where the freshly created defect model is kept.
            if (result.IsSuccess && result.Data != null && result.Data.InspectionDataList != null && result.Data.InspectionDataList.Count > 0)
            {
                pointInspectionDataDTO = result.Data;
                defectStatisticalModel = new DefectStatisticalModel()
                {
                    AttentionCount = pointInspectionDataDTO.AttentionCount,
                    CriticalDefectCount = pointInspectionDataDTO.CriticalDefectCount,
                    EmergencyDefectCount = pointInspectionDataDTO.EmergencyDefectCount,
                    GeneralDefectCount = pointInspectionDataDTO.GeneralDefectCount,
                    NormalCount = pointInspectionDataDTO.NormalCount
                };
                view.InspectDataCount = pointInspectionDataDTO.InspectionDataList.Count;

                // Both builders read pointInspectionDataDTO, so it must be assigned before they
                // run.
                targetList = GetTarget();
                view.TargetList = targetList;
                inspectDataModels = GetRecord();
                view.InspectDataList = inspectDataModels;
                view.IconEmptyVisibility = Visibility.Collapsed;
                view.ChartVisibility = Visibility.Visible;
            }
            else
            {
                view.InspectDataCount = 0;
                targetList = new List<TargetVO>();
                view.TargetList = targetList;
                inspectDataModels = new List<InspectDataModel>();
                view.InspectDataList = inspectDataModels;
                view.IconEmptyVisibility = Visibility.Visible;
                view.ChartVisibility = Visibility.Collapsed;

            }
            view.DefectStatistical = defectStatisticalModel;
        }

        /// <summary>
        /// Turns each record into a row, newest shot first. Index is the 1-based position after
        /// sorting: records shot on Monday, Wednesday and Tuesday get indexes Wednesday=1,
        /// Tuesday=2, Monday=3.
        /// </summary>
        List<InspectDataModel> GetRecord()
        {
            List<InspectDataModel> inspectDataModels = new List<InspectDataModel>();

            foreach (var model in pointInspectionDataDTO.InspectionDataList.OrderByDescending(a => a.ShotDateTime))
            {
                InspectDataModel inspectDataModel = new InspectDataModel();
                inspectDataModel.Index = inspectDataModels.Count + 1;
                inspectDataModel.ID = model.ID;
                inspectDataModel.InspectDate = model.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                inspectDataModel.UpdateDate = model.ModifiedDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                inspectDataModel.SystemDefect = DefectTypeConvert.GetDefectDescribe(model.SystemDefectResult);
                inspectDataModel.SystemDefectColor = ColorConverter.GetDefectColor(model.SystemDefectResult);

                // With no user verdict (Unknown), the row's final result and color come from the
                // system result. Any other user verdict overrides it.
                if (model.UserDefectResult == Navitir.Types.DefectType.Unknown)
                {
                    inspectDataModel.UserDefect = LanguageUtil.GetLanguageStr("ResUnknow");
                    inspectDataModel.UserDefectColor = ResourceUtil.GetResource<System.Windows.Media.SolidColorBrush>("Generic.xaml", "ThemeColor5");
                    inspectDataModel.DefectResult = inspectDataModel.SystemDefect;
                    inspectDataModel.DefectResultColor = inspectDataModel.SystemDefectColor;
                }
                else
                {
                    inspectDataModel.UserDefect = DefectTypeConvert.GetDefectDescribe(model.UserDefectResult);
                    inspectDataModel.UserDefectColor = ColorConverter.GetDefectColor(model.UserDefectResult);
                    inspectDataModel.DefectResult = inspectDataModel.UserDefect;
                    inspectDataModel.DefectResultColor = inspectDataModel.UserDefectColor;
                }
                inspectDataModel.DeleteVisibility = Visibility.Visible;
                inspectDataModels.Add(inspectDataModel);
            }
            return inspectDataModels;
        }

        /// <summary>
        /// Builds one TargetVO per target statistics entry, each with one detail per inspection of
        /// that target. Each detail copies the temperatures, both defect verdicts and the shooting
        /// conditions.
        /// </summary>
        List<TargetVO> GetTarget()
        {
            List<TargetVO> targetVOs = new List<TargetVO>();
            view.InspectDataCount = pointInspectionDataDTO.InspectionDataList.Count;
            foreach (var w in pointInspectionDataDTO.TargetInspectionStatisticsList)
            {
                TargetVO targetVO = new TargetVO();
                targetVO.ID = w.TargetID;
                targetVO.Name = w.TargetName;
                targetVO.IsDeleted = w.IsDeleted;
                targetVO.EmergencyDefectCount = w.EmergencyDefectCount;
                targetVO.CriticalDefectCount = w.CriticalDefectCounts;
                targetVO.GeneralDefectCount = w.GeneralDefectCount;
                targetVO.AttentionCount = w.AttentionCount;
                targetVO.NormalCount = w.NormalCount;
                targetVO.SumCount = w.TotalCount;
                targetVO.targetDetailVOs = new List<TargetDetailVO>();

                foreach (var m in w.TargetInspectionDataList)
                {
                    TargetDetailVO targetDetailVO = new TargetDetailVO();
                    targetDetailVO.InspectDataID = m.InspectDataID;
                    // int.Parse needs m.ID to be an integer string. Anything else throws
                    // FormatException and stops LoadData.
                    targetDetailVO.ID = int.Parse(m.ID);
                    targetDetailVO.Name = m.Name;
                    targetDetailVO.Max = m.MaxTemperature;
                    targetDetailVO.Min = m.MinTemperature;
                    targetDetailVO.SystemDefectType = m.SystemDefectType;
                    targetDetailVO.SystemDefectText = m.SystemDefectText;
                    targetDetailVO.UserDefectType = m.UserDefectType;
                    targetDetailVO.UserDefectText = m.UserDefectText;
                    targetDetailVO.targetEnvironment = new TargetEnvironment();
                    targetDetailVO.targetEnvironment.Weather = m.Weather;
                    targetDetailVO.targetEnvironment.WindSpeed = m.WindSpeed;
                    targetDetailVO.targetEnvironment.Temperature = m.Temperature;
                    targetDetailVO.targetEnvironment.Humidity = m.Humidity;
                    targetDetailVO.targetEnvironment.Distance = m.Distance;
                    // Times use the 24-hour pattern, so 2:05 pm gives a time part of 14:05:00.
                    targetDetailVO.targetEnvironment.ShotDate = m.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                    targetDetailVO.ShotDate = m.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                    targetVO.targetDetailVOs.Add(targetDetailVO);
                }
                targetVOs.Add(targetVO);
            }
            return targetVOs;
        }

        public override void ExportExcel()
        {
            // The default file name joins the localized prefix, bay and device names with
            // underscores: prefix R, bay B1 and device D2 give R_B1_D2.xlsx.
            string initialFile = LanguageUtil.GetLanguageStr("ResInspectionRecord") + "_"
                + view.BayName + "_"
                + view.DeviceName + ".xlsx";

            string selectFile = LanguageUtil.GetLanguageStr("ResExportInspectionRecord");
            exportPath = view.ShowSaveFileDialog(
                initialFile,
                selectFile,
                LanguageUtil.GetLanguageStr("ResSelectExcel"));

            // A null or empty path stops here without exporting. Otherwise the export runs under
            // ShowWaitForm with a progress message.
            if (string.IsNullOrEmpty(exportPath))
            {
                return;
            }

            view.ShowWaitForm(ExportDefectStatisticsReport, LanguageUtil.GetLanguageStr("ResExportIng"));
        }

        /// <summary>
        /// Maps the displayed rows one-to-one to InspectDataDefectDTOs, keeping their index and
        /// texts, then shows either success or the service's message. Nothing happens when no load
        /// has set inspectDataModels yet.
        /// </summary>
        void ExportDefectStatisticsReport()
        {
            if (inspectDataModels != null)
            {
                var list = new List<InspectDataDefectDTO>();

                inspectDataModels.ForEach(item =>
                {
                    list.Add(new InspectDataDefectDTO
                    {
                        Index = item.Index,
                        InspectDate = item.InspectDate,
                        UpdateDate = item.UpdateDate,
                        DefectResult = item.DefectResult,
                        UserDefect = item.UserDefect,
                        SystemDefect = item.SystemDefect
                    });
                });

                var result = new ExportInspectDataService().Export(list, exportPath);

                if (result.IsSuccess)
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResExportSucess"));
                    return;
                }
                else
                {
                    view.ShowMessage(result.Message);
                }
            }
        }

        /// <summary>
        /// After confirmation, finds the record by the row's ID and deletes it through the local
        /// daily service. It then publishes DeleteInspectDataEvent with the record ID so other
        /// views can update, and reloads. On failure only a message is shown and the view stays as
        /// it was.
        /// </summary>
        public override void Delete(InspectDataModel model)
        {
            if (view.ShowQuestion(LanguageUtil.GetLanguageStr("ResDeleteSure")) == MessageBoxResult.OK)
            {
                var inspectDataDTO = pointInspectionDataDTO.InspectionDataList.Find(a => string.Equals(a.ID, model.ID));
                DeleteLocalLedgerDailyService service = new DeleteLocalLedgerDailyService();
                var result = service.Delete(inspectDataDTO);

                if (result.IsSuccess)
                {
                    PelriBex.EventBus.EventBus.Current.Publish(new DeleteInspectDataEvent(inspectDataDTO.ID));
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeleteSucess"));
                    LoadData();
                }
                else
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeleteFailed"));
                }
            }
        }
        /// <summary>
        /// Passes the same ledger and point to the local template controller, with true as its
        /// third argument.
        /// </summary>
        public override Navitir.Controller.Ledger.PointTemplateController CreatePointTemplateController()
        {
            return new NaviTiR.Controller.Ledger.DeviceTemplateLocalController(ledgerDTO, pointDTO, true);
        }

        /// <summary>
        /// Reloads only when the detail form returns true, so cancelling keeps the current view.
        /// </summary>
        public override void Edit(string id)
        {
            DataItemDetailController controller = CreateLedgerDailyDataItemEditController(id);
            if (view.OpenDataItemDetailForm(controller))
            {
                LoadData();
            }
        }
        public override DataItemDetailController CreateLedgerDailyDataItemEditController(string id)
        {
            // The record is looked up in the data of the last load. An ID absent from that data
            // gives a null dataDTO.
            InspectDataDTO dataDTO = pointInspectionDataDTO.InspectionDataList.Find(a => string.Equals(a.ID, id));
            return new NaviTiR.Controller.Daily.LedgerDailyDataItemEditController(ledgerDTO, dataDTO);
        }

        /// <summary>
        /// The report controller receives the same ledger, point and QueryDateTime, so it queries
        /// with the same date setting as this view.
        /// </summary>
        public override Navitir.Controller.Report.ReportManagerController CreateReportManagerController()
        {
            return new Navitir.Controller.Report.ReportManagerController(ledgerDTO.ID, pointDTO.ID, QueryDateTime);
        }
    }
}
