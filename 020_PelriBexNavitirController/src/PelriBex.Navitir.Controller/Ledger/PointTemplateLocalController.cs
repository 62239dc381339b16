/*
 * Drives the editor for one inspection point's local-ledger template. It opens an IR file, draws
 * the template's detection targets as rectangle markers, and lets the user add, edit, delete and
 * move them before saving. Each target is held twice: as a DTO in pointTemplate and as a view
 * object in view.TargetList. The two are matched by name among entries not flagged IsDeleted. Save
 * and CancelClose coordinate through isChange and stopClose: stopClose true means the window must
 * stay open.
 */
using PelriBex.Navitir.Controller.Ledger;
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using NORVAVAN.PdmIR.Application.Ledger;
using PelriBex.Navitir.Types;
using PelriBex.Navitir.Controller.VO.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.LanguageUtils;
using System.Drawing;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using PelriBex.Navitir.Controller.VO.IR;
using System.IO;

namespace PelriBex.Navitir.Controller.Ledger
{
    /// <summary>
    /// 本地台账-检测点模板控制器
    /// </summary>
    public class PointTemplateLocalController : PointTemplateController
    {
        /// <summary>
        /// 检测点模板
        /// </summary>
        protected PointTemplateDTO pointTemplate;


        /// <summary>
        /// 台账信息
        /// </summary>
        protected LedgerDTO ledgerInfoDTO;
       
        /// <summary>
        /// 检测点
        /// </summary>
        protected InspectionPointDTO pointDTO;
        /// <summary>
        /// 保存检测点模板服务
        /// </summary>
        protected SavePointTemplateService savePointTemplateService;
        /// <summary>
        /// 停止关闭
        /// </summary>
        protected bool stopClose;
       
        /// <summary>
        /// 模板尺寸
        /// </summary>
        private Size templateSize;
     
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="ledgerInfoDTO">台账信息</param>
        /// <param name="pointDTO">检测点</param>

        public PointTemplateLocalController(LedgerDTO ledgerInfoDTO, InspectionPointDTO pointDTO)
        {
            this.ledgerInfoDTO = ledgerInfoDTO;
            this.pointDTO = pointDTO;

            // pointTemplate starts as the point's own template, which may be null; AddTarget
            // creates one when needed.
            this.pointTemplate = this.pointDTO.Template;
            this.savePointTemplateService = new SavePointTemplateService();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public override void LoadData()
        {
            // Nothing is loaded until a view has been bound, since every step below writes to it.
            if (this.view == null)
            {
                return;
            }
            this.view.TitleContent = LanguageUtil.GetLanguageStr("ResDeviceCreateTemplate");
            this.view.ReadOnly = false;
            // IsOpened is cleared so the first OpenFile call draws stored targets at their saved
            // coordinates instead of rescaling them from a previous image.
            this.view.IsOpened = false;
            //绑定检测点数据
            this.LoadTestPointData();
            // The target list is filled before the file is opened because OpenFile builds its
            // markers from view.TargetList.
            this.LoadTestPointTemplateData();
            this.adapterController.SetViewReadOnly(false);
            if (this.pointTemplate != null)
            {
                // saveFilePath is taken from the adapter after a successful open; Save later sends
                // it as IRFilePath.
                if (OpenFile(this.pointTemplate.IRPath))
                {
                    this.saveFilePath = this.irFileAdapter.GetFileName();
                }
            }
        }

        /// <summary>
        /// 设置Ir文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns>成功或失败</returns>
        public override bool SetFile(string filePath)
        {
            // Choosing the file the template already uses returns false without reopening it or
            // marking a change; with no template the comparison is against null, so only a null
            // path is rejected there.
            if (filePath == this.pointTemplate?.IRPath)
            {
                return false;
            }
            if (OpenFile(filePath))
            {
                this.saveFilePath = this.irFileAdapter.GetFileName();
                // A newly opened file counts as an edit, so CancelClose will ask whether to save.
                isChange = true;
                return true;
            }
            return false;
        }
        #region 打开Ir文件
        /// <summary>
        /// 打开Ir文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public override bool OpenFile(string filePath)
        {
            // A missing path returns false with no message; an existing file the adapter cannot
            // open shows the format error instead.
            if (File.Exists(filePath))
            {
                //是否已打开文件
                var isOpened = this.view.IsOpened;

                if (this.irFileAdapter.OpenCopy(filePath))
                {
                    // For Default-state templates the file must also carry a valid visual image;
                    // otherwise the just-opened file is closed again and the open fails.
                    if (GetTemplateState() == TemplateState.Default && !irFileAdapter.IsVisualImageVaild())
                    {
                        irFileAdapter.Close();
                        this.view.ShowMessage(LanguageUtil.GetLanguageStr("ResIROpenFail"));
                        return false;
                    }
                    //先清除标注，否则会闪烁
                    this.irFileAdapter.ClearMarker();


                    this.adapterController.BindAdapter(this.irFileAdapter);
                    //设置IRMode
                    this.view.IRFileMode = this.adapterController.GetViewModel();
                    if (this.view.TargetList != null)
                    {
                        // Only when replacing an already opened image: rectangles are scaled from
                        // templateSize, the previous file's thermal size, to the new IR size, the
                        // template dimensions are set to the new size, and the view list is
                        // rebuilt from the scaled DTOs. Going from 320x240 to 640x480 doubles
                        // every X, Y, Width and Height.
                        if (isOpened)
                        {
                            var irSize = this.adapterController.GetIRSize();
                            //按新图像尺寸缩放原先设置的识别区域
                            pointTemplate.DetectionTargetList = this.ConvertTargetSize(this.ConvertTargetDTO(this.view.TargetList), this.templateSize, irSize);
                            pointTemplate.Width = irSize.Width;
                            pointTemplate.Height = irSize.Height;
                            this.view.TargetList = this.ConvertPointTargetVO(pointTemplate.DetectionTargetList);
                        }
                        foreach (PointTargetVO item in this.view.TargetList)
                        {
                            // Rectangles with zero width or zero height, and deleted targets, get
                            // no marker.
                            if (item.AreaSize.Width == 0)
                            {
                                continue;
                            }
                            if (item.AreaSize.Height == 0)
                            {
                                continue;
                            }
                            if (item.IsDeleted)
                            {
                                continue;
                            }
                            //添加目标
                            var rect = new MarkerRectangle(item.Name, item.EmissivityValue, item.AreaSize);
                            // Emissivity is pushed through UpdateMarker only after the marker was
                            // added successfully.
                            if (this.adapterController.AddRectangleMarker(rect))
                            {
                                this.adapterController.UpdateMarker(rect);
                            }
                        }
                    }
                    this.view.IsOpened = true;
                    // Remembered as the old size for the rescale done by the next OpenFile.
                    this.templateSize = this.irFileAdapter.GetThermalSize();
                    return true;
                }
                else
                {
                    this.view.ShowMessage(@LanguageUtil.GetLanguageStr("ResSelectCorrectFileFormat"));
                }


            }
            return false;
        }
        #endregion

        /// <summary>
        /// 设置模式
        /// </summary>
        /// <param name="mode">模式</param>
        /// <returns>成功或失败</returns>
        public override bool SetViewModel(IRMode mode)
        {
            return this.adapterController.SetViewMode(mode);
        }

        #region 添加目标
        //添加目标
        public override void AddTarget()
        {
            // Collects the names of undeleted targets that exist before the dialog opens, so the
            // one the dialog adds can be told apart afterwards.
            List<string> oldNames = new List<string>();

            if (this.pointTemplate != null && this.pointTemplate.DetectionTargetList != null)
            {
                foreach (var item in this.pointTemplate.DetectionTargetList)
                {
                    if (!item.IsDeleted)
                    {
                        oldNames.Add(item.Name);
                    }
                }
            }
            else
            {
                // If either the template or its target list is missing, a fresh template replaces
                // pointTemplate and is handed to the dialog.
                this.pointTemplate = new PointTemplateDTO();
            }

            TestPointTemplateTargetAddController controller = new TestPointTemplateTargetAddController(this.pointTemplate);
            if (this.view.ShowPointTargetForm(controller))
            {
                // The code relies on the dialog having appended the new target to
                // pointTemplate.DetectionTargetList; it is the first undeleted entry whose name
                // was not collected above. The rectangle is a centred square one fifth of the IR
                // width: for 640x480, Width and Height are 128, X is (640-128)/2 = 256 and Y is
                // (480-128)/2 = 176.
                var size = this.adapterController.GetIRSize();
                var target = this.pointTemplate.DetectionTargetList.Find(p => !oldNames.Contains(p.Name) && !p.IsDeleted);
                target.Width = size.Width / 5;
                target.Height = target.Width;
                target.X = (size.Width - target.Width) / 2;
                target.Y = (size.Height - target.Height) / 2;
                //添加目标到列表
                if (this.view.TargetList == null)
                {
                    this.view.TargetList = new List<PointTargetVO>();
                }
                PointTargetVO targetVO = this.ConvertPointTargetVO(target);
                this.view.TargetList.Add(targetVO);
                //添加目标
                var rect = new MarkerRectangle(targetVO.Name, targetVO.EmissivityValue, targetVO.AreaSize);
                // If the marker is added, the new target becomes the grid selection and the
                // template is marked changed; otherwise only a failure message is shown, while the
                // target remains in both lists.
                if (this.adapterController.AddRectangleMarker(rect))
                {
                    // Emissivity is applied to the marker only when the target has its own
                    // emissivity enabled.
                    if (targetVO.EmissivityEnable)
                    {
                        this.adapterController.UpdateMarker(rect);
                    }
                    this.view.SelectedPointTarget = targetVO;
                    this.view.RefreshTargetGridSelect();
                    isChange = true;
                }
                else
                {
                    this.view.ShowMessage(LanguageUtil.GetLanguageStr("ResTargetSaveFail"));

                }
            }
        }
        #endregion

        #region 编辑目标
        //编辑目标
        public override void EditTarget()
        {
            // The DTO and the view object are both looked up by the name the target had before
            // editing, skipping deleted entries that may share that name.
            string oldName = this.view.SelectedPointTarget.Name;
            DetectionTargetDTO SelectedPointTargetDTO = this.pointTemplate.DetectionTargetList.Find(p => p.Name == oldName && !p.IsDeleted);
            TestPointTemplateTargetEditController controller = new TestPointTemplateTargetEditController(this.pointTemplate, SelectedPointTargetDTO);
            // The edit dialog changes SelectedPointTargetDTO in place, so once confirmed the view
            // object is refreshed from that DTO's name, emissivity and rule temperatures.
            if (this.view.ShowPointTargetForm(controller))
            {
                PointTargetVO targetVO = view.TargetList.Find(p => p.Name == oldName && !p.IsDeleted);
                targetVO.Name = SelectedPointTargetDTO.Name;
                targetVO.EmissivityEnable = SelectedPointTargetDTO.IndependentEnable;
                targetVO.EmissivityValue = SelectedPointTargetDTO.Emissivity;
                targetVO.TargetRule = this.ConvertTargetRuleVO(SelectedPointTargetDTO.DefectRuleList);

                var newTargetVO = this.view.TargetList.Find(p => p.Name == SelectedPointTargetDTO.Name && !p.IsDeleted);
                this.view.SelectedPointTarget = newTargetVO;
                // A rename first moves the existing marker to the new name, then its rectangle and
                // emissivity are refreshed under that name.
                if (oldName != newTargetVO.Name)
                {
                    this.adapterController.UpdateMarkerName(oldName, newTargetVO.Name);
                }
                this.adapterController.UpdateMarker(new MarkerRectangle(newTargetVO.Name, newTargetVO.EmissivityValue, newTargetVO.AreaSize));
                this.view.RefreshTargetGridSelect();
                isChange = true;
            }
        }
        #endregion

        #region 删除目标
        //删除目标
        public override void DeleteTarget()
        {
            //询问
            var content = LanguageUtil.GetLanguageStr("ResRemoveTarget").Replace("{0}", view.SelectedPointTarget.Name);
            // Cancelling the prompt leaves the marker and both lists untouched.
            if (!this.view.AskOKORCancel(content))
            {
                return;
            }
            // Deletion is soft: the marker is removed and the matching DTO and view object are
            // only flagged IsDeleted. The flagged view object still travels to the service in the
            // save request.
            this.adapterController.RemoveMarker(view.SelectedPointTarget.Name);

            DetectionTargetDTO target = pointTemplate.DetectionTargetList.Find(p => p.Name == view.SelectedPointTarget.Name && !p.IsDeleted);
            target.IsDeleted = true;
            PointTargetVO targetVO = view.TargetList.Find(p => p.Name == view.SelectedPointTarget.Name && !p.IsDeleted);
            targetVO.IsDeleted = true;
            this.view.RefreshTargetGridSelect();
            isChange = true;
        }
        #endregion


        #region 保存
        //保存
        public override void Save()
        {
            // Moved rectangles are checked first so that dragging a marker alone counts as a
            // change; with no change the form simply closes.
            CheckMovePointTarget();
            if (isChange==false)
            {
                view.CloseForm();
                return;
            }
            
         
            // At least one undeleted target is required; a failure sets stopClose so CancelClose
            // keeps the window open.
            if (!this.Check())
            {
                this.view.ShowMessage(LanguageUtil.GetLanguageStr("ResHaveOneTarget"));
                stopClose = true;
                return;
            }
           
            //识别矩形区域
            #region 更新所有的矩形大小
            if (this.pointTemplate != null)
            {
                // Copies each rectangle the user moved or resized in the view into its DTO and
                // refreshes its marker; DTOs with no matching undeleted view entry are left as
                // they are.
                foreach (var item in this.pointTemplate.DetectionTargetList.Where(p => !p.IsDeleted))
                {
                    var size = this.view.TargetList.FirstOrDefault(p => p.Name == item.Name && !p.IsDeleted);
                    if (size == null)
                    {
                        continue;
                    }
                    if (size.AreaSize.X == item.X && size.AreaSize.Y == item.Y
                        && size.AreaSize.Width == item.Width && size.AreaSize.Height == item.Height)
                    {
                        continue;
                    }
                    item.X = size.AreaSize.X;
                    item.Y = size.AreaSize.Y;
                    item.Width = size.AreaSize.Width;
                    item.Height = size.AreaSize.Height;
                    this.adapterController.UpdateMarker(new MarkerRectangle(item.Name, item.Emissivity, size.AreaSize));
                }
            }
            #endregion
            // The adapter saves before SaveDCImage is asked for an image path; an empty or
            // whitespace path aborts the save and keeps the window open.
            this.adapterController.Save();  
            SavePointTemplateRequest request = new SavePointTemplateRequest();
            request.DCFilePath = this.adapterController.SaveDCImage("");
            // Targets sent to the service come from the view list, including entries flagged
            // deleted, with their rules rebuilt by ConvertTargetDTO.
            request.InspectionTargetList = this.ConvertTargetDTO(this.view.TargetList);
            request.IRSize = this.adapterController.GetIRSize();
            request.IRFilePath = this.saveFilePath;
            request.TemplateState = GetTemplateState();
            if (string.IsNullOrWhiteSpace(request.DCFilePath))
            {
                this.view.ShowMessage(LanguageUtil.GetLanguageStr("ResIRSaveFail"));
                this.stopClose = true;
                return;
            }
            //保存数据
            var result = this.savePointTemplateService.Save(this.ledgerInfoDTO, new PointID(this.pointDTO.ID), request);

            // On success, each ledger point with the returned ID gets the saved file path, update
            // time and template, and isChange is cleared. On failure the service message is shown
            // and the window stays open.
            if (result.IsSuccess)
            {
                foreach (InspectionPointDTO pointDTO in this.ledgerInfoDTO.InspectionPointList)
                {
                    if (pointDTO.ID == result.Data.ID)
                    {
                        pointDTO.DatFilePath = result.Data.DatFilePath;
                        pointDTO.UpdateTime = result.Data.UpdateTime;
                        pointDTO.Template = result.Data.Template;
                    }
                }
                isChange = false;
                this.view.SaveSuccessed();
            }
            else
            {
                this.stopClose = true;
                this.view.ShowMessage(result.Message);
            }


        }
        /// <summary>
        /// 获取模板状态
        /// </summary>
        /// <returns>模板状态</returns>
        protected virtual TemplateState GetTemplateState()
        {
            // Without a point or a stored template the state is Default, which is also what makes
            // OpenFile demand a valid visual image.
            if (this.pointDTO == null || this.pointDTO.Template == null)
            {
                return TemplateState.Default;
            }
            return this.pointDTO.Template.State;
        }

        /// <summary>
        /// 转换目标DTO
        /// </summary>
        /// <param name="targetAreaVOs">目标区域视图对象集</param>
        /// <returns>目标视图对象集</returns>
        protected List<DetectionTargetDTO> ConvertTargetDTO(List<PointTargetVO> targetAreaVOs)
        {
            // Builds one DTO per view target, copying identity, emissivity and rectangle. It
            // always attaches four rules, in the order Attention, General, Critical, Emergency.
            List<DetectionTargetDTO> detectionTargetDTOs = new List<DetectionTargetDTO>();
            foreach (var item in targetAreaVOs)
            {
                DetectionTargetDTO targetDTO = new DetectionTargetDTO();
                targetDTO.Id = item.Id;
                targetDTO.IsDeleted = item.IsDeleted;

                targetDTO.Name = item.Name;
                targetDTO.Emissivity = item.EmissivityValue;
                targetDTO.IndependentEnable = item.EmissivityEnable;
                targetDTO.DefectRuleList = new List<DiagnosisRuleDTO>();

                DiagnosisRuleDTO rule = new DiagnosisRuleDTO();
                //1、注意温度
                rule.Level = (int)DefectType.Attention;
                rule.Description = LanguageUtil.GetLanguageStr("ResAttention");

                rule.Enable = item.TargetRule.AttentionEnable;
                // A threshold of 0 leaves Rule unset, which GetRuleTemperature reads back as 0.
                // Otherwise a target named A with threshold 80 gets the rule text # $ A.Max>=80.
                if (item.TargetRule.AttentionValue != 0)
                {
                    rule.Rule = string.Format("# $ {0}.Max>={1}", item.Name, item.TargetRule.AttentionValue);
                }

                //2、一般缺陷温度
                DiagnosisRuleDTO rule2 = new DiagnosisRuleDTO();
                rule2.Level = (int)DefectType.General;
                rule2.Description =@LanguageUtil.GetLanguageStr("ResGeneralDefect");
                rule2.Enable = item.TargetRule.GeneralEnable;
                if (item.TargetRule.GeneralValue != 0)
                {
                    rule2.Rule = string.Format("# $ {0}.Max>={1}", item.Name, item.TargetRule.GeneralValue);
                }

                //3、严重缺陷温度
                DiagnosisRuleDTO rule3 = new DiagnosisRuleDTO();
                rule3.Level = (int)DefectType.Critical;
                rule3.Description = LanguageUtil.GetLanguageStr("ResSevere");
                rule3.Enable = item.TargetRule.CriticalEnable;
                if (item.TargetRule.CriticalValue != 0)
                {
                    rule3.Rule = string.Format("# $ {0}.Max>={1}", item.Name, item.TargetRule.CriticalValue);
                }

                //4、紧急缺陷温度
                DiagnosisRuleDTO rule4 = new DiagnosisRuleDTO();
                rule4.Level = (int)DefectType.Emergency;
                rule4.Description = LanguageUtil.GetLanguageStr("ResCritical");
                rule4.Enable = item.TargetRule.EmergencyEnable;
                if (item.TargetRule.EmergencyValue != 0)
                {
                    rule4.Rule = string.Format("# $ {0}.Max>={1}", item.Name, item.TargetRule.EmergencyValue);
                }

                targetDTO.DefectRuleList.Add(rule);
                targetDTO.DefectRuleList.Add(rule2);
                targetDTO.DefectRuleList.Add(rule3);
                targetDTO.DefectRuleList.Add(rule4);
                targetDTO.X = item.AreaSize.X;
                targetDTO.Y = item.AreaSize.Y;
                targetDTO.Width = item.AreaSize.Width;
                targetDTO.Height = item.AreaSize.Height;
                detectionTargetDTOs.Add(targetDTO);
            }
            return detectionTargetDTOs;
        }
        #endregion

        #region 关闭窗口前
        //关闭窗口前
        public override bool CancelClose()
        {
            // stopClose is reset on every call, and the return value tells the caller whether to
            // keep the window open.
            this.stopClose = false;
            CheckMovePointTarget();
            if (this.isChange)
            {
                // Yes saves, and a failed save sets stopClose again; Cancel keeps the window open.
                EnumAsk enumAsk = this.view.AskYesNoCancel(LanguageUtil.GetLanguageStr("ResSaveExit"));
                if (enumAsk == EnumAsk.Yes)
                {
                    this.Save();
                }
                else if (enumAsk == EnumAsk.No)
                {
                    // No discards edits: it reloads the ledger from the local store and replaces
                    // the point's template with the stored one for the same point ID, or null if
                    // that point is not found.
                    if (pointDTO != null)
                    {
                        var updateLedgerInfoDTO = new QueryLocalLedgerService().GetLedger(new LedgerID(this.ledgerInfoDTO.ID)).Data;
                        pointDTO.Template = updateLedgerInfoDTO.InspectionPointList.Find(p => p.ID == pointDTO.ID)?.Template;
                    }
                    this.stopClose = false;
                }
                else
                {
                    this.stopClose = true;
                }
            }
            return this.stopClose;
        }
        #endregion



        #region 检查
        //检查 检查目标和规则
        public bool Check()
        {
            //检查目标是否为空
            if (this.pointTemplate == null)
            {
                return false;
            }
            // Valid only if the template has at least one target not flagged deleted; an empty
            // list and a list of only deleted targets both fail.
            if (this.pointTemplate.DetectionTargetList == null
                || this.pointTemplate.DetectionTargetList.Count == 0
                || this.pointTemplate.DetectionTargetList.Where(p => !p.IsDeleted).Count() == 0)
            {
                return false;
            }


            return true;
        }

        //检查用户的区域矩形是否有移动
        protected void CheckMovePointTarget()
        {
            // Compares each undeleted DTO with the undeleted view object of the same name. The
            // first differing X, Y, Width or Height sets isChange and stops the scan. This method
            // never clears isChange.
            if (this.pointTemplate != null && this.pointTemplate.DetectionTargetList != null)
            {
                foreach (var item in this.pointTemplate.DetectionTargetList)
                {
                    if (item.IsDeleted)
                    {
                        continue;
                    }
                    PointTargetVO pointTargetVO = this.view.TargetList.Find(p => p.Name == item.Name && !p.IsDeleted);
                    if (pointTargetVO.AreaSize.X == item.X
                        && pointTargetVO.AreaSize.Y == item.Y
                        && pointTargetVO.AreaSize.Width == item.Width
                        && pointTargetVO.AreaSize.Height == item.Height
                        )
                    {
                        continue;
                    }
                    //该检测点对象已经发生改变
                    this.isChange = true;
                    break;

                }
            }
        }
        #endregion



        #region 加载测试点模板数据
        /// <summary>
        /// 获取规则温度
        /// </summary>
        /// <param name="rule">规则</param>
        /// <returns>规则温度</returns>
        private float GetRuleTemperature(DiagnosisRuleDTO rule)
        {
            // Only an enabled rule with text yields a temperature: the number after the last '=',
            // so # $ A.Max>=80 gives 80. Disabled or empty rules give 0.
            if (rule != null && rule.Enable && !string.IsNullOrEmpty(rule.Rule))
            {
                string[] rs = rule.Rule.Split('=');
                return float.Parse(rs[rs.Length - 1]);
            }
            return 0f;
        }
        /// <summary>
        /// 加载测试点的数据
        /// </summary>
        protected void LoadTestPointData()
        {
            // Builds the point header from the ledger's location and device entries whose IDs
            // match the point.
            if (this.pointDTO != null)
            {
                LedgerTestPointVO ledgerTestPointVO = new LedgerTestPointVO();
                ledgerTestPointVO.BayName = ledgerInfoDTO.LocationList.Find(p => p.ID == pointDTO.LocationID).Name;
                var device = ledgerInfoDTO.DeviceList.Find(p => p.ID == pointDTO.DeviceID);
                ledgerTestPointVO.DeviceName = device.Name;
                ledgerTestPointVO.DeviceNo = device.DeviceNo;
                ledgerTestPointVO.TestPointID = pointDTO.ID;
                ledgerTestPointVO.Name = pointDTO.GetPointName();
                ledgerTestPointVO.Part = pointDTO.Part;
                ledgerTestPointVO.Phase = pointDTO.Phase;
                ledgerTestPointVO.IsTemplateValid = this.pointDTO.Template != null;
                if (ledgerTestPointVO.IsTemplateValid)
                {
                    ledgerTestPointVO.TemplateState = this.pointDTO.Template.State;
                    // The palette is hidden for BatchTemplate templates and shown for any other
                    // state; without a template it is left as it was.
                    if (this.pointDTO.Template.State == TemplateState.BatchTemplate)
                    {
                        this.adapterController.SetPalleteVisible(false);
                    }
                    else
                    {
                        this.adapterController.SetPalleteVisible(true);
                    }
                }

                this.view.TestPoint = ledgerTestPointVO;
            }
        }

        /// <summary>
        /// 绑定检测点模板数据
        /// </summary>
        protected void LoadTestPointTemplateData()
        {
            // Rebuilds a view object for every DTO, deleted ones included. Coordinates are cast to
            // int for the rectangle, and each rule is read by its level.
            if (this.pointTemplate != null && this.pointTemplate.DetectionTargetList != null)
            {
                //重构模板目标视图对象和规则视图对象
                List<PointTargetVO> pointTargetList = new List<PointTargetVO>();
                this.pointTemplate.DetectionTargetList.ForEach(t =>
                {
                    PointTargetVO pointTargetVO = new PointTargetVO();
                    pointTargetVO.Id = t.Id;
                    pointTargetVO.Name = t.Name;
                    pointTargetVO.IsDeleted = t.IsDeleted;
                    pointTargetVO.EmissivityEnable = t.IndependentEnable;
                    pointTargetVO.EmissivityValue = t.Emissivity;
                    pointTargetList.Add(pointTargetVO);
                    //目标区域框，大小和位置
                    pointTargetVO.AreaSize = new Rectangle((int)t.X, (int)t.Y, (int)t.Width, (int)t.Height);
                    //初始化规则
                    pointTargetVO.TargetRule = new PointTargetRuleVO();

                    t.DefectRuleList.ForEach(r =>
                    {
                        switch (r.Level)
                        {
                            case (int)DefectType.Attention:
                                pointTargetVO.TargetRule.AttentionEnable = r.Enable;
                                pointTargetVO.TargetRule.AttentionValue = this.GetRuleTemperature(r);
                                break;
                            case (int)DefectType.Critical:
                                pointTargetVO.TargetRule.CriticalEnable = r.Enable;
                                pointTargetVO.TargetRule.CriticalValue = this.GetRuleTemperature(r);
                                break;
                            case (int)DefectType.Emergency:
                                pointTargetVO.TargetRule.EmergencyEnable = r.Enable;
                                pointTargetVO.TargetRule.EmergencyValue = this.GetRuleTemperature(r);
                                break;
                            case (int)DefectType.General:
                                pointTargetVO.TargetRule.GeneralEnable = r.Enable;
                                pointTargetVO.TargetRule.GeneralValue = this.GetRuleTemperature(r);
                                break;
                        }
                    });
                });
                //绑定目标列表
                this.view.TargetList = pointTargetList;
                //设置选中第一个目标
                if (pointTargetList.Count > 0)
                {
                    // The first entry of the list is selected, whatever its IsDeleted flag.
                    this.view.SelectedPointTarget = pointTargetList[0];
                }
            }
        }

        #endregion

        #region 关闭文件
        /// <summary>
        /// 关闭文件
        /// </summary>
        public override void Close()
        {

            this.adapterController.Close();
        }
        #endregion


        #region 选中标记
        //选中标记
        public override void SetSelectTarget(string name)
        {

            this.adapterController.SelectMarker(name);
        }
        #endregion



        /// <summary>
        /// 转换点目标规则视图对象
        /// </summary>
        /// <param name="DetectionTargetList">规则集合</param>
        /// <returns>点目标规则视图对象</returns>
        private PointTargetRuleVO ConvertTargetRuleVO(List<DiagnosisRuleDTO> DetectionTargetList)
        {
            PointTargetRuleVO targetRule = new PointTargetRuleVO();
            // Rules with a level other than the four known ones are ignored, and if a level
            // appears twice the later rule wins.
            DetectionTargetList.ForEach(r =>
            {
                switch (r.Level)
                {
                    case (int)DefectType.Attention:
                        targetRule.AttentionEnable = r.Enable;
                        targetRule.AttentionValue = this.GetRuleTemperature(r);
                        break;
                    case (int)DefectType.Critical:
                        targetRule.CriticalEnable = r.Enable;
                        targetRule.CriticalValue = this.GetRuleTemperature(r);
                        break;
                    case (int)DefectType.Emergency:
                        targetRule.EmergencyEnable = r.Enable;
                        targetRule.EmergencyValue = this.GetRuleTemperature(r);
                        break;
                    case (int)DefectType.General:
                        targetRule.GeneralEnable = r.Enable;
                        targetRule.GeneralValue = this.GetRuleTemperature(r);
                        break;
                }
            });
            return targetRule;
        }

        /// <summary>
        /// 转换点目标视图对象
        /// </summary>
        /// <param name="target">目标</param>
        /// <returns>点目标视图对象</returns>
        protected PointTargetVO ConvertPointTargetVO(DetectionTargetDTO target)
        {
            PointTargetVO targetVO = new PointTargetVO()
            {
                Id = target.Id,
                Name = target.Name,
                EmissivityValue = target.Emissivity,
                IsDeleted = target.IsDeleted,
                EmissivityEnable = target.IndependentEnable,
                AreaSize = new Rectangle((int)target.X, (int)target.Y, (int)target.Width, (int)target.Height),
                //初始化规则
                TargetRule = this.ConvertTargetRuleVO(target.DefectRuleList)
            };
            return targetVO;
        }

        /// <summary>
        /// 转换点目标视图对象
        /// </summary>
        /// <param name="detectionTargets">目标</param>
        /// <returns>点目标视图对象集</returns>
        protected List<PointTargetVO> ConvertPointTargetVO(List<DetectionTargetDTO> detectionTargets)
        {
            List<PointTargetVO> pointTargetList = new List<PointTargetVO>();
            // With no template the result is empty, whatever list is passed in.
            if (this.pointTemplate != null)
            {
                foreach (var detectionTargetItem in detectionTargets)
                {
                    pointTargetList.Add(this.ConvertPointTargetVO(detectionTargetItem));
                }

            }
            return pointTargetList;
        }

        /// <summary>
        /// 转换目标尺寸
        /// </summary>
        /// <param name="detectionTargetDTOs">检测目标集</param>
        /// <param name="oldSize">原始尺寸</param>
        /// <param name="newSize">新的尺寸</param>
        /// <returns>检测目标集</returns>
        protected List<DetectionTargetDTO> ConvertTargetSize(List<DetectionTargetDTO> detectionTargetDTOs, Size oldSize, Size newSize)
        {
            List<DetectionTargetDTO> newTargetDTOs = new List<DetectionTargetDTO>();
            // Scale factors are new size over old size, per axis. Each coordinate is multiplied
            // and rounded with Convert.ToInt16, which rounds halves to even. Going from 320x240 to
            // 640x480 turns X 10, Y 20, Width 50, Height 40 into 20, 40, 100, 80.
            double oldRateWidth = (double)newSize.Width / oldSize.Width;
            double oldRateHeight = (double)newSize.Height / oldSize.Height;
            foreach (var target in detectionTargetDTOs)
            {
                DetectionTargetDTO detectionTargetDTO = new DetectionTargetDTO();
                detectionTargetDTO.X = Convert.ToInt16(target.X * oldRateWidth);
                detectionTargetDTO.Y = Convert.ToInt16(target.Y * oldRateHeight);

                detectionTargetDTO.Width = Convert.ToInt16(target.Width * oldRateWidth);
                detectionTargetDTO.Height = Convert.ToInt16(target.Height * oldRateHeight);
                detectionTargetDTO.Id = target.Id;
                detectionTargetDTO.IsDeleted = target.IsDeleted;
                detectionTargetDTO.Emissivity = target.Emissivity;
                detectionTargetDTO.IndependentEnable = target.IndependentEnable;
                detectionTargetDTO.Name = target.Name;
                // The rule list is the same list object as the source DTO's, not a copy.
                detectionTargetDTO.DefectRuleList = target.DefectRuleList;
                newTargetDTOs.Add(detectionTargetDTO);
            }
            return newTargetDTOs;
        }

    }
}
