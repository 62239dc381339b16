/*
 * Shows a point template that came from a device file, in read-only form. The constructor finds
 * the point's location and device in the ledger by ID. LoadData then sets the title and maps the
 * inspection point and its template's detection targets into view objects. It also selects the
 * first target and opens the template's IR file through the base class.
 */
using System.Collections.Generic;
using System.Drawing;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.LanguageUtils;

namespace PelriBex.Navitir.Controller.Device {
    public class PointTemplateFromFileController : PointTemplateController {
        InspectionPointDTO inspectionPointDTO;
        LocationDTO locationDTO;
        DeviceDTO deviceDTO;
        PointTemplateDTO pointTemplate;
        List<PointTargetVO> pointTargetList;

        public PointTemplateFromFileController(InspectionPointDTO inspectionPointDTO, LedgerDTO ledgerDTO) {
            this.inspectionPointDTO = inspectionPointDTO;
            // Matching uses ordinal string equality on the IDs; when none matches, the field is
            // null.
            locationDTO = ledgerDTO.LocationList.Find(delegate (LocationDTO l) {
                return string.Equals(l.ID, inspectionPointDTO.LocationID);
            });
            deviceDTO = ledgerDTO.DeviceList.Find(delegate (DeviceDTO d) {
                return string.Equals(d.ID, inspectionPointDTO.DeviceID);
            });
        }

        public override void LoadData() {
            if (view != null) {
                view.ReadOnly = true;
            }
            view.TitleContent = LanguageUtil.GetLanguageStr("ResDeviceCreateTemplate");
            LoadTestPointData();
        }

        /// <summary>
        /// Returns the number after the last '=' in the rule text, parsed by float.Parse under the
        /// current culture. For a made-up rule "T&gt;=75", the split gives "T&gt;" and "75", so the
        /// result is 75. A null, disabled or empty rule yields 0.
        /// </summary>
        private float GetRuleTemperature(DiagnosisRuleDTO rule) {
            if (rule != null && rule.Enable && !string.IsNullOrEmpty(rule.Rule)) {
                string[] arr = rule.Rule.Split(new char[] { '=' });
                return float.Parse(arr[arr.Length - 1]);
            }
            return 0;
        }

        private void LoadTestPointData() {
            LedgerTestPointVO ledgerTestPointVO = null;
            if (inspectionPointDTO != null) {
                ledgerTestPointVO = new LedgerTestPointVO();
                ledgerTestPointVO.BayName = locationDTO.Name;
                ledgerTestPointVO.DeviceName = deviceDTO.Name;
                ledgerTestPointVO.DeviceNo = deviceDTO.DeviceNo;
                ledgerTestPointVO.TestPointID = inspectionPointDTO.ID;
                ledgerTestPointVO.Name = inspectionPointDTO.GetPointName();
                ledgerTestPointVO.Part = inspectionPointDTO.Part;
                ledgerTestPointVO.Phase =inspectionPointDTO.Phase;
            }
            pointTemplate = inspectionPointDTO.Template;
            if (pointTemplate != null && pointTemplate.DetectionTargetList != null) {
                pointTargetList = new List<PointTargetVO>();
                pointTemplate.DetectionTargetList.ForEach(delegate (DetectionTargetDTO t) {
                    PointTargetVO pointTargetVO = new PointTargetVO();
                    pointTargetVO.Name = t.Name;
                    pointTargetVO.EmissivityEnable = t.IndependentEnable;
                    pointTargetVO.EmissivityValue = t.Emissivity;
                    // Coordinates are cast to int, which truncates toward zero: an X of 12.8
                    // becomes 12.
                    pointTargetVO.AreaSize = new Rectangle((int)t.X, (int)t.Y, (int)t.Width, (int)t.Height);
                    pointTargetList.Add(pointTargetVO);
                    // The target is already in the list, and filling TargetRule afterwards still
                    // shows there because the list holds the same object.
                    pointTargetVO.TargetRule = new PointTargetRuleVO();
                    t.DefectRuleList.ForEach(delegate (DiagnosisRuleDTO r) {
                        // Levels 2 to 5 map to attention, general, critical and emergency. Other
                        // levels are ignored, and a later rule of the same level overwrites an
                        // earlier one.
                        switch (r.Level) {
                            case 2:
                                pointTargetVO.TargetRule.AttentionEnable = r.Enable;
                                pointTargetVO.TargetRule.AttentionValue = GetRuleTemperature(r);
                                break;
                            case 3:
                                pointTargetVO.TargetRule.GeneralEnable = r.Enable;
                                pointTargetVO.TargetRule.GeneralValue = GetRuleTemperature(r);
                                break;
                            case 4:
                                pointTargetVO.TargetRule.CriticalEnable = r.Enable;
                                pointTargetVO.TargetRule.CriticalValue = GetRuleTemperature(r);
                                break;
                            case 5:
                                pointTargetVO.TargetRule.EmergencyEnable = r.Enable;
                                pointTargetVO.TargetRule.EmergencyValue = GetRuleTemperature(r);
                                break;
                        }
                    });
                });

                // The first target is preselected when any exist. The IR file is opened only when
                // a view is bound and the template has a target list.
                if (view != null) {
                    view.TargetList = pointTargetList;
                    if (pointTargetList.Count > 0) {
                        view.SelectedPointTarget = pointTargetList[0];
                    }
                    this.OpenFile(pointTemplate.IRPath);
                }
            }
            if (view != null && ledgerTestPointVO != null) {
                view.TestPoint = ledgerTestPointVO;
            }
        }
    }
}
