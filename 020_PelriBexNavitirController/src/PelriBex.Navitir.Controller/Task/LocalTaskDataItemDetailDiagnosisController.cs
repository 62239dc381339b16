/*
 * Shows a task item's attachments as diagnosis entries and lets the user delete one. It works on
 * the same TaskItemDTO as the detail controller that created it. A deletion removes the matching
 * attachment, saves the whole item through SaveLocalTaskService, reloads the list and publishes
 * TaskEvent ExtUpdate so the detail view refreshes its own attachment list.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.Navitir.IR.File.Adapter;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Request;
using NORVAVAN.PdmIR.Application.Task.Service;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;

namespace PelriBex.Navitir.Controller.Task
{
    public class LocalTaskDataItemDetailDiagnosisController : DataItemDetailDiagnosisController
    {
        private List<DataItemExtDataVO> exDatas;
        private TaskDTO taskDTO;
        private TaskItemDTO taskDataItem;
        private SaveLocalTaskService saveLocalTaskService = new SaveLocalTaskService();

        public LocalTaskDataItemDetailDiagnosisController(TaskDTO taskDTO, TaskItemDTO taskItemDTO) {
            this.taskDTO = taskDTO;
            this.taskDataItem = taskItemDTO;        
        }

        public override void LoadData()
        {
            if (view != null)
            {
                // A new list is built on each load, so entries left from a deletion do not remain.
                exDatas = new List<DataItemExtDataVO>();
                if (taskDataItem.AttachmentList !=null)
                { 
                    taskDataItem.AttachmentList.ForEach(edi => {
                        DataItemExtDataVO vo = new DataItemExtDataVO();
                        vo.IRImagePath = edi.IRPath;
                        vo.DCImagePath = edi.DCPath;
                        exDatas.Add(vo);
                    });
                }
                view.ExDatas = exDatas;

                view.ReadOnly = false;
            }
        }


        public override void DeleteSelectedItem() {
             // Nothing happens without a bound view or when the user declines the confirmation.
             if (view != null && view.RequestConfirmation(LanguageUtil.GetLanguageStr("ResAskDeleteDetailDiagnosis")))
             {
                DataItemExtDataVO vo = view.SelectedItem;
                if (vo != null) {
                    // Attachments are matched on IR image path only; if several share a path, Find
                    // returns the first.
                    AttachmentDTO attachmentDTO = taskDataItem.AttachmentList.Find(item =>string.Equals(item.IRPath,vo.IRImagePath));
                    if (attachmentDTO != null)
                    {
                        // Removal changes the list held in common with the detail controller.
                        taskDataItem.AttachmentList.Remove(attachmentDTO);
                        AppServiceResult result = saveLocalTaskService.SaveTask(new SaveTaskItemRequest() {
                            TaskID = taskDTO.ID,
                            TaskItemDTO = taskDataItem
                        });
                        if (result.IsSuccess)
                        {
                            // After a successful save, the list reloads from the item, and
                            // ExtUpdate tells the detail controller to rebuild its copy.
                            LoadData();
                            PelriBex.EventBus.EventBus.Current.Publish(new TaskEvent(TaskEventType.ExtUpdate));  
                        }
                    }
                }
            }
        }
    }
}
