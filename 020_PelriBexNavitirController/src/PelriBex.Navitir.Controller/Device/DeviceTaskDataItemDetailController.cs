/*
 * Shows one measurement of a device task as read-only detail. The constructor receives the task,
 * the item picked from it, the ledger and the device serial number. LoadData fetches a fresh copy
 * of the item from the device, finds its inspection point and device through the ledger, and fills
 * a TaskDataItemVO with weather, images, targets and attachments for the view. CreateController
 * gives the item to a diagnosis controller that lists the attachment images.
 */
using PelriBex.EventBus;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Request;
using NORVAVAN.PdmIR.Application.Task.Service;
using System;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.Device
{
    public class DeviceTaskDataItemDetailController : ReadOnlyDataItemDetailController
    {
        private NORVAVAN.PdmIR.Application.Device.Service.QueryDeviceTaskService queryDeviceTaskService = new NORVAVAN.PdmIR.Application.Device.Service.QueryDeviceTaskService();

        /// <summary>
        /// Used for its ID in the item query and for its Name as the view's task name.
        /// </summary>
        private NORVAVAN.PdmIR.Application.Task.DTO.TaskDTO taskDTO;
        /// <summary>
        /// May be null when the selected point has no measurement; LoadData then leaves the view
        /// untouched.
        /// </summary>
        private NORVAVAN.PdmIR.Application.Task.DTO.TaskItemDTO taskItemDTO;
        private NORVAVAN.PdmIR.Application.Ledger.DTO.LedgerDTO ledgerDTO;
        private string serialNumber;

        public DeviceTaskDataItemDetailController(NORVAVAN.PdmIR.Application.Task.DTO.TaskDTO taskDTO, NORVAVAN.PdmIR.Application.Task.DTO.TaskItemDTO taskItemDTO, NORVAVAN.PdmIR.Application.Ledger.DTO.LedgerDTO ledgerDTO, string serialNumber)
        {
            this.taskDTO = taskDTO;
            this.taskItemDTO = taskItemDTO;
            this.ledgerDTO = ledgerDTO;
            this.serialNumber = serialNumber;
        }

        /// <summary>
        /// Passes the field as it is at call time, so after a successful LoadData the diagnosis
        /// controller gets the item fetched from the device, not the one given to the constructor.
        /// </summary>
        public override DataItemDetailDiagnosisController CreateController()
        {
            DeviceTaskDataItemDetailDiagnosisController controller = new DeviceTaskDataItemDetailDiagnosisController(taskItemDTO);
            return controller;
        }

        public override void LoadData()
        {
            if (taskItemDTO == null)
            {
                return;
            }
            // The item key combines the task ID and the item ID, and the query goes to the device
            // named by serialNumber.
            AppServiceResult<NORVAVAN.PdmIR.Application.Task.DTO.TaskItemDTO> appResult = queryDeviceTaskService.GetTaskItem(new TaskItemID(taskDTO.ID, taskItemDTO.ID), new DeviceID(serialNumber));
            if(!appResult.IsSuccess)
            {
                return;
            }

            // Looked up with the PointId of the item given to the constructor, before the field is
            // replaced by the fetched copy.
            InspectionPointDTO inspectionPointDTO = ledgerDTO.InspectionPointList.Find(p => string.Equals(p.ID, taskItemDTO.PointId));
            if (inspectionPointDTO == null)
            {
                // Stops without a message if the ledger has no such point.
                return;
            }
            NORVAVAN.PdmIR.Application.Ledger.DTO.DeviceDTO deviceDTO = ledgerDTO.DeviceList.Find(dev => string.Equals(dev.ID, inspectionPointDTO.DeviceID));
            // From here on, every item field comes from the device's copy.
            taskItemDTO = appResult.Data;

            // WindSpeed is turned into text, while the other weather values are copied as they
            // are.
            TaskDataItemVO taskDataItem = new TaskDataItemVO
            {
                Weather = taskItemDTO.Weather,
                WindSpeed = taskItemDTO.WindSpeed.ToString(),
                Humidity = taskItemDTO.Humidity,
                Distance = taskItemDTO.Distance,
                Temperature = taskItemDTO.Temperature,
                DevcieName = deviceDTO.Name,
                PointName = inspectionPointDTO.GetPointName(),
                IRImagePath = taskItemDTO.IRPath,
                DCImagePath = taskItemDTO.DCPath,
                ShotDateTime = taskItemDTO.ShotDate,
                ModifiedDateTime = taskItemDTO.ModifiedDate,
                ExtDatas = new List<DataItemExtDataVO>(),
                TargetDatas = new List<TaskDataItemTargetVO>()
            };

            // Each target keeps its name, maximum temperature and both user and system defect
            // values.
            taskItemDTO.TargetList.ForEach(td =>
            {
                TaskDataItemTargetVO target = new TaskDataItemTargetVO
                {
                    Name = td.Name,
                    MaxTemperature = td.MaxTemperature,
                    UserDefectType = td.UserDefectType,
                    SystemDefectType = td.SystemDefectType,
                    UserDefectText = td.UserDefectText,
                };
                taskDataItem.TargetDatas.Add(target);
            });
            // Attachments are optional; with none, ExtDatas stays an empty list.
            if(taskItemDTO.AttachmentList != null)
            {
                taskItemDTO.AttachmentList.ForEach(edi =>
                {
                    DataItemExtDataVO extData = new DataItemExtDataVO
                    {
                        IRImagePath = edi.IRPath,
                        DCImagePath = edi.DCPath
                    };
                    taskDataItem.ExtDatas.Add(extData);
                });
            }
            
            // The view is written only when every earlier lookup succeeded, and always in
            // read-only mode.
            this.view.TaskDataItem = taskDataItem;
            this.view.TaskName = taskDTO.Name;
            this.view.ReadOnly = true;
        }
    }
}
