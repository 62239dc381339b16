/*
 * Edits one ledger inspection record. LoadData finds the record's point, then that point's device
 * and location, and builds a TaskDataItemVO for the view. Save and CancelClose read that VO back
 * from the view, so LoadData must run first. Both match the VO's targets to the DTO's targets by
 * position. Only the user defect type and text are written back before the ledger service persists
 * the record. Export copies the record's IR image file to a path the user picks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.EventBus;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Report.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System.IO;
using PelriBex.LanguageUtils;
using Microsoft.Win32;

namespace PelriBex.NaviTiR.Controller.Daily {
    /// <summary>
    /// 台账巡检数据编辑
    /// </summary>
    public class LedgerDailyDataItemEditController : DataItemDetailController {
        /// <summary>
        /// 台账参数
        /// </summary>
        LedgerDTO ledgerDTO;
        /// <summary>
        /// 巡检数据DTO
        /// </summary>
        InspectDataDTO inspectDataDTO;
        /// <summary>
        /// Used only by Save to persist the edited ledger and inspection data.
        /// </summary>
        readonly SaveLedgerDailyService saveLedgerDailyService = new SaveLedgerDailyService();
        /// <summary>
        /// Stays false unless the three-argument constructor sets it. LoadData passes it to
        /// view.ReadOnly.
        /// </summary>
        private bool readForm;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ledger">台账DTO</param>
        /// <param name="inspectDataDTO">巡检数据DTO</param>
        public LedgerDailyDataItemEditController(LedgerDTO ledger, InspectDataDTO inspectDataDTO) {
            // This constructor leaves readForm false, so the form opens editable.
            this.ledgerDTO = ledger;
            this.inspectDataDTO = inspectDataDTO;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ledger">台账DTO</param>
        /// <param name="inspectDataDTO">巡检数据DTO</param>
        /// <param name="readForm">是否以只读方式打开窗体</param>
        public LedgerDailyDataItemEditController(LedgerDTO ledger, InspectDataDTO inspectDataDTO, bool readForm) {
            // Same as the two-argument constructor, but the caller chooses read-only mode.
            this.ledgerDTO = ledger;
            this.inspectDataDTO = inspectDataDTO;
            this.readForm = readForm;
        }

        /// <summary>
        /// 检测对象检测控制器接口实现类
        /// </summary>
        /// <returns>DataItemDetailDiagnosisController</returns>
        public override DataItemDetailDiagnosisController CreateController() {
            //返回空值
            return null;
        }

        /// <summary>
        /// 加载巡检数据
        /// </summary>
        public override void LoadData() {
            // The point is found first because the device and location are then looked up through
            // the point's DeviceID and LocationID.
            var inspectionPointDTO = ledgerDTO.InspectionPointList.Find((p) =>
                                                                            string.Equals(p.ID, inspectDataDTO.PointID));
            var deviceDTO = ledgerDTO.DeviceList.Find((dev) =>
                                                          string.Equals(dev.ID, inspectionPointDTO.DeviceID));
            var locationDTO = ledgerDTO.LocationList.Find((p) =>
                                                          string.Equals(p.ID, inspectionPointDTO.LocationID));

            // WindSpeed is turned into a string for the VO. The two lists start empty so the loops
            // below can add to them.
            var taskDataItemVO = new TaskDataItemVO {
                Weather = inspectDataDTO.Weather,
                WindSpeed = inspectDataDTO.WindSpeed.ToString(),
                Humidity = inspectDataDTO.Humidity,
                Distance = inspectDataDTO.Distance,
                Temperature = inspectDataDTO.Temperature,
                DevcieName = deviceDTO.Name,
                LocationName = locationDTO.Name,
                PointID = inspectionPointDTO.ID,
                HasPointTemplate = inspectionPointDTO.IsTemplateValid,
                PointName = inspectionPointDTO.GetPointName(),
                IRImagePath = inspectDataDTO.IRPath,
                DCImagePath = inspectDataDTO.DCPath,
                ShotDateTime = inspectDataDTO.ShotDateTime,
                ModifiedDateTime = inspectDataDTO.ModifiedDateTime,
                ExtDatas = new List<DataItemExtDataVO>(),
                TargetDatas = new List<TaskDataItemTargetVO>()
            };

            // Targets are copied in list order. Save and CheckIsNeedSave depend on this, because
            // they pair TargetDatas[i] with TargetInspectDataList[i].
            inspectDataDTO.TargetInspectDataList.ForEach((td) => {
                var targetVO = new TaskDataItemTargetVO();
                targetVO.Name = td.Name;
                targetVO.MaxTemperature = td.MaxTemperature;
                targetVO.UserDefectType = td.UserDefectType;
                targetVO.SystemDefectType = td.SystemDefectType;
                targetVO.UserDefectText = td.UserDefectText;

                taskDataItemVO.TargetDatas.Add(targetVO);
            });

            // A null attachment list is skipped, which leaves ExtDatas empty.
            inspectDataDTO.AttachmentList?.ForEach((edi) => {
                var dataItemExtDataVO = new DataItemExtDataVO();
                dataItemExtDataVO.IRImagePath = edi.IRPath;
                dataItemExtDataVO.DCImagePath = edi.DCPath;

                taskDataItemVO.ExtDatas.Add(dataItemExtDataVO);
            });

            view.TaskDataItem = taskDataItemVO;
            // With no template object the view shows NoTemplate. Otherwise the template's State
            // value is cast directly to TemplateStatus.
            if (inspectionPointDTO.Template == null) {
                view.TemplateState = TemplateStatus.NoTemplate;
            }
            else {
                view.TemplateState = (TemplateStatus)inspectionPointDTO.Template.State;
            }
            view.ReadOnly = readForm;
            // Detail diagnosis stays hidden; CreateController above supplies no diagnosis
            // controller.
            view.DetailDiagnosisVisble = false;
        }

        /// <summary>
        /// 保存检测数据
        /// </summary>
        public override void Save() {
            // With no view attached, Save does nothing.
            if (view != null) {
                // An empty or null result means the data is valid. Any other text is shown to the
                // user at the end of this method.
                string messageStr = view.VerifyDataItem();
                if (string.IsNullOrEmpty(messageStr)) {
                    TaskDataItemVO taskDataItemVO = view.TaskDataItem;
                    // If nothing differs from the DTO, the form just closes and the service is not
                    // called.
                    if (CheckIsNeedSave(taskDataItemVO)) {
                        // The loop runs over the DTO's target count and reads the VO at the same
                        // index. Only the defect type and text go back; MaxTemperature and the
                        // other fields are left alone.
                        for (int i = 0; i < inspectDataDTO.TargetInspectDataList.Count; i++) {
                            TaskDataItemTargetVO targetVO = taskDataItemVO.TargetDatas[i];
                            TargetInspectDataDTO targetInspectDataDTO = inspectDataDTO.TargetInspectDataList[i];

                            targetInspectDataDTO.UserDefectText = targetVO.UserDefectText;
                            targetInspectDataDTO.UserDefectType = targetVO.UserDefectType;
                        }

                        // Persists the whole ledger together with the updated inspection record.
                        AppServiceResult result = saveLedgerDailyService.UpdateItemData(ledgerDTO, inspectDataDTO);
                        if (result.IsSuccess) {
                            // Broadcasts an Update DailyEvent on the event bus after a successful
                            // save.
                            PelriBex.EventBus.EventBus.Current.Publish(new DailyEvent(DailyEventType.Update));

                            view.OnSaveSuccessed();
                        }
                        else {
                            // The DTO keeps the values copied above, so a later CheckIsNeedSave
                            // compares against them.
                            view.OnSaveFailed(result.Message);
                        }
                    }
                    else {
                        view.CloseForm();
                    }
                }
                else {
                    view.ShowMessage(messageStr);
                }
            }
        }

        /// <summary>
        /// 关闭事件判断
        /// </summary>
        /// <returns>是否取消关闭</returns>
        public override bool CancelClose() {
            // False lets the form close. It stays false when nothing has changed.
            bool cancel = false;
            TaskDataItemVO taskDataItemVO = view.TaskDataItem;
            //保存判断   获取保存时的判断方式
            if (CheckIsNeedSave(taskDataItemVO)) {
                // The answer decides the outcome. With Yes and valid data, Save runs and the close
                // goes ahead. With Yes and invalid data, the form stays open. With Cancel, the
                // close goes ahead without saving. Any other answer keeps the form open.
                EnumAsk result = view.AskOKCancel(LanguageUtil.GetLanguageStr("ResAskSaveData"));
                if (result == EnumAsk.Yes) {
                    // Validation is checked here as well so that invalid data keeps the form open;
                    // Save on its own would only show the message.
                    if (string.IsNullOrEmpty(view.VerifyDataItem())) {
                        Save();
                    }
                    else {
                        cancel = true;
                    }
                }
                else if (result == EnumAsk.Cancel) {
                    cancel = false;
                }
                else {
                    cancel = true;
                }
            }
            return cancel;
        }

        /// <summary>
        /// 显示模版编辑窗体
        /// </summary>
        /// <param name="pointID">点ID</param>
        public void ViewTemplate(string pointID) {
            // Views that do not implement IDataItemEditViewModel cannot show the template form, so
            // nothing happens for them.
            IDataItemEditViewModel model = view as IDataItemEditViewModel;
            if (model != null) {
                var pointDTO = ledgerDTO.InspectionPointList.Find(p => p.ID == pointID);
                // A point without a valid template gets a message instead of the editor.
                if (pointDTO.IsTemplateValid) {
                    model.ShowEditTemplateForm(new DeviceTemplateLocalController(ledgerDTO, pointDTO, true));
                }
                else {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceNoTemplate"));
                }
            }
        }

        /// <summary>
        /// 检测数据是否需要保存
        /// </summary>
        /// <param name="taskDataItemVO">检测数据VO</param>
        /// <returns>是或否</returns>
        bool CheckIsNeedSave(TaskDataItemVO taskDataItemVO) {
            // A null or empty target list counts as unchanged.
            if (taskDataItemVO.TargetDatas != null && taskDataItemVO.TargetDatas.Count > 0) {
                // Returns on the first difference found. Example: the user edits only the second
                // target's text; i=0 matches, and i=1 differs on text, so the result is true.
                for (int i = 0; i < taskDataItemVO.TargetDatas.Count; i++) {
                    TaskDataItemTargetVO targetVO = taskDataItemVO.TargetDatas[i];
                    TargetInspectDataDTO targetInspectDataDTO = inspectDataDTO.TargetInspectDataList[i];

                    if (targetVO.UserDefectType != targetInspectDataDTO.UserDefectType) {
                        return true;
                    }
                    // The static string.Equals treats null and null as equal, but null and "" as
                    // different, so clearing a null text to "" counts as a change.
                    if (!string.Equals(targetVO.UserDefectText, targetInspectDataDTO.UserDefectText)) {
                        return true;
                    }
                }
            }
            return false;
        }

        public void Export() {
            // The exported file is a copy of the record's IR image.
            string path = inspectDataDTO.IRPath;

            var inspectionPointDTO = ledgerDTO.InspectionPointList.Find(p => p.ID == inspectDataDTO.PointID);

            var locationDTO = ledgerDTO.LocationList.Find(p => p.ID == inspectionPointDTO.LocationID);
            var deviceDTO = ledgerDTO.DeviceList.Find(p => p.ID == inspectionPointDTO.DeviceID);
            // The default name joins location, device and point names with a 14-digit
            // yyyyMMddHHmmss timestamp and no separators, e.g. "L1" + "D1" + "P1" + timestamp +
            // ".jpg".
            string fileName = locationDTO.Name + deviceDTO.Name + inspectionPointDTO.GetPointName() +
                              DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg";

            // The dialog starts in the user's Personal folder and lists only .jpg files.
            SaveFileDialog save = new SaveFileDialog() {
                Title = LanguageUtil.GetLanguageStr("ResSelectFileSave"),
                FileName = fileName,
                Filter = "(*.jpg)|*.jpg",
                InitialDirectory =
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
            };

            // ShowDialog returns bool?, so both false and null (a cancelled dialog) end the
            // export.
            if(save.ShowDialog() != true) {
                return;
            }

            string filePath = save.FileName;
            if(string.IsNullOrEmpty(filePath)) {
                return;
            }

            // Copies the file as it is and overwrites any existing target. An exception here
            // propagates, so the success message is not shown.
            File.Copy(path, filePath, true);

            // Reached only after the copy has completed.
            view.ShowInfoMessage(LanguageUtil.GetLanguageStr("ResExportSucess"));
        }
    }
}
