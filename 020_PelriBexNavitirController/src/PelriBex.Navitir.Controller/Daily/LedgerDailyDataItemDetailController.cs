/*
 * Shows one locally held daily inspection record as read-only. Unlike the cloud variant, it calls
 * no service and uses the InspectDataDTO given at construction. LoadData finds the record's point
 * and device in the ledger and builds a TaskDataItemVO with the weather fields, image paths, times
 * and target rows. It also adds one IR/DC image pair per attachment, then sets the item on the
 * inherited view with editing and detailed diagnosis turned off. LocalDailyInspectRecordController
 * creates this controller for the row selected on its view.
 */
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.VO.Task;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Controller.Daily
{
    public class LedgerDailyDataItemDetailController : ReadOnlyDataItemDetailController
    {
        private LedgerDTO ledgerDTO;
        private InspectDataDTO inspectDataDTO;

        public LedgerDailyDataItemDetailController(LedgerDTO ledger, InspectDataDTO inspectDataDTO)
        {
            this.ledgerDTO = ledger;
            this.inspectDataDTO = inspectDataDTO;
        }

        /// <summary>
        /// No diagnosis sub-controller exists here, so null is returned.
        /// </summary>
        public override DataItemDetailDiagnosisController CreateController()
        {
            return null;
        }

        public override void LoadData()
        {
            //加载巡检点数据
            InspectionPointDTO point = ledgerDTO.InspectionPointList.Find(p => string.Equals(p.ID, inspectDataDTO.PointID));
            // The record's PointID must match an inspection point in the ledger, and that point's
            // DeviceID must match a device. Both results are dereferenced in the initializer
            // below.
            DeviceDTO device = ledgerDTO.DeviceList.Find(dev => string.Equals(dev.ID, point.DeviceID));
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
            // Adds one target row per target measurement, in list order. Minimum temperature is
            // not copied into the row.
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
            // The null-conditional call lets a record without an attachment list still load, with
            // ExtDatas left empty. Each attachment adds one IR/DC path pair.
            inspectDataDTO.AttachmentList?.ForEach(edi =>
            {
                DataItemExtDataVO edvo = new DataItemExtDataVO();
                edvo.IRImagePath = edi.IRPath;
                edvo.DCImagePath = edi.DCPath;
                vo.ExtDatas.Add(edvo);
            });
            // Assigned last, so the view receives the item only after the target and attachment
            // rows are filled.
            this.view.TaskDataItem = vo;
            this.view.ReadOnly = true;
            this.view.DetailDiagnosisVisble = false;
        }
    }
}
