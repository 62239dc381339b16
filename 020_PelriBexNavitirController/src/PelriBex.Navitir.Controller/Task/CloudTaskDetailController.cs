/*
 * Shows a cloud-stored task read-only and lets the user download it. LoadData fetches the task and
 * then its ledger, and trims the ledger down to what the task's items reference before filling the
 * tree. LoadPointList and CreateDataItemDetailController match task items to points by point ID or
 * by any relation ID. CheckData asks before replacing a local task with the same ID, and Save
 * downloads the task and announces the change. LoadData sets cloudTaskDTO and cloudLedgerDTO,
 * which the other methods read, so it has to run before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.Utils;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.Navitir.Types;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Service;
using LedgerTestPointVO = PelriBex.Navitir.Controller.VO.Ledger.LedgerTestPointVO;

namespace PelriBex.Navitir.Controller.Task {
    public class CloudTaskDetailController : ReadOnlyTaskDetailController {
        private string taskId;
        private TaskDTO cloudTaskDTO;
        private LedgerDTO cloudLedgerDTO;
        private List<LedgerTestPointVO> testPointList = new List<LedgerTestPointVO>();
        public CloudTaskDetailController(string taskId) {
            this.taskId = taskId;
        }

        /// <summary>
        /// Returns false only when a local task with this ID exists and the user declines to
        /// overwrite it. In every other case it returns true. The {0} placeholder in the prompt is
        /// replaced with the cloud task's name.
        /// </summary>
        public override bool CheckData() {
            VerifyLocalTaskService verify = new VerifyLocalTaskService();
            bool exist = verify.IsTaskExist(new TaskID(taskId));
            if (exist) {
                bool isCover = view.AskYesORNo(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResAskCoverTask").Replace("{0}", cloudTaskDTO.Name));
                if (isCover == true) {
                    return true;
                } else {
                    return false;
                }
            }else {
                return true;
            }
        }

        public override DataItemDetailController CreateDataItemDetailController() {
            LedgerTestPointVO vo = view.SelectedTestPoint;
            // Find returns the first task item whose PointId equals the selected point's ID or
            // appears in its relation IDs. If nothing matches, it returns null, and that null is
            // passed on unchanged.
            var item = cloudTaskDTO.TaskItemList.Find(di => string.Equals(di.PointId, vo.TestPointID) || vo.RelationIDList.Contains(di.PointId));
            return new CloudTaskDataItemDetailController(cloudTaskDTO, item);
        }

        public override void LoadData() {
            view.OKButtonText = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDownLoad");
            view.ReadOnly = true;
            QueryCloudTaskService queryCloudTaskService = new QueryCloudTaskService();
            AppServiceResult<TaskDTO> result = queryCloudTaskService.GetTask(new TaskID(taskId));
            if (result.IsSuccess) {
                cloudTaskDTO = result.Data;
                QueryCloudLedgerService queryCloudLedgerService = new QueryCloudLedgerService();
                AppServiceResult<LedgerDTO> result2 = queryCloudLedgerService.GetLedger(new LedgerID(cloudTaskDTO.LedgerID));
                if (result2.IsSuccess) {
                    cloudLedgerDTO = result2.Data;
                    // Keeps a ledger point if any task item references it directly or through the
                    // point's RelationIDList. For example, with a task item on "A", a point whose
                    // relations contain "A" is kept, and a point with neither is removed.
                    cloudLedgerDTO.InspectionPointList.RemoveAll(point => !cloudTaskDTO.TaskItemList.Any(taskItem => taskItem.PointId == point.ID || point.RelationIDList.Contains(taskItem.PointId)));
                    // Locations and devices are filtered against the points that survived the
                    // previous step. Points must therefore be trimmed first, or unused locations
                    // and devices would stay in the tree.
                    cloudLedgerDTO.LocationList.RemoveAll(p => !cloudLedgerDTO.InspectionPointList.Any(point => point.LocationID == p.ID));
                    cloudLedgerDTO.DeviceList.RemoveAll(p => !cloudLedgerDTO.InspectionPointList.Any(point => point.DeviceID == p.ID));

                    view.LedgerTreeData = cloudLedgerDTO.ToLedgerTreeVO();
                    view.TaskName = cloudTaskDTO?.Name;
                }
            } else {
                view.ShowMessage(result.Message);
                view.CloseForm();
            }
        }

        public override void LoadPointList() {
            // When no tree node is selected, this cleared list is what the view receives, so the
            // view shows no points.
            testPointList.Clear();
            TreeNodeTag tempTag = view.SelectedTreeNodeTag;
            if (tempTag != null) {
                testPointList = LedgerHelper.SearchLedgerTestPoint(cloudLedgerDTO, tempTag, view.SearchText);
                testPointList.ForEach(p => {
                    TaskItemDTO item = cloudTaskDTO.TaskItemList.Find(di => string.Equals(di.PointId, p.TestPointID) || p.RelationIDList.Contains(di.PointId));
                    if (item != null) {
                        // Defect types come from the matching task item. Points without a matching
                        // item keep whatever values the search returned.
                        p.SystemDefect =item.SystemDefectType;
                        p.UserDefect =item.UserDefectType;
                    }
                });
            }
            view.TestPointList = testPointList;
        }

        public override void Save() {
            DownloadTaskService downloadTaskService = new DownloadTaskService();
            AppServiceResult result = downloadTaskService.Download(new TaskID(taskId));
            if (result.IsSuccess) {
                view.OnSucceed(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDownloadComplete"));
                // Task and ledger update events are published only after a successful download, so
                // that other listeners reload both.
                PelriBex.EventBus.EventBus.Current.Publish(new TaskEvent(TaskEventType.Update));
                PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Update));
            } else {
                view.ShowMessage(result.Message);
            }
        }

        public SynTaskBaseController CreateDownloadTaskController() {
            // Only the ID and name of the loaded cloud task are carried over, wrapped in a
            // one-element list for the download controller.
            TaskInfoDTO tempDTO = new TaskInfoDTO() { ID = cloudTaskDTO.ID, Name = cloudTaskDTO.Name };
            return new DownloadTaskController(new List<TaskInfoDTO>() { tempDTO });
        }
    }
}
