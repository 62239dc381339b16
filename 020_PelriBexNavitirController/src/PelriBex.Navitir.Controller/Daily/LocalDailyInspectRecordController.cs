/*
 * Lists every stored daily inspection of one inspection point in a local ledger, read-only, with
 * one group per inspection. It can be built from a point summary, in which case LoadData fetches
 * that point's inspection data from the local query service. It can also be built from point
 * inspection data that is already loaded. LoadData fills the site, bay, equipment and point names
 * and the grouped record rows on the inherited view. CreateDataItemDetailController opens the
 * selected inspection, and CreateReportManagerController passes the ledger, point and query time
 * on to reporting.
 */
using PelriBex.Navitir.Controller.Main;
using PelriBex.Navitir.Controller.Report;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.TypeConverter;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Localization;
using NORVAVAN.PdmIR.Application.Task.DTO;
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Controller.Daily
{
    internal class LocalDailyInspectRecordController : LocalInspectionItemRecordController
    {
        private LedgerDTO ledgerDTO;
        private PointDailyViewDTO pointDailyViewDTO;
        /// <summary>
        /// Supplied by the second constructor or fetched in LoadData.
        /// CreateDataItemDetailController reads it, so with the first constructor LoadData must
        /// succeed first.
        /// </summary>
        private PointInspectDataViewDTO pointInspectDataViewDTO;
        /// <summary>
        /// Only stored here and handed to ReportManagerController; it does not filter the data
        /// loaded in this class.
        /// </summary>
        private QueryTime queryTime;
        private LocationDTO locationDTO;
        private DeviceDTO deviceDTO;
        private InspectionPointDTO inspectionPointDTO;
        private readonly QueryLocalLedgerDailyService queryLocalLedgerDailyService = new QueryLocalLedgerDailyService();

        public LocalDailyInspectRecordController(LedgerDTO ledgerDTO, PointDailyViewDTO pointDailyViewDTO, QueryTime queryTime)
        {
            // Both constructors set IsReadOnly, so this view is never editable.
            IsReadOnly = true;
            this.ledgerDTO = ledgerDTO;
            this.pointDailyViewDTO = pointDailyViewDTO;
            this.queryTime = queryTime;
        }
        public LocalDailyInspectRecordController(LedgerDTO ledgerDTO, PointInspectDataViewDTO pointInspectDataViewDTO, QueryTime queryTime)
        {
            IsReadOnly = true;
            this.ledgerDTO = ledgerDTO;
            this.pointInspectDataViewDTO = pointInspectDataViewDTO;
            this.queryTime = queryTime;
        }
        public override void LoadData()
        {
            // The fetch happens only while nothing is cached, so later LoadData calls reuse the
            // first result. If the service returns null, the field stays null and the view is left
            // unchanged.
            if (pointInspectDataViewDTO == null)
            {
                pointInspectDataViewDTO = queryLocalLedgerDailyService.GetPointInspectData(new LedgerID(ledgerDTO.ID), new PointID(pointDailyViewDTO.PointID));
                if (pointInspectDataViewDTO == null)
                    return;
            }
            //加载巡检点数据
            inspectionPointDTO = ledgerDTO.InspectionPointList.Find(p => string.Equals(p.ID, pointInspectDataViewDTO.PointID));
            // The point's LocationID and DeviceID must both match entries in the ledger, because
            // the names of both are read just below.
            locationDTO = ledgerDTO.LocationList.Find(loc => string.Equals(loc.ID, inspectionPointDTO.LocationID));
            deviceDTO = ledgerDTO.DeviceList.Find(dev => string.Equals(dev.ID, inspectionPointDTO.DeviceID));

            this.view.SiteName = ledgerDTO.Name;
            this.view.Bay = locationDTO.Name;
            this.view.Equipment = deviceDTO.Name;
            this.view.TestPoint = inspectionPointDTO.GetPointName();

            // Holds one list per inspection, and each list has one row per target of that
            // inspection.
            TaskPartRecordGroupListVO taskPartRecordGroup = new TaskPartRecordGroupListVO();
            foreach (InspectDataDTO inspectDataDTO in pointInspectDataViewDTO.InspectDataList)
            {
                TaskPartRecordListVO taskPartRecordListVO = new TaskPartRecordListVO();
                taskPartRecordListVO.TaskName = "";
                // An inspection with no targets still adds an empty list to the group, and that
                // list counts toward later Index values. For example, if the first inspection has
                // no targets, the next one is numbered "2".
                for (int index = 0; index < inspectDataDTO.TargetInspectDataList.Count; index++)
                {
                    TargetInspectDataDTO targetInspectDataDTO = inspectDataDTO.TargetInspectDataList[index];
                    // Temperatures are kept in kelvin and shown in the current local unit with one
                    // decimal. For example, 300.15 becomes "27.0" when the local unit is Celsius.
                    TaskPartRecordVO taskPartRecordVO = new TaskPartRecordVO
                    {
                        TaskDate = "",
                        TaskName = "",
                        TargetName = targetInspectDataDTO.Name,
                        SystemDefectType = DefectTypeConvert.GetDefectDescribe(targetInspectDataDTO.SystemDefectType),
                        UserDefectType = DefectTypeConvert.GetDefectDescribe(targetInspectDataDTO.UserDefectType),
                        MaxTemperature = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(targetInspectDataDTO.MaxTemperature).ToString("F1"),
                        MinTemperature= LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(targetInspectDataDTO.MinTemperature).ToString("F1")
                    };
                    // Only the first target row of an inspection carries its ID, number, shot time
                    // and look-data text, so these appear once per inspection. For example, with
                    // three targets, row one shows "1" and the date, and rows two and three show
                    // only target values.
                    if (index == 0)
                    {
                        taskPartRecordVO.ID = inspectDataDTO.ID;
                        // Count is read before this inspection's list is added to the group, so
                        // the first inspection is numbered "1".
                        taskPartRecordVO.Index = (taskPartRecordGroup.Count + 1).ToString();
                        taskPartRecordVO.TaskDate = inspectDataDTO.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                        taskPartRecordVO.LookTask = LanguageUtil.GetLanguageStr("ResLookData");
                    }
                    taskPartRecordListVO.Add(taskPartRecordVO);
                }
                taskPartRecordGroup.Add(taskPartRecordListVO);
            }
            this.view.TaskPartRecordGroup = taskPartRecordGroup;
        }

        public override DataItemDetailController CreateDataItemDetailController()
        {
            // Matches the view's selected row by ID. Only first rows carry an ID, so the lookup
            // expects one of those rows to be selected.
            InspectDataDTO inspectDataDTO = pointInspectDataViewDTO.InspectDataList.Find(a => string.Equals(a.ID, view.SelectTaskPartRecordVO.ID));
            return new LedgerDailyDataItemDetailController(ledgerDTO, inspectDataDTO);
        }

        public override ReportManagerController CreateReportManagerController()
        {
            // Takes the point ID from whichever source the constructor received. pointDailyViewDTO
            // is null only when the second constructor was used.
            return new ReportManagerController(ledgerDTO.ID, pointDailyViewDTO == null ? pointInspectDataViewDTO.PointID : pointDailyViewDTO.PointID, queryTime);
        }
    }
}
