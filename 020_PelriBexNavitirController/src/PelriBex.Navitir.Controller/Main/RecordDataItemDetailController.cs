/*
 * Shows one stored inspection record in a read-only detail view. The constructor keeps the ledger,
 * the selected point and the record. LoadData maps the record, its targets and its attachments
 * into a TaskDataItemVO. CreateController supplies a diagnosis controller only for task records,
 * which matches LoadData hiding the diagnosis area for every other type. Both LoadData and
 * OpenFile leave the view with ReadOnly set to true.
 */
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.VO.Task;
using System;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Daily.DTO;

namespace PelriBex.Navitir.Controller.Main
{
    public class RecordDataItemDetailController : ReadOnlyDataItemDetailController
    {
        private LedgerDTO ledgerDTO;
        private InspectionPointDTO selectPoint;
        private InspectDataDTO inspectData;

        public RecordDataItemDetailController(LedgerDTO ledgerDTO, InspectionPointDTO pointDTO, InspectDataDTO inspectDataDTO)
        {
            this.ledgerDTO = ledgerDTO;
            this.selectPoint = pointDTO;
            this.inspectData = inspectDataDTO;
        }

        public override DataItemDetailDiagnosisController CreateController()
        {
            // Records of any other DataType get null, so callers must handle a missing diagnosis
            // controller.
            if (inspectData.Type == Navitir.Types.DataType.Task)
            {
                return new RecordTaskDataItemDetailDiagnosisController(inspectData.AttachmentList);
            }

            return null;
        }

        public override void LoadData()
        {
            // ledgerDTO.DeviceList must hold a device with the point's DeviceID; otherwise Find
            // returns null and reading Name throws NullReferenceException. WindSpeed is turned
            // into text with the current culture.
            TaskDataItemVO taskDataItemVO = new TaskDataItemVO
            {
                Weather = inspectData.Weather,
                WindSpeed = inspectData.WindSpeed.ToString(),
                Humidity = inspectData.Humidity,
                Distance = inspectData.Distance,
                Temperature = inspectData.Temperature,
                DevcieName = ledgerDTO.DeviceList.Find(p => p.ID == selectPoint.DeviceID).Name,
                PointName = selectPoint.Part,
                IRImagePath = inspectData.IRPath,
                DCImagePath = inspectData.DCPath,
                ShotDateTime = inspectData.ShotDateTime,
                ModifiedDateTime = inspectData.ModifiedDateTime,
                ExtDatas = new List<DataItemExtDataVO>(),
                TargetDatas = new List<TaskDataItemTargetVO>()
            };
            // TargetInspectDataList and AttachmentList are iterated directly, so both must be
            // non-null; empty lists leave TargetDatas and ExtDatas empty.
            inspectData.TargetInspectDataList.ForEach(td =>
            {
                TaskDataItemTargetVO target = new TaskDataItemTargetVO();
                target.Name = td.Name;
                target.MaxTemperature = td.MaxTemperature;
                target.UserDefectType = td.UserDefectType;
                target.SystemDefectType = td.SystemDefectType;
                target.UserDefectText = td.UserDefectText;
                taskDataItemVO.TargetDatas.Add(target);
            });
            inspectData.AttachmentList.ForEach(edi =>
            {
                DataItemExtDataVO data = new DataItemExtDataVO();
                data.IRImagePath = edi.IRPath;
                data.DCImagePath = edi.DCPath;
                taskDataItemVO.ExtDatas.Add(data);
            });

            this.view.TaskDataItem = taskDataItemVO;
            // ReadOnly is set after the data item is assigned, so the final state of the view is
            // read-only.
            this.view.ReadOnly = true;

            if (inspectData.Type != Navitir.Types.DataType.Task)
            {
                // Non-task records hide the diagnosis area, since CreateController gives them no
                // diagnosis controller.
                this.view.DetailDiagnosisVisble = false;
            }
        }

        public override void OpenFile(string filePath)
        {
            // The base call runs first and ReadOnly is reapplied afterwards, so the view stays
            // read-only whatever the base implementation sets.
            base.OpenFile(filePath);
            view.ReadOnly = true;
        }

        public override void Close()
        {
            // Only the inherited adapter controller is closed here.
            adapterController.Close();
        }
    }
}
