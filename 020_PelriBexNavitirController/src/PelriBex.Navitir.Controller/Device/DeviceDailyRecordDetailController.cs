/*
 * Shows one inspection record taken on a device as a read-only detail view. The constructor stores
 * the ledger, the inspection record and the device serial number. LoadData first asks the device
 * daily service for the record. Only if that succeeds does it resolve the point, device and
 * location from the ledger's lists and fill the view. CreatePointTemplateController hands the same
 * three identifiers to a device point template controller.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.VO.Task;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System.Collections.Generic;
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Controller.Device
{
    public class DeviceDailyRecordDetailController : ReadOnlyDataItemDetailController
    {
        private string serialNumber;
        private LedgerDTO ledgerDTO;
        private InspectDataDTO inspectDataDTO;
        private QueryDeviceLedgerDailyService queryDeviceLedgerDailyService = new QueryDeviceLedgerDailyService();

        public DeviceDailyRecordDetailController(LedgerDTO ledgerDTO, InspectDataDTO inspectDataDTO, string serialNumber)
        {
            this.ledgerDTO = ledgerDTO;
            this.inspectDataDTO = inspectDataDTO;
            this.serialNumber = serialNumber;
        }

        /// <summary>
        /// The template is addressed by device serial number, ledger ID and the record's point ID,
        /// which is the same point LoadData shows.
        /// </summary>
        public PointTemplateController CreatePointTemplateController()
        {
            return new DevicePointTemplateController(serialNumber, ledgerDTO.ID, inspectDataDTO.PointID);
        }

        /// <summary>
        /// No diagnosis controller is offered, and LoadData hides the detail diagnosis area.
        /// </summary>
        public override DataItemDetailDiagnosisController CreateController()
        {
            return null;
        }

        public override void LoadData()
        {
            // A failed query returns before any view property is set, so the view keeps whatever
            // it showed before.
            var serviceResult = queryDeviceLedgerDailyService.GetInspectData(new LedgerID(ledgerDTO.ID), inspectDataDTO, new DeviceID(serialNumber));

            if (!serviceResult.IsSuccess)
                return;

            // The point is matched by the record's PointID, and its DeviceID and LocationID then
            // select the device and location whose names are shown.
            var inspectionPointDTO = ledgerDTO.InspectionPointList.Find(p => string.Equals(p.ID, inspectDataDTO.PointID));
            var device = ledgerDTO.DeviceList.Find(dev => string.Equals(dev.ID, inspectionPointDTO.DeviceID));
            var location = ledgerDTO.LocationList.Find(dev => string.Equals(dev.ID, inspectionPointDTO.LocationID));

            var taskDataItemVO = new TaskDataItemVO
            {
                Weather = inspectDataDTO.Weather,
                WindSpeed = inspectDataDTO.WindSpeed.ToString(),
                Humidity = inspectDataDTO.Humidity,
                Distance = inspectDataDTO.Distance,
                Temperature = inspectDataDTO.Temperature,
                LocationName = location.Name,
                DevcieName = device.Name,
                PointName = inspectionPointDTO.GetPointName(),
                PointID = inspectDataDTO.PointID,
                IRImagePath = inspectDataDTO.IRPath,
                DCImagePath = inspectDataDTO.DCPath,
                ShotDateTime = inspectDataDTO.ShotDateTime,
                ModifiedDateTime = inspectDataDTO.ModifiedDateTime,
                ExtDatas = new List<DataItemExtDataVO>(),
                TargetDatas = new List<TaskDataItemTargetVO>(),
                HasPointTemplate = inspectionPointDTO.Template != null,
            };
            // Copies each target's name, maximum temperature and both defect classifications into
            // the view object, keeping the order of TargetInspectDataList.
            inspectDataDTO.TargetInspectDataList.ForEach(td => {
                var targetVO = new TaskDataItemTargetVO();
                targetVO.Name = td.Name;
                targetVO.MaxTemperature = td.MaxTemperature;
                targetVO.UserDefectType = td.UserDefectType;
                targetVO.SystemDefectType = td.SystemDefectType;
                targetVO.UserDefectText = td.UserDefectText;
                taskDataItemVO.TargetDatas.Add(targetVO);
            });

            view.TaskDataItem = taskDataItemVO;
            view.ReadOnly = true;

            // A point without a template is reported as NoTemplate; otherwise the template's
            // numeric State is cast directly to TemplateStatus.
            if (inspectionPointDTO.Template == null)
            {
                view.TemplateState = TemplateStatus.NoTemplate;
            }
            else
            {
                view.TemplateState = (TemplateStatus)inspectionPointDTO.Template.State;
            }

            view.DetailDiagnosisVisble = false;
            // Template editing is switched on only when the view also implements the edit view
            // model interface.
            if (view is ViewModel.Task.IDataItemEditViewModel editView)
            {
                editView.TemplateEdit = true;
            }
        }
    }
}
