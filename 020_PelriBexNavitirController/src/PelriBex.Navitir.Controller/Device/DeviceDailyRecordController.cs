/*
 * Builds the read-only inspection history of one test point in a ledger read from a device.
 * LoadData fetches the point's inspect data through QueryDeviceLedgerDailyService once and caches
 * it in pointInspectDataViewDTO, so later calls reuse it. It fills the header from ledger lookups
 * and turns each InspectDataDTO into a group with one row per target.
 * CreateDataItemDetailController looks up the selected record's ID in that cached data.
 */
using System;
using PelriBex.Navitir.Controller.Main;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.Task;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Localization;
using NORVAVAN.PdmIR.Application;
using PelriBex.Navitir.TypeConverter;
using PelriBex.LanguageUtils;

namespace PelriBex.Navitir.Controller.Device
{
    public class DeviceDailyRecordController : InspectionItemRecordBaseController
    {
        string serialNumber;
        LedgerDTO ledgerDTO;
        PointDailyViewDTO pointDailyViewDTO;
        PointInspectDataViewDTO pointInspectDataViewDTO;
        readonly QueryDeviceLedgerDailyService deviceCloudLedgerDailyService = new QueryDeviceLedgerDailyService();

        public DeviceDailyRecordController(LedgerDTO ledgerDTO,PointDailyViewDTO pointDailyDataDTO, string serialNumber)
        {
            this.ledgerDTO = ledgerDTO;
            this.pointDailyViewDTO = pointDailyDataDTO;
            this.serialNumber = serialNumber;
        }
        public override void LoadData()
        {
            // The fetch happens only while nothing is cached; on failure the method returns before
            // touching the view, and the next call tries again.
            if (pointInspectDataViewDTO == null)
            {
                AppServiceResult<PointInspectDataViewDTO> result = deviceCloudLedgerDailyService.GetPointInspectData(new PelriBex.Navitir.Types.LedgerID(ledgerDTO.ID),new PelriBex.Navitir.Types.PointID(pointDailyViewDTO.PointID), new PelriBex.Navitir.Types.DeviceID(serialNumber));
                if (result.IsSuccess)
                {
                    pointInspectDataViewDTO = result.Data;
                }
                else
                {
                    return;
                }
            }
            // The point is found by PointID, and its DeviceID and LocationID then pick the device
            // and location.
            InspectionPointDTO inspectionPointDTO = ledgerDTO.InspectionPointList.Find(a => string.Equals(a.ID, pointDailyViewDTO.PointID));
            DeviceDTO device = ledgerDTO.DeviceList.Find(a => string.Equals(a.ID, inspectionPointDTO.DeviceID));
            LocationDTO location = ledgerDTO.LocationList.Find(a => string.Equals(a.ID, inspectionPointDTO.LocationID));
            view.SiteName = ledgerDTO.Name;
            view.Bay = location.Name;
            view.Equipment = device.Name;
            view.TestPoint = inspectionPointDTO.GetPointName();
            view.IsReadOnly = true;
            TaskPartRecordGroupListVO taskPartRecordGroup = new TaskPartRecordGroupListVO();
            foreach (InspectDataDTO inspectDataDTO in pointInspectDataViewDTO.InspectDataList)
            {
                TaskPartRecordListVO taskPartRecordList = new TaskPartRecordListVO();
                taskPartRecordList.TaskName = "";
                // One row per target; only the first row of each group gets ID, index, date and
                // the view-data label, so the other rows of a group show blanks under the same
                // record.
                for (int i = 0; i < inspectDataDTO.TargetInspectDataList.Count; i++)
                {
                    TargetInspectDataDTO targetInspectDataDTO = inspectDataDTO.TargetInspectDataList[i];
                    // Temperatures stored in Kelvin go through the current localization converter
                    // and print with one decimal; 300.15 K becomes "27.0" under a Celsius
                    // converter.
                    TaskPartRecordVO taskPartRecordVO = new TaskPartRecordVO
                    {
                        TaskDate = "",
                        TaskName = "",
                        TargetName = targetInspectDataDTO.Name,
                        SystemDefectType = DefectTypeConvert.GetDefectDescribe(targetInspectDataDTO.SystemDefectType),
                        UserDefectType = DefectTypeConvert.GetDefectDescribe(targetInspectDataDTO.UserDefectType),
                        MaxTemperature = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(targetInspectDataDTO.MaxTemperature).ToString("F1"),
                        MinTemperature = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(targetInspectDataDTO.MinTemperature).ToString("F1"),
                    };
                    if (i == 0)
                    {
                        taskPartRecordVO.ID = inspectDataDTO.ID;
                        // The index counts groups already added plus one, numbering records 1, 2,
                        // 3 in list order.
                        taskPartRecordVO.Index = (taskPartRecordGroup.Count + 1).ToString();
                        // Uses a 24-hour clock, for example "2:05 PM" prints as "14:05:00".
                        taskPartRecordVO.TaskDate = inspectDataDTO.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                        taskPartRecordVO.LookTask = LanguageUtil.GetLanguageStr("ResLookData");
                    }
                    taskPartRecordList.Add(taskPartRecordVO);
                }
                taskPartRecordGroup.Add(taskPartRecordList);
            }
            view.TaskPartRecordGroup = taskPartRecordGroup;
        }

        public override DataItemDetailController CreateDataItemDetailController()
        {
            // Only first rows carry an ID, so the selected row's ID matches the record it heads in
            // the cached InspectDataList.
            InspectDataDTO inspectDataDTO = pointInspectDataViewDTO.InspectDataList.Find(a => string.Equals(a.ID, view.SelectTaskPartRecordVO.ID));
            return new DeviceDailyRecordDetailController(ledgerDTO, inspectDataDTO, serialNumber);
        }
    }
}
