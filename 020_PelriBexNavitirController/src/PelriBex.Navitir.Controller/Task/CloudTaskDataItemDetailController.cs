/*
 * Loads one data item of a cloud task for a read-only detail view. LoadData fetches the item's
 * current data from the cloud, replaces the held item with the result, and maps the item, its
 * targets and its attachments into a view object. CreateController builds the detailed-diagnosis
 * controller from the attachments of whichever item is held when it is called. If it is called
 * after a successful LoadData, it therefore uses the fetched attachments rather than the ones
 * passed to the constructor.
 */
using NORVAVAN.PdmIR.Application.Task.DTO;
using PelriBex.Navitir.Controller.VO.Task;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Task.Request;
using NORVAVAN.PdmIR.Application.Task.Service;

namespace PelriBex.Navitir.Controller.Task
{
    /**
     * 云端任务数据项详情--控制器
     */
    public class CloudTaskDataItemDetailController : ReadOnlyDataItemDetailController
    {
        /// <summary>
        /// Starts as the item passed in and is overwritten by the fetched item after a successful
        /// load.
        /// </summary>
        private  TaskItemDTO dataItem;
        private TaskDTO cloudTaskDTO;

        public CloudTaskDataItemDetailController(TaskDTO cloudTaskDTO, TaskItemDTO dataItem)
        {
            this.cloudTaskDTO = cloudTaskDTO;
            this.dataItem = dataItem;
        }

        public override DataItemDetailDiagnosisController CreateController()
        {
            return new CloudTaskDataItemDetailDiagnosisController(this.dataItem.AttachmentList);
        }

        public override void LoadData()
        {
            if (dataItem != null)
            {
                // The cloud query identifies the item by combining the owning task's ID with the
                // item's own ID.
                TaskItemID taskItemID = new TaskItemID(this.cloudTaskDTO.ID,this.dataItem.ID);

                var result = new QueryCloudTaskService().GetTaskItemData(taskItemID);
                if (result.IsSuccess)
                {
                    // From here on every field is read from the fetched copy, and later
                    // CreateController calls see its attachments.
                    this.dataItem = result.Data;
                    // WindSpeed is the only field converted to text; both lists start empty and
                    // are filled below.
                    TaskDataItemVO taskDataItemVO = new TaskDataItemVO()
                    {
                        Weather = this.dataItem.Weather,
                        WindSpeed = this.dataItem.WindSpeed.ToString(),
                        Humidity =  this.dataItem.Humidity,
                        Distance = this.dataItem.Distance,
                        Temperature = this.dataItem.Temperature,
                        DevcieName = this.dataItem.DeviceName,
                        PointName = this.dataItem.PointName,
                        IRImagePath = this.dataItem.IRPath,
                        DCImagePath = this.dataItem.DCPath,
                        ShotDateTime = this.dataItem.ShotDate,
                        ModifiedDateTime = this.dataItem.ModifiedDate,
                        ExtDatas = new List<DataItemExtDataVO>(),//扩展数据列表
                        TargetDatas = new List<TaskDataItemTargetVO>(),//助手数据列表
                    };
                    dataItem.TargetList.ForEach(td =>
                    {
                        TaskDataItemTargetVO taskDataItemTargetVO = new TaskDataItemTargetVO();
                        taskDataItemTargetVO.Name = td.Name;
                        taskDataItemTargetVO.MaxTemperature = td.MaxTemperature;
                        taskDataItemTargetVO.UserDefectType = td.UserDefectType;
                        taskDataItemTargetVO.SystemDefectType = td.SystemDefectType;
                        taskDataItemTargetVO.UserDefectText = td.UserDefectText;
                        taskDataItemVO.TargetDatas.Add(taskDataItemTargetVO);
                    });
                    // Each attachment becomes one extra image pair, and the detailed-diagnosis
                    // entry is shown only when there is at least one; a null or empty list hides
                    // it.
                    if (dataItem.AttachmentList != null && dataItem.AttachmentList.Count > 0)//判断是否有详细诊断
                    {
                        dataItem.AttachmentList.ForEach(edi =>
                        {
                            DataItemExtDataVO dataItemExtDataVO = new DataItemExtDataVO();
                            dataItemExtDataVO.IRImagePath = edi.IRPath;
                            dataItemExtDataVO.DCImagePath = edi.DCPath;
                            taskDataItemVO.ExtDatas.Add(dataItemExtDataVO);
                        });
                        this.view.DetailDiagnosisVisble = true;
                    }
                    else
                    {
                        this.view.DetailDiagnosisVisble = false;
                    }
                    // The finished view object replaces the view's data in one assignment, after
                    // both lists are complete.
                    this.view.TaskDataItem = taskDataItemVO;
                    this.view.ReadOnly = true;
                    this.view.TaskName = this.cloudTaskDTO?.Name;

                }
                else
                {
                    // On failure nothing on the view is set; only the service's message is shown.
                    this.view.ShowMessage(result.Message);
                }
            }
        }
    }
}
