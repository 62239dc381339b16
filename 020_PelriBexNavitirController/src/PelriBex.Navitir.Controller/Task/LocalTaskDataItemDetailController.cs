/*
 * Presents one locally stored task item in a detail view and writes the user's edits back through
 * SaveLocalTaskService. The constructor resolves the item's inspection point and device from the
 * ledger. LoadData fills the view model from the item, and CheckIsNeedSave compares the edited
 * model against the item to decide whether Save or CancelClose has anything to do. Between
 * BindView and UnBindView the controller listens for TaskEvent; an ExtUpdate, such as the one the
 * diagnosis controller publishes after deleting an attachment, rebuilds the attachment list shown
 * in the view.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.IR;
using PelriBex.Navitir.Controller.ViewModel.IR;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.Navitir.Controller.VO.IR;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.Navitir.IR.File.Adapter;
using PelriBex.Dependency;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Request;
using NORVAVAN.PdmIR.Application.Task.Service;

namespace PelriBex.Navitir.Controller.Task {
    public class LocalTaskDataItemDetailController : DataItemDetailController {
        /// <summary>
        /// The same instance goes to the diagnosis controller from CreateController, so attachments
        /// removed there are already gone from this object when the ExtUpdate event arrives.
        /// </summary>
        private TaskItemDTO dataItem;
        /// <summary>
        /// Attachment view objects, filled by LoadData and cleared and refilled by
        /// TaskEventHandler.
        /// </summary>
        private List<DataItemExtDataVO> exDatas;
        private TaskDTO taskTempDTO;
        private InspectionPointDTO ledgerItemDTO;
        private DeviceDTO deviceDTO;
        private SaveLocalTaskService saveLocalTaskService = new SaveLocalTaskService();
        public LocalTaskDataItemDetailController(TaskDTO taskTempDTO, TaskItemDTO dataItem , LedgerDTO ledgerDTO) {
            this.dataItem = dataItem;
            exDatas = new List<DataItemExtDataVO>();

            this.taskTempDTO = taskTempDTO;
            // The inspection point is matched on its ID equal to the item's PointId, and the
            // device on the point's DeviceID; LoadData reads names from both.
            ledgerItemDTO = ledgerDTO.InspectionPointList.Find(item => string.Equals(item.ID, dataItem.PointId));
            deviceDTO = ledgerDTO.DeviceList.Find(p => p.ID == ledgerItemDTO.DeviceID);
        }

        public override void BindView(IDataItemDetaillViewModel view) {
            base.BindView(view);
            // Every BindView must be paired with UnBindView, or the handler keeps running for a
            // view that is gone.
            PelriBex.EventBus.EventBus.Current.Subscribe<TaskEvent>(this.TaskEventHandler);
        }

        public override void UnBindView() {
            base.UnBindView();
            PelriBex.EventBus.EventBus.Current.Unsubscribe<TaskEvent>(this.TaskEventHandler);
        }

        private void TaskEventHandler(TaskEvent taskEvent) {
            // Work is queued to the thread pool, so the view model is read and written off the
            // publishing thread.
            ThreadPool.QueueUserWorkItem(s => {
                 if (taskEvent.EventType == TaskEventType.ExtUpdate)
                {
                    TaskDataItemVO taskDataItemVO = this.view.TaskDataItem;

                    // The list is rebuilt from the shared AttachmentList, not patched, so it
                    // matches the item after a deletion; a null list leaves it empty.
                    this.exDatas.Clear();
                    if (dataItem.AttachmentList != null)
                    {
                        dataItem.AttachmentList.ForEach(edi =>
                        {
                            DataItemExtDataVO vo = new DataItemExtDataVO();
                            vo.IRImagePath = edi.IRPath;
                            vo.DCImagePath = edi.DCPath;
                            this.exDatas.Add(vo);
                        });


                    }

                    // The same view model is assigned back with only ExtDatas replaced; other
                    // edits in the view are kept.
                    taskDataItemVO.ExtDatas = this.exDatas;
                    this.view.TaskDataItem = taskDataItemVO;

                }
            });
        }

        public override DataItemDetailDiagnosisController CreateController() {
            return new LocalTaskDataItemDetailDiagnosisController(taskTempDTO, dataItem);
        }

        public override void LoadData() {
            if (dataItem != null) {
                TaskDataItemVO taskDataItemVO = new TaskDataItemVO() {
                    Weather = dataItem.Weather,
                    WindSpeed = dataItem.WindSpeed.ToString(),
                    Humidity = dataItem.Humidity,
                    Distance = dataItem.Distance,
                    Temperature = dataItem.Temperature,
                    DevcieName = deviceDTO.Name,
                    PointName = ledgerItemDTO.GetPointName(),
                    IRImagePath = dataItem.IRPath,
                    DCImagePath = dataItem.DCPath,
                    ShotDateTime = dataItem.ShotDate,
                    ModifiedDateTime = dataItem.ModifiedDate,
                    ExtDatas = new List<DataItemExtDataVO>(),
                    TargetDatas = new List<TaskDataItemTargetVO>()
                  
                };
                // Targets are copied in list order, so index i in TargetDatas matches
                // TargetList[i]; CheckIsNeedSave and Save rely on this.
                dataItem.TargetList.ForEach(td => {
                    TaskDataItemTargetVO tdvo = new TaskDataItemTargetVO();
                    tdvo.Name = td.Name;
                    tdvo.MaxTemperature = td.MaxTemperature;
                    tdvo.UserDefectType = td.UserDefectType;
                    tdvo.SystemDefectType = td.SystemDefectType;
                    tdvo.UserDefectText = td.UserDefectText;

                    taskDataItemVO.TargetDatas.Add(tdvo);
                });

                // The diagnosis part is shown only when the item has at least one attachment.
                if (dataItem.AttachmentList != null && dataItem.AttachmentList.Count > 0) {
                    dataItem.AttachmentList.ForEach(edi => {
                        DataItemExtDataVO vo = new DataItemExtDataVO();
                        vo.IRImagePath = edi.IRPath;
                        vo.DCImagePath = edi.DCPath;
                        taskDataItemVO.ExtDatas.Add(vo);
                        exDatas.Add(vo);
                    });
                    view.DetailDiagnosisVisble = true; 
                } else
                {
                    view.DetailDiagnosisVisble = false; 
                }
                view.TaskDataItem = taskDataItemVO;
            }

            if (ledgerItemDTO.Template == null) {
                view.TemplateState = TemplateStatus.NoTemplate;
            } else {
                // The template's numeric State is cast directly to TemplateStatus; a point without
                // a template reports NoTemplate.
                view.TemplateState = (TemplateStatus)ledgerItemDTO.Template.State;
            }

            view.ReadOnly = false;
            view.TaskName = taskTempDTO?.Name;
        }

        /// <summary>
        /// Returns true when a weather field or a target's user defect differs from the stored
        /// item. Target names and temperatures are not compared.
        /// </summary>
        private bool CheckIsNeedSave(TaskDataItemVO taskDataItemVO) {
            if (!string.Equals(taskDataItemVO.Weather, dataItem.Weather) ||
                float.Parse(taskDataItemVO.WindSpeed) != dataItem.WindSpeed ||
                (float)taskDataItemVO.Temperature != dataItem.Temperature ||
                (float)taskDataItemVO.Humidity != dataItem.Humidity || 
                taskDataItemVO.Distance.ToString("0.00") !=dataItem.Distance.ToString("0.00")) {
                return true;
            }
            if (taskDataItemVO.TargetDatas != null &&  taskDataItemVO.TargetDatas.Count > 0)
            {
                for (int i = 0; i < taskDataItemVO.TargetDatas.Count; i++)
                {
                    var taskDataItemTargetVO = taskDataItemVO.TargetDatas[i];
                    // Targets are paired by index, assuming the view kept the count and order
                    // built in LoadData.
                    var targetInspect = dataItem.TargetList[i];
                    if (taskDataItemTargetVO.UserDefectType != targetInspect.UserDefectType)
                    {
                        return true;
                    }
                    else if (string.IsNullOrEmpty(taskDataItemTargetVO.UserDefectText) &&
                        string.IsNullOrEmpty(targetInspect.UserDefectText))
                    {
                        continue;
                    }
                    else if (!string.Equals(taskDataItemTargetVO.UserDefectText, targetInspect.UserDefectText))
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Returns true to keep the form open, and false to let it close.
        /// </summary>
        public override bool CancelClose() {
            bool result = false;
            TaskDataItemVO taskDataItemVO = view.TaskDataItem;
            if (CheckIsNeedSave(taskDataItemVO))
            {
                EnumAsk enumAsk = view.AskOKCancel(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResAskSaveTask"));
                if (enumAsk == EnumAsk.Yes)
                {
                    // If the user agrees to save but verification fails, the form stays open.
                    string error = view.VerifyDataItem();
                    if (string.IsNullOrEmpty(error))
                    {
                        // Save verifies and compares again, then writes the changes or closes the
                        // form.
                        Save();
                    }
                    else
                    {
                        result = true;
                    }
                }
                else if (enumAsk == EnumAsk.No)
                {
                    result = false;
                }
                else
                {
                    // Any answer other than Yes or No, such as cancelling the prompt, keeps the
                    // form open.
                    result = true;
                }
            }

            return result;
        }

        public override void Save()
        {

            if (view != null)
            {
                string message = view.VerifyDataItem();
              
                if (string.IsNullOrEmpty(message))
                {
                    TaskDataItemVO taskDataItemVO = view.TaskDataItem;
                    if (CheckIsNeedSave(taskDataItemVO))
                    {

                        dataItem.Weather = taskDataItemVO.Weather;
                        dataItem.WindSpeed = float.Parse(taskDataItemVO.WindSpeed);
                        dataItem.Temperature = (float)taskDataItemVO.Temperature;
                        dataItem.Humidity = (float)taskDataItemVO.Humidity;
                        dataItem.Distance = taskDataItemVO.Distance;
                        // Edits are copied into the shared item before saving, so it holds them
                        // even if SaveTask fails.
                        for (int i = 0; i < dataItem.TargetList.Count; i++)
                         {
                             var taskDataItemTargetVO = taskDataItemVO.TargetDatas[i];
                             var targetInspect = dataItem.TargetList[i];
                             targetInspect.UserDefectText = taskDataItemTargetVO.UserDefectText;
                             targetInspect.UserDefectType = taskDataItemTargetVO.UserDefectType;
                        }
                        
                        // The whole item is saved under the task's ID, not only the changed
                        // fields.
                        AppServiceResult result = saveLocalTaskService.SaveTask(new SaveTaskItemRequest() {
                            TaskID = taskTempDTO.ID,
                            TaskItemDTO = dataItem
                        });

                        if (result.IsSuccess)
                        {
                            // Update, unlike ExtUpdate, is not handled by this controller's
                            // TaskEventHandler.
                            PelriBex.EventBus.EventBus.Current.Publish(new TaskEvent(TaskEventType.Update));
                            view.OnSaveSuccessed();
                        }
                        else
                        {
                            view.OnSaveFailed(result.Message);
                        }
                    }
                    else
                    {
                        // When nothing changed, the form just closes without a save.
                        view.CloseForm();
                    }
                }
                else
                {
                    view.ShowMessage(message);
                }
            }
        }
    }
}
