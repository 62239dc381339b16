/*
 * Shows one cloud-stored daily inspection record as read-only. LoadData first asks the cloud query
 * service for the record's data in this ledger and stops without touching the view if that call
 * fails. It then finds the record's inspection point and device in the ledger's lists and builds a
 * TaskDataItemVO from the weather fields, image paths, times and one row per target measurement.
 * Finally it hands the item to the inherited view with editing and detailed diagnosis turned off.
 */
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.VO.Task;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Controller.Daily
{
    public class DaliyCloudDataItemDetailController : ReadOnlyDataItemDetailController
    {
        private LedgerDTO ledgerDTO;
        private InspectDataDTO inspectDataDTO;
        private readonly QueryCloudLedgerDailyService queryCloudLedgerDailyService = new QueryCloudLedgerDailyService();

        public DaliyCloudDataItemDetailController(LedgerDTO ledger, InspectDataDTO inspectDataDTO)
        {
            this.ledgerDTO = ledger;
            this.inspectDataDTO = inspectDataDTO;
        }

        /// <summary>
        /// No diagnosis sub-controller is offered for cloud records, so callers receive null.
        /// </summary>
        public override DataItemDetailDiagnosisController CreateController()
        {
            return null;
        }

        public override void LoadData()
        {
            // The same inspectDataDTO is passed to the service and then read below. When the
            // result is not a success, the view keeps whatever it showed before.
            AppServiceResult result = queryCloudLedgerDailyService.GetInspectData(new LedgerID(ledgerDTO.ID), inspectDataDTO);
            if (!result.IsSuccess)
                return;
            
            //加载巡检点数据
            InspectionPointDTO point = ledgerDTO.InspectionPointList.Find(p => string.Equals(p.ID, inspectDataDTO.PointID));
            ledgerDTO.LocationList.Find(loc => string.Equals(loc.ID, point.LocationID));
            // The record's PointID must match an inspection point in this ledger, and that point's
            // DeviceID must match a device. Both lookups are used below without checks.
            DeviceDTO device = ledgerDTO.DeviceList.Find(dev => string.Equals(dev.ID, point.DeviceID));

            // WindSpeed is turned into text with ToString, while the other weather values are
            // copied as they are. ExtDatas stays empty for cloud records.
            TaskDataItemVO vo = new TaskDataItemVO
            {
                Weather = inspectDataDTO.Weather,
                WindSpeed = inspectDataDTO.WindSpeed.ToString(),
                Humidity = inspectDataDTO.Humidity,
                Distance = inspectDataDTO.Distance,
                Temperature = inspectDataDTO.Temperature,
                DevcieName = device.Name,
                PointName = point.GetPointName(),
                IRImagePath = inspectDataDTO.IRPath,
                DCImagePath = inspectDataDTO.DCPath,
                ShotDateTime = inspectDataDTO.ShotDateTime,
                ModifiedDateTime = inspectDataDTO.ModifiedDateTime,
                ExtDatas = new System.Collections.Generic.List<DataItemExtDataVO>(),
                TargetDatas = new System.Collections.Generic.List<TaskDataItemTargetVO>()
            };
            // Adds one target row per target measurement, in list order. Each row copies the name,
            // the maximum temperature, both defect types and the user's defect text.
            inspectDataDTO.TargetInspectDataList.ForEach(td =>
            {
                TaskDataItemTargetVO targetVO = new TaskDataItemTargetVO();
                targetVO.Name = td.Name;
                targetVO.MaxTemperature = td.MaxTemperature;
                targetVO.UserDefectType = td.UserDefectType;
                targetVO.SystemDefectType = td.SystemDefectType;
                targetVO.UserDefectText = td.UserDefectText;
                vo.TargetDatas.Add(targetVO);
            });

            // These are set only after the item is fully built, so the view never sees a partial
            // item. The view is inherited from ReadOnlyDataItemDetailController.
            this.view.TaskDataItem = vo;
            this.view.ReadOnly = true;
            this.view.DetailDiagnosisVisble = false;
        }
    }
}
