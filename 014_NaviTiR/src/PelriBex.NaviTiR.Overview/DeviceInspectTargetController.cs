/*
 * Shows the inspection records that a scanning device holds for one ledger inspection point, and
 * syncs that device's daily data into local storage. LoadData queries the records by ledger,
 * point, query date and device serial number, then fills the view with names, defect statistics,
 * per-target details and a record list. The data it keeps in pointInspectDataViewDTO and
 * inspectDataModels is later read by Edit, the Excel export and the detail-controller factory, so
 * LoadData must run before them. SysLedgerDaily checks the device's inspection points and then
 * opens either a whole-ledger sync or a sync of only the points the user selects.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.Report;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.Utils;
using PelriBex.LanguageUtils;
using PelriBex.NaviTiR.Converter;
using PelriBex.NaviTiR.ViewModel.Device;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.DTO;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Service.Report;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using PelriBex.NaviTiR.ViewModel.Overview.Model;
using PelriBex.Navitir.TypeConverter;
using DeviceDTO = NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO;
using ColorConverter = PelriBex.NaviTiR.Converter.ColorConverter;

namespace PelriBex.NaviTiR.Overview
{
    /// <summary>
    /// 设备端扫码巡检 目标 Controller
    /// </summary>
    public class DeviceInspectTargetController : InspectTargetBaseController
    {
        /// <summary>
        /// Used only by SysLedgerDaily; whether its Check call succeeds decides between the
        /// whole-ledger sync and the point-selection dialog.
        /// </summary>
        CheckInspectPointCountService checkInspectPointCountService = new CheckInspectPointCountService();


        /// <summary>
        /// 查询设备端现场台账日常数据服务
        /// </summary>
        private QueryDeviceLedgerDailyService queryDeviceLedgerDailyService;

        /// <summary>
        /// 视图数据列表
        /// </summary>
        private List<InspectDataModel> inspectDataModels;

        /// <summary>
        /// 巡检点巡检数据DTO
        /// </summary>
        PointInspectDataViewDTO pointInspectDataViewDTO;

        /// <summary>
        /// The serial number of this device identifies it in the daily-data query, both sync paths
        /// and every child controller created here; Model is also sent on sync.
        /// </summary>
        private DeviceDTO deviceDTO;

        /// <summary>
        /// Assigned only when the point-count check fails, and read by GetInspectionPointDTOList,
        /// so that method depends on SysLedgerDaily having set it first.
        /// </summary>
        private InspectionPointInfoDTO inspectionPointInfoDTO;

        /// <summary>
        /// Replaced with the user's selected points just before SynLedgerPointDaily reads it to
        /// build the point ID list.
        /// </summary>
        List<InspectionPointDTO> inspectionPointDTOList = new List<InspectionPointDTO>();

        /// <summary>
        /// Set by ExportExcel from the save dialog and read by ExportDefectStatisticsReport, which
        /// the wait form calls without arguments, so the path travels through this field.
        /// </summary>
        private string exportPath;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ledgerDTO"></param>
        /// <param name="pointDTO"></param>
        /// <param name="deviceDTO"></param>
        public DeviceInspectTargetController(LedgerDTO ledgerDTO, InspectionPointDTO pointDTO, DeviceDTO deviceDTO) : base(ledgerDTO, pointDTO)
        {
            this.deviceDTO = deviceDTO;
            queryDeviceLedgerDailyService = new QueryDeviceLedgerDailyService();
        }

        /// <summary>
        /// 获取处理数据
        /// </summary>
        public override void LoadData()
        {
            // TemplateStatus is produced by casting the hash code of the template's State, so the
            // two types must agree by numeric value.
            if (this.pointDTO.Template == null)
            {
                view.TemplateStatus = TemplateStatus.NoTemplate;
            }
            else
            {
                view.TemplateStatus = (TemplateStatus)pointDTO.Template.State.GetHashCode();
            }

            this.view.SysVisibility = Visibility.Visible;

            this.view.ExportReportVisibility = Visibility.Collapsed;

            // Device and location are matched by ID in the ledger's lists; List.Find returns null
            // when nothing matches, and the Name reads below would then throw, so the point's
            // DeviceID and LocationID must exist in this ledger.
            NORVAVAN.PdmIR.Application.Ledger.DTO.DeviceDTO localLedgerDTO = this.ledgerDTO.DeviceList.Find(a => string.Equals(a.ID, pointDTO.DeviceID));
            LocationDTO localLocationDTO = this.ledgerDTO.LocationList.Find(a => string.Equals(a.ID, pointDTO.LocationID));
            this.view.BayName = localLocationDTO.Name;
            this.view.DeviceName = localLedgerDTO.Name;
            this.view.InspectPointName = this.pointDTO.GetPointName();
            // For a bay "B1", a device "T1" and a point "P3", LedgerInfo becomes "B1 / T1 / P3".
            this.view.LedgerInfo = this.view.BayName + " / " + this.view.DeviceName + " / " + this.view.InspectPointName;

            // An empty statistics model is the default, so the view still receives one when the
            // query returns no records.
            DefectStatisticalModel localDefectStatisticalModel = new DefectStatisticalModel();
            // QueryDateTime comes from the base controller; the device is addressed by its serial
            // number rather than an ID.
            AppServiceResult<PointInspectDataViewDTO> result = this.queryDeviceLedgerDailyService.GetPointInspectData(new LedgerID(this.ledgerDTO.ID), new PointID(this.pointDTO.ID), this.QueryDateTime, new DeviceID(deviceDTO.SerialNumber));

            // Only a successful call that returns at least one inspection record takes this
            // branch; a failed call, null data, a null list and an empty list all go to the else
            // branch.
            if (result.IsSuccess && result.Data != null && result.Data.InspectDataList != null && result.Data.InspectDataList.Count > 0)
            {
                this.pointInspectDataViewDTO = result.Data;

                localDefectStatisticalModel = new DefectStatisticalModel()
                {
                    AttentionCount = this.pointInspectDataViewDTO.AttentitionCount,
                    CriticalDefectCount = this.pointInspectDataViewDTO.CriticalDefectCount,
                    EmergencyDefectCount = this.pointInspectDataViewDTO.EmergencyDefectCount,
                    GeneralDefectCount = this.pointInspectDataViewDTO.GeneralDefectCount,
                    NormalCount = this.pointInspectDataViewDTO.NormalCount
                };
                this.view.InspectDataCount = this.pointInspectDataViewDTO.InspectDataList.Count;

                // GetTarget and GetRecord both read pointInspectDataViewDTO, so the assignment
                // above must happen before these calls.
                this.targetList = this.GetTarget();
                this.view.TargetList = this.targetList;

                this.inspectDataModels = this.GetRecord();
                this.view.InspectDataList = this.inspectDataModels;

                this.view.IconEmptyVisibility = Visibility.Collapsed;

                this.view.ChartVisibility = Visibility.Visible;
            }
            else
            {
                this.view.InspectDataCount = 0;
                // Stores whatever the call returned, which here can be null or a DTO with no
                // records; Edit and CreateLedgerDailyDataItemEditController later search this
                // field.
                this.pointInspectDataViewDTO = result.Data;
                this.targetList = new List<TargetVO>();
                this.view.TargetList = this.targetList;
                this.inspectDataModels = new List<InspectDataModel>();
                this.view.InspectDataList = this.inspectDataModels;
                this.view.IconEmptyVisibility = Visibility.Visible;
                this.view.ChartVisibility = Visibility.Collapsed;
            }
            // Assigned after both branches so the statistics shown always match the latest load.
            this.view.DefectStatistical = localDefectStatisticalModel;
        }

        /// <summary>
        /// 获取巡检记录列表
        /// </summary>
        /// <returns></returns>
        private List<InspectDataModel> GetRecord()
        {
            // Called only from LoadData's data branch, where the inspection list is known to be
            // non-null and non-empty, so the empty icon is always collapsed here.
            List<InspectDataModel> localInspectDataModelList = new List<InspectDataModel>();

            this.view.InspectDataCount = this.pointInspectDataViewDTO.InspectDataList.Count;
            this.view.IconEmptyVisibility = this.pointInspectDataViewDTO.InspectDataList.Count > 0
                ? Visibility.Collapsed
                : Visibility.Visible;

            // Records are listed newest first, and Index follows that order starting at 1: records
            // shot at 10:00, 11:00 and 12:00 get indexes 3, 2 and 1.
            foreach (InspectDataDTO inspectDataDTO in this.pointInspectDataViewDTO.InspectDataList.OrderByDescending(a => a.ShotDateTime))
            {
                var model = new InspectDataModel();
                model.Index = localInspectDataModelList.Count + 1;
                model.ID = inspectDataDTO.ID;

                model.InspectDate = inspectDataDTO.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                model.UpdateDate = inspectDataDTO.ModifiedDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                model.SystemDefect = DefectTypeConvert.GetDefectDescribe(inspectDataDTO.SystemDefectResult);
                model.SystemDefectColor = ColorConverter.GetDefectColor(inspectDataDTO.SystemDefectResult);
                // A user result of 0 shows the ResUnknow text in the ThemeColor5 brush, and the
                // final result falls back to the system verdict; any other user result overrides
                // the system one for DefectResult and its colour.
                if (inspectDataDTO.UserDefectResult == 0)
                {
                    model.UserDefect = LanguageUtil.GetLanguageStr("ResUnknow");
                    model.UserDefectColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor5");
                    model.DefectResult = model.SystemDefect;
                    model.DefectResultColor = model.SystemDefectColor;
                }
                else
                {
                    model.UserDefect = DefectTypeConvert.GetDefectDescribe(inspectDataDTO.UserDefectResult);
                    model.UserDefectColor = ColorConverter.GetDefectColor(inspectDataDTO.UserDefectResult);
                    model.DefectResult = model.UserDefect;
                    model.DefectResultColor = model.UserDefectColor;
                }

                // The delete control is hidden for every record read from the device.
                model.DeleteVisibility = Visibility.Collapsed;

                localInspectDataModelList.Add(model);
            }

            return localInspectDataModelList;
        }

        /// <summary>
        /// 获取目标列表
        /// </summary>
        /// <returns></returns>
        private List<TargetVO> GetTarget()
        {
            // Reads TargetInspectDataViewList and each target's TargetInspectDataList without null
            // checks, so the service must return both lists whenever records exist.
            List<TargetVO> list = new List<TargetVO>();

            this.view.InspectDataCount = this.pointInspectDataViewDTO.InspectDataList.Count;

            foreach (TargetInspectDataViewDTO tidp in this.pointInspectDataViewDTO.TargetInspectDataViewList)
            {
                var vo = new TargetVO();
                vo.ID = tidp.TargetID;
                vo.Name = tidp.TargetName;
                vo.IsDeleted = tidp.IsDeleted;
                vo.EmergencyDefectCount = tidp.EmergencyDefectCount;
                vo.CriticalDefectCount = tidp.CriticalDefectCount;
                vo.GeneralDefectCount = tidp.GeneralDefectCount;
                vo.AttentionCount = tidp.AttentitionCount;
                vo.NormalCount = tidp.NormalCount;
                vo.SumCount = tidp.TotalCount;
                vo.targetDetailVOs = new List<TargetDetailVO>();
                foreach (TargetInspectDataDTO td in tidp.TargetInspectDataList)
                {
                    var tdvo = new TargetDetailVO();
                    tdvo.InspectDataID = td.InspectDataID;
                    // int.Parse throws a FormatException unless the detail ID is integer text, for
                    // example "12".
                    tdvo.ID = int.Parse(td.ID);
                    tdvo.Name = td.Name;
                    tdvo.Max = td.MaxTemperature;
                    tdvo.Min = td.MinTemperature;
                    tdvo.SystemDefectType = td.SystemDefectType;
                    tdvo.SystemDefectText = td.SystemDefectText;
                    tdvo.UserDefectType = td.UserDefectType;
                    tdvo.UserDefectText = td.UserDefectText;
                    // Weather, wind, temperature, humidity, distance and the shot time are copied
                    // into a separate environment object; the shot time is formatted with the same
                    // pattern for both the environment object and the detail.
                    tdvo.targetEnvironment = new TargetEnvironment();
                    tdvo.targetEnvironment.Weather = td.Weather;
                    tdvo.targetEnvironment.WindSpeed = td.WindSpeed;
                    tdvo.targetEnvironment.Temperature = td.Temperature;
                    tdvo.targetEnvironment.Humidity = td.Humidity;
                    tdvo.targetEnvironment.Distance = td.Distance;
                    tdvo.targetEnvironment.ShotDate = td.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                    tdvo.ShotDate = td.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                    vo.targetDetailVOs.Add(tdvo);
                }
                list.Add(vo);
            }

            return list;
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        public override void ExportExcel()
        {
            // The file name joins the localized record label, the bay name and the device name
            // with underscores and adds ".xlsx"; the names come from the last LoadData.
            string exportFileName = LanguageUtil.GetLanguageStr("ResInspectionRecord") + "_" + this.view.BayName + "_" + this.view.DeviceName+".xlsx";
            string title = LanguageUtil.GetLanguageStr("ResExportInspectionRecord");
            exportPath = this.view.ShowSaveFileDialog(exportFileName, title, LanguageUtil.GetLanguageStr("ResSelectExcel"));

            // A cancelled dialog leaves the path null or empty, and the export is skipped with no
            // message.
            if (string.IsNullOrEmpty(exportPath))
            {
                return;
            }

            // The export runs inside the wait form with a localized progress text, and the chosen
            // path reaches it through exportPath.
            this.view.ShowWaitForm(ExportDefectStatisticsReport, LanguageUtil.GetLanguageStr("ResExportIng"));
        }

        /// <summary>
        /// Exports the displayed rows in their displayed order, newest first with 1-based indexes,
        /// keeping the text columns and dropping the colours; when LoadData has not run,
        /// inspectDataModels is null and nothing is exported or shown.
        /// </summary>
        private void ExportDefectStatisticsReport()
        {
            if (this.inspectDataModels != null)
            {
                List<InspectDataDefectDTO> inspectDataDefectDTOs = new List<InspectDataDefectDTO>();

                this.inspectDataModels.ForEach(item =>
                {
                    inspectDataDefectDTOs.Add(new InspectDataDefectDTO()
                    {
                        Index = item.Index,
                        InspectDate = item.InspectDate,
                        UpdateDate = item.UpdateDate,
                        DefectResult = item.DefectResult,
                        UserDefect = item.UserDefect,
                        SystemDefect = item.SystemDefect,
                    });
                });

                ExportInspectDataService exportInspectDataService = new ExportInspectDataService();

                AppServiceResult result = exportInspectDataService.Export(inspectDataDefectDTOs, exportPath);

                if (result.IsSuccess)
                {
                    this.view.ShowMessage(LanguageUtil.GetLanguageStr("ResExportSucess"));
                }
                else
                {
                    // The "{0}" placeholder in the localized error text is replaced with the
                    // service's failure message.
                    this.view.ShowMessage(LanguageUtil.GetLanguageStr("ResExportError").Replace("{0}", result.Message));
                }
            }
        }

        public override void Delete(InspectDataModel model)
        {

        }


        public void SysLedgerDaily()
        {
            // A successful check leads straight to syncing the whole ledger; otherwise the
            // returned point info drives a selection dialog, and cancelling it ends the sync with
            // nothing done.
            AppServiceResult<InspectionPointInfoDTO> appResult = checkInspectPointCountService.Check(new LedgerID(ledgerDTO.ID),new DeviceID(deviceDTO.SerialNumber));

            if (appResult.IsSuccess)
            {
                SynLedgerDaily();
                return;
            }

            inspectionPointInfoDTO = appResult.Data;
            var vm = new SelectLedgerDeviceViewModel(inspectionPointInfoDTO);
            bool ok = view.ShowSelectLedgerDeviceForm(vm);
            if (ok)
            {
                // The IDs the user picked in the dialog are turned back into point DTOs before the
                // point-level sync reads this field.
                this.inspectionPointDTOList = GetInspectionPointDTOList(vm.GetSelectInspectPointIDList());
                SynLedgerPointDaily();
            }
        }

        private void SynLedgerDaily()
        {
            // The whole-ledger sync sends a single entry that pairs the ledger ID with this
            // device's serial number and model, under the localized device-store name.
            List<SynDeviceDailyVO> synDailyVOList = new List<SynDeviceDailyVO>();
            synDailyVOList.Add(new SynDeviceDailyVO()
            {
                ID = ledgerDTO.ID,
                Name = LanguageUtil.GetLanguageStr("ResDeviceStore"),
                DeviceSerialNumber = deviceDTO.SerialNumber,
                DeviceModel = deviceDTO.Model,
            });


            SynDailyToLocalController controller = new SynDailyToLocalController(synDailyVOList, LanguageUtil.GetLanguageStr("ResSyncFromDevice"));
            view.OpenSynDailyForm(controller);
        }

        private void SynLedgerPointDaily()
        {
            // Each selected point's ID is wrapped in a PointID for the point-level sync
            // controller.
            var pointIDs = new List<PointID>();
            this.inspectionPointDTOList.ForEach(a => pointIDs.Add(new PointID(a.ID)));

            var synDailyVO = new SynDeviceDailyVO()
            {
                ID = ledgerDTO.ID,
                Name = LanguageUtil.GetLanguageStr("ResDeviceStore"),
                DeviceSerialNumber = deviceDTO.SerialNumber,
                DeviceModel = deviceDTO.Model,
            };

            var controller = new SynDevicePointDailyToLocalController(synDailyVO, pointIDs);

            view.OpenSynDailyForm(controller);

        }

        private List<InspectionPointDTO> GetInspectionPointDTOList(List<string> inspectionPointIDList)
        {
            // New points are kept only when their ID is in the selection (ordinal string match),
            // while points that already exist locally are always added after them; with new points
            // A and B, selection [B] and local point C, the result is [B, C].
            var inspectionPointDTOList = new List<InspectionPointDTO>();

            inspectionPointInfoDTO.NewInspectionPointList.ForEach(a =>
            {
                if (inspectionPointIDList.Exists(b => string.Equals(b, a.ID)))
                {
                    inspectionPointDTOList.Add(a);
                }
            });

            inspectionPointInfoDTO.LocalExistInspectionPointList.ForEach(a =>
            {
                inspectionPointDTOList.Add(a);
            });

            return inspectionPointDTOList;
        }

        public override PointTemplateController CreatePointTemplateController()
        {
            // The template controller is keyed by this device's serial number plus the ledger and
            // point IDs.
            return new DevicePointTemplateController(deviceDTO.SerialNumber, ledgerDTO.ID, pointDTO.ID);
        }

        public override void Edit(string id)
        {
            // Looks up the record by ID in the data from the last LoadData; List.Find returns null
            // when no record matches, and that null is passed to the detail controller.
            InspectDataDTO inspectDataDTO = this.pointInspectDataViewDTO.InspectDataList.Find(a => string.Equals(a.ID, id));

            var controller = new DeviceDailyRecordDetailController(ledgerDTO, inspectDataDTO, deviceDTO.SerialNumber);

            this.view.OpenDataItemDetailForm(controller);
        }

        /// <summary>
        /// 设备数据不在界面上生成报告（ExportReportVisibility为Collapsed），报告取本地同一台账测点的数据
        /// </summary>
        public override Navitir.Controller.Report.ReportManagerController CreateReportManagerController()
        {
            return new Navitir.Controller.Report.ReportManagerController(ledgerDTO.ID, pointDTO.ID, QueryDateTime);
        }

        public override DataItemDetailController CreateLedgerDailyDataItemEditController(string id)
        {
            // Performs the same lookup as Edit, but returns the detail controller to the caller
            // instead of opening the form.
            InspectDataDTO inspectDataDTO = pointInspectDataViewDTO.InspectDataList.Find(a => string.Equals(a.ID, id));

            var controller = new DeviceDailyRecordDetailController(ledgerDTO, inspectDataDTO, deviceDTO.SerialNumber);

            return controller;
        }
    }
}
