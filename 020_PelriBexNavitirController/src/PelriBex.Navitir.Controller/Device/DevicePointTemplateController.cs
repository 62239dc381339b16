/*
 * Shows a read-only view of one inspection point's template as stored on a device, identified by
 * serial number, ledger id and point id. LoadData sets the title and read-only flags on the
 * inherited view, then LoadTestPointData fetches the ledger from the device. It builds the point's
 * summary from the matching location and equipment entries and toggles the palette of the
 * inherited adapter controller according to the template state. It then fetches the point
 * template, turns each detection target and its defect rules into view objects, selects the first
 * target and opens the infrared image path. GetRuleTemperature extracts the number after the last
 * '=' of a rule.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PelriBex.Navitir.Controller.Device
{
    /// <summary>
    /// 检测模板设备Controller
    /// </summary>
    public class DevicePointTemplateController : PointTemplateController
    {
        //导航器序列号
        private string serialNumber;
        //台账id
        private string ledgerID;
        //测试点ID
        private string pointID;
        /// <summary>
        /// Both the ledger and the point template are read from the device named by serialNumber.
        /// </summary>
        private QueryDeviceLedgerService deviceQueryLedgerService;
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="serialNumber">导航仪序列号</param>
        /// <param name="ledgerID">台账id</param>
        /// <param name="pointID">测试点ID</param>
        public DevicePointTemplateController(string serialNumber, string ledgerID, string pointID)
        {
            this.serialNumber = serialNumber;
            this.ledgerID = ledgerID;
            this.pointID = pointID;
            deviceQueryLedgerService = new QueryDeviceLedgerService();
        }
        /// <summary>
        /// 装载检测目标
        /// </summary>
        public override void LoadData()
        {
            // Nothing loads unless the inherited view has been bound first.
            if (view != null)
            {
                view.TitleContent = LanguageUtil.GetLanguageStr("ResCheckModule");
                view.IsOpened = false;
                // The template is shown read-only and not open for editing.
                view.ReadOnly = true;

                LoadTestPointData();
            }
        }
        /// <summary>
        /// 规则温度
        /// </summary>
        /// <param name="rule"></param>
        /// <returns></returns>
        private float GetRuleTemperature(DiagnosisRuleDTO rule)
        {
            // Disabled, missing or empty rules give 0, so a value of 0 can mean no threshold
            // rather than zero degrees.
            if (rule != null && rule.Enable && !string.IsNullOrEmpty(rule.Rule))
            {
                // Takes the text after the last '=': a rule "T=65.5" splits into "T" and "65.5"
                // and returns 65.5. float.Parse follows the current culture and throws
                // FormatException on text that is not a number.
                string[] temStr = rule.Rule.Split('=');
                return float.Parse(temStr[temStr.Length - 1]);
            }
            return 0;
        }
        /// <summary>
        /// 加载测试点数据
        /// </summary>
        private void LoadTestPointData()
        {
            var ledgerResult = deviceQueryLedgerService.GetLedger(new LedgerID(ledgerID), new DeviceID(serialNumber));
            // On a failed result nothing is shown, not even the test point summary.
            if (ledgerResult.IsSuccess)
            {
                LedgerTestPointVO testPoint = null;
                LedgerDTO ledger = ledgerResult.Data;
                if (ledger != null)
                {
                    // Assumes the point id exists in the ledger and that its LocationID and
                    // DeviceID match entries in LocationList and DeviceList.
                    InspectionPointDTO point = ledger.InspectionPointList.Find(d => string.Equals(d.ID, pointID));
                    LocationDTO locationDTO = ledger.LocationList.Find(a => string.Equals(a.ID, point.LocationID));
                    DeviceDTO deviceDTO = ledger.DeviceList.Find(a => string.Equals(a.ID, point.DeviceID));

                    testPoint = new LedgerTestPointVO();
                    testPoint.BayName = locationDTO.Name;
                    testPoint.DeviceName = deviceDTO.Name;
                    testPoint.DeviceNo = deviceDTO.DeviceNo;
                    testPoint.TestPointID = point.ID;
                    testPoint.Name = point.GetPointName();
                    testPoint.Part = point.Part;
                    testPoint.Phase = point.Phase;

                    //校验模板是否存在
                    testPoint.IsTemplateValid = point.Template != null;
                    // Without a template, TemplateState and the palette visibility keep their
                    // previous values.
                    if (point.Template != null)
                    {
                        //模板类型
                        testPoint.TemplateState = point.Template.State;
                        //存在任务的测试点没有相关信息
                        if (point.Template.State == TemplateState.BatchTemplate)
                        {
                            // Batch templates hide the palette, and any other state shows it.
                            this.adapterController.SetPalleteVisible(false);
                        }
                        else
                        {
                            this.adapterController.SetPalleteVisible(true);
                        }
                    }

                    //获取红外图模板
                    var Result = this.deviceQueryLedgerService.GetPointTemplate(new PointTemplateRequest(ledgerID, pointID), new DeviceID(serialNumber));
                    if (Result.IsSuccess)
                    {
                        PointTemplateDTO pointTemplate = Result.Data;
                        if (pointTemplate != null && pointTemplate.DetectionTargetList != null)
                        {
                            List<PointTargetVO> pointTargetList = new List<PointTargetVO>();
                            pointTemplate.DetectionTargetList.ForEach(t =>
                            {
                                PointTargetVO pointTarget = new PointTargetVO();
                                pointTarget.Name = t.Name;
                                pointTarget.EmissivityEnable = t.IndependentEnable;
                                pointTarget.EmissivityValue = t.Emissivity;
                                // Coordinates are cast to int, which truncates toward zero, e.g.
                                // an X of 12.8 becomes 12.
                                pointTarget.AreaSize = new Rectangle((int)t.X, (int)t.Y, (int)t.Width, (int)t.Height);
                                // The target is added before its rule is filled; the list holds
                                // the same object, so the rule set below still shows through it.
                                pointTargetList.Add(pointTarget);
                                pointTarget.TargetRule = new PointTargetRuleVO();
                                t.DefectRuleList.ForEach(r =>
                                {
                                    // Level maps to a threshold: 2 is attention, 3 general, 4
                                    // critical and 5 emergency. Other levels are ignored, and a
                                    // later rule of the same level overwrites an earlier one.
                                    switch (r.Level)
                                    {
                                        case 3:
                                            pointTarget.TargetRule.GeneralEnable = r.Enable;
                                            pointTarget.TargetRule.GeneralValue = this.GetRuleTemperature(r);
                                            break;
                                        case 2:
                                            pointTarget.TargetRule.AttentionEnable = r.Enable;
                                            pointTarget.TargetRule.AttentionValue = this.GetRuleTemperature(r);
                                            break;
                                        case 4:
                                            pointTarget.TargetRule.CriticalEnable = r.Enable;
                                            pointTarget.TargetRule.CriticalValue = this.GetRuleTemperature(r);
                                            break;
                                        case 5:
                                            pointTarget.TargetRule.EmergencyEnable = r.Enable;
                                            pointTarget.TargetRule.EmergencyValue = this.GetRuleTemperature(r);
                                            break;
                                    }
                                });
                            });

                            if (view != null)
                            {
                                view.TargetList = pointTargetList;
                                // With no targets, the current selection is left unchanged.
                                if (pointTargetList.Count > 0)
                                {
                                    view.SelectedPointTarget = pointTargetList[0];
                                }
                                // The infrared image opens only when the template has been loaded
                                // and a view is bound.
                                OpenFile(pointTemplate.IRPath);
                            }
                        }
                    }
                }

                // The summary is set after the targets, so it appears even when the template
                // request failed, as long as the ledger was found.
                if (view != null && testPoint != null)
                {
                    view.TestPoint = testPoint;
                }
            }

        }
    }
}
