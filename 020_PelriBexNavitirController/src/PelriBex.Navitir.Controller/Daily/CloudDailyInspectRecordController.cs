/*
 * Fills a read-only inspection-record view for one test point from cloud ledger data. LoadData
 * fetches the point's inspection data through the cloud daily service unless the constructor
 * already supplied it. It then resolves the site, bay, equipment and point names from the ledger
 * and builds one record group per inspection, with one row per target.
 * CreateDataItemDetailController later uses the same cached inspection data to open the detail of
 * the selected row.
 */
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Localization;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System;

namespace PelriBex.Navitir.Controller.Daily
{
    public class CloudDailyInspectRecordController : Main.InspectionItemRecordBaseController
    {

        /// <summary>
        /// Ledger that holds the inspection point, location and device lists used to resolve names
        /// for the view header.
        /// </summary>
        private LedgerDTO ledgerDTO;
        readonly QueryCloudLedgerDailyService queryCloudLedgerDailyService = new QueryCloudLedgerDailyService();
        private PointInspectDataViewDTO pointInspectDataViewDTO;
        private PointDailyViewDTO pointDailyViewDTO;

        /// <summary>
        /// The service call runs only while pointInspectDataViewDTO is still unset. After a
        /// successful load the result is cached, so later calls reuse it.
        /// </summary>
        public override void LoadData()
        {
            // 获取点检数据
            if (pointInspectDataViewDTO is null)
            {
                AppServiceResult<PointInspectDataViewDTO> appServiceResult =
                    queryCloudLedgerDailyService.GetPointInspectData(new LedgerID(ledgerDTO.ID),
                    new PointID(pointDailyViewDTO.PointID));
                if (appServiceResult.IsSuccess)
                {
                    pointInspectDataViewDTO = appServiceResult.Data;
                }
                else
                {
                    // On failure a CloudLoad daily event is published and the method returns
                    // before touching the view, so the view keeps whatever it showed before.
                    PelriBex.EventBus.EventBus.Current.Publish<Event.DailyEvent>(new Event.DailyEvent(Event.DailyEventType.CloudLoad));
                    return;
                }
            }


            // Resolves the point by the PointID of the inspection data, then its location and
            // device by ID; Find returns the first match for each.
            InspectionPointDTO inspectionPointDTO = ledgerDTO.InspectionPointList.Find(p =>
             string.Equals(p.ID, pointInspectDataViewDTO.PointID));
            LocationDTO location = ledgerDTO.LocationList.Find(loc => string.Equals(loc.ID, inspectionPointDTO.LocationID));
            DeviceDTO device = ledgerDTO.DeviceList.Find(dev => string.Equals(dev.ID, inspectionPointDTO.DeviceID));

            view.SiteName = ledgerDTO.Name;
            view.Bay = location.Name;
            view.Equipment = device.Name;
            view.TestPoint = inspectionPointDTO.GetPointName();


            // Each InspectDataDTO becomes one group, and each of its targets becomes one row in
            // that group. A group whose target list is empty is still added, with no rows.
            TaskPartRecordGroupListVO taskPartRecordGroup = new TaskPartRecordGroupListVO();

            foreach (InspectDataDTO item in pointInspectDataViewDTO.InspectDataList)
            {

                TaskPartRecordListVO taskPartRecordList = new TaskPartRecordListVO
                {
                    TaskName = ""
                };

                for (int i = 0; i < item.TargetInspectDataList.Count; i++)
                {
                    TargetInspectDataDTO taskTarget = item.TargetInspectDataList[i];

                    // Temperatures arrive in Kelvin and are converted to the current local unit,
                    // then formatted to one decimal, e.g. 27.04 becomes "27.0".
                    TaskPartRecordVO taskPartRecord = new TaskPartRecordVO
                    {
                        TaskDate = "",
                        TaskName = "",
                        TargetName = taskTarget.Name,
                        SystemDefectType = TypeConverter.DefectTypeConvert.GetDefectDescribe(taskTarget.SystemDefectType),
                        UserDefectType = TypeConverter.DefectTypeConvert.GetDefectDescribe(taskTarget.UserDefectType),
                        MaxTemperature = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(taskTarget.MaxTemperature).ToString("F1"),
                        MinTemperature = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(taskTarget.MinTemperature).ToString("F1"),
                    };

                    // Only the first row of a group carries the inspection ID, index, shot time
                    // and view-data label; later rows leave them unset or blank, so they read as
                    // continuation rows of that inspection.
                    if (i == 0)
                    {
                        taskPartRecord.ID = item.ID;
                        // The group is added only after its rows are built, so Count still
                        // excludes it here: the first group gets "1", the second "2".
                        taskPartRecord.Index = (taskPartRecordGroup.Count + 1).ToString();
                        taskPartRecord.TaskDate = item.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                        taskPartRecord.LookTask = LanguageUtil.GetLanguageStr("ResLookData");
                    }

                    taskPartRecordList.Add(taskPartRecord);
                }


                taskPartRecordGroup.Add(taskPartRecordList);
            }
            view.TaskPartRecordGroup = taskPartRecordGroup;

        }

        /// <summary>
        /// The data is fetched later in LoadData using the ledger ID and this point's ID.
        /// </summary>
        public CloudDailyInspectRecordController(LedgerDTO ledgerDTO, PointDailyViewDTO pointDailyViewDTO)
        {
            IsReadOnly = true;
            this.ledgerDTO = ledgerDTO;
            this.pointDailyViewDTO = pointDailyViewDTO;
        }

        /// <summary>
        /// The inspection data is supplied directly, so LoadData skips the service call and
        /// pointDailyViewDTO is not needed.
        /// </summary>
        public CloudDailyInspectRecordController(LedgerDTO ledgerDTO, PointInspectDataViewDTO pointInspectDataViewDTO)
        {
            IsReadOnly = true;
            this.ledgerDTO = ledgerDTO;
            this.pointInspectDataViewDTO = pointInspectDataViewDTO;
        }

        /// <summary>
        /// Matches the selected row's ID against the cached inspection list; only the first row of
        /// each group carries an ID.
        /// </summary>
        public override Task.DataItemDetailController CreateDataItemDetailController()
        {
            InspectDataDTO inspectData =
                pointInspectDataViewDTO.InspectDataList.Find(a => string.Equals(a.ID, view.SelectTaskPartRecordVO.ID));

            return new DaliyCloudDataItemDetailController(ledgerDTO, inspectData);
        }


    }
}
