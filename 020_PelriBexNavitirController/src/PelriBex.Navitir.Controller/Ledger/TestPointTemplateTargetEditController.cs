/*
 * Edits an existing detection target of a point template. LoadData turns the selected target into
 * a view object, converting each rule's Kelvin threshold back to local units. Save checks the
 * entry through VerifyData and rejects a name held by another non-deleted target. It then updates
 * the matching target in place and rewrites all its rules from the view. The rule text written
 * here, the add controller's format and the parsing in GetRuleTemperature must agree, or
 * thresholds will not survive a save and reload.
 */
using System.Linq;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Localization;
using System;
using PelriBex.Navitir.Controller.VO.Ledger;

namespace PelriBex.Navitir.Controller.Ledger {
    public class TestPointTemplateTargetEditController : TestPointTemplateTargetBaseController {
        public TestPointTemplateTargetEditController(PointTemplateDTO pointDTO, DetectionTargetDTO targetDTO)
            : base(pointDTO, targetDTO) {
        }

        public override void LoadData() {
            view.TitleName = LanguageUtil.GetLanguageStr("ResEditTarget");
            view.EditVisible = true;
            view.PointTargetVO = this.ConvertToRuleVO(selectTargetDTO);
        }

        public override void Save() {
            if (!VerifyData()) {
                return;
            }
            // Keeping the target's own name is allowed, because a clash counts only when the
            // entered name differs from the selected target's name.
            if (pointTemplateDTO.DetectionTargetList.Any(p => p.Name == view.PointTargetVO.Name && !p.IsDeleted) &&
                view.PointTargetVO.Name != selectTargetDTO.Name) {
                view.ShowInformation(LanguageUtil.GetLanguageStr("ResTargetExist"));
                return;
            }
            // Finds the target by the selected target's original name among non-deleted entries,
            // so this lookup must happen before any rename.
            DetectionTargetDTO editDTO = pointTemplateDTO.DetectionTargetList.Find(p => p.Name == selectTargetDTO.Name && !p.IsDeleted);
            editDTO.Name = view.PointTargetVO.Name;
            editDTO.IndependentEnable = view.PointTargetVO.EmissivityEnable;
            editDTO.Emissivity = view.PointTargetVO.EmissivityValue;
            // Levels map to view fields as 2 attention, 3 general, 4 critical and 5 emergency,
            // matching the add controller; rules at other levels are left untouched. Unlike the
            // add path, the rule text is rewritten even for a disabled rule.
            foreach (DiagnosisRuleDTO diagnosisRuleDTO in editDTO.DefectRuleList) {
                switch (diagnosisRuleDTO.Level) {
                    case 2:
                        diagnosisRuleDTO.Enable = view.PointTargetVO.TargetRule.AttentionEnable;
                        diagnosisRuleDTO.Rule = "# $ 目标1.Max>=" + LocalizationManager.GetInstance().CurrentTemperatureConverter.LocalToKelvin(view.PointTargetVO.TargetRule.AttentionValue);
                        break;
                    case 3:
                        diagnosisRuleDTO.Enable = view.PointTargetVO.TargetRule.GeneralEnable;
                        diagnosisRuleDTO.Rule = "# $ 目标1.Max>=" + LocalizationManager.GetInstance().CurrentTemperatureConverter.LocalToKelvin(view.PointTargetVO.TargetRule.GeneralValue);
                        break;
                    case 5:
                        diagnosisRuleDTO.Enable = view.PointTargetVO.TargetRule.EmergencyEnable;
                        diagnosisRuleDTO.Rule = "# $ 目标1.Max>=" + LocalizationManager.GetInstance().CurrentTemperatureConverter.LocalToKelvin(view.PointTargetVO.TargetRule.EmergencyValue);
                        break;
                    case 4:
                        diagnosisRuleDTO.Enable = view.PointTargetVO.TargetRule.CriticalEnable;
                        diagnosisRuleDTO.Rule = "# $ 目标1.Max>=" + LocalizationManager.GetInstance().CurrentTemperatureConverter.LocalToKelvin(view.PointTargetVO.TargetRule.CriticalValue);
                        break;
                }
            }
            // Keeps the selected target's name in step with the renamed entry, so a later lookup
            // by that name still finds it.
            selectTargetDTO.Name = view.PointTargetVO.Name;
            view.SaveSuccessed();
        }

        
        private PointTargetVO ConvertToRuleVO(DetectionTargetDTO pointTargetDTO) {
            PointTargetVO pointTargetVO = new PointTargetVO();
            // 名称
            pointTargetVO.Name = pointTargetDTO.Name;
            // 发射率
            pointTargetVO.EmissivityEnable = pointTargetDTO.IndependentEnable;
            pointTargetVO.EmissivityValue = pointTargetDTO.Emissivity;
            // 诊断
            pointTargetVO.TargetRule = new PointTargetRuleVO();
            // A level with no matching rule leaves its enable flag and value at the
            // PointTargetRuleVO defaults.
            pointTargetDTO.DefectRuleList.ForEach(r =>
            {
                switch (r.Level) {
                    case 2: //attention
                        pointTargetVO.TargetRule.AttentionEnable = r.Enable;
                        pointTargetVO.TargetRule.AttentionValue = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(GetRuleTemperature(r));
                        break;
                    case 4: //critical
                        pointTargetVO.TargetRule.CriticalEnable = r.Enable;
                        pointTargetVO.TargetRule.CriticalValue = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(GetRuleTemperature(r));
                        break;
                    case 5: //emergency
                        pointTargetVO.TargetRule.EmergencyEnable = r.Enable;
                        pointTargetVO.TargetRule.EmergencyValue = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(GetRuleTemperature(r));
                        break;
                    case 3: //general
                        pointTargetVO.TargetRule.GeneralEnable = r.Enable;
                        pointTargetVO.TargetRule.GeneralValue = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(GetRuleTemperature(r));
                        break;
                    default:
                        break;
                }
            });
            return pointTargetVO;
        }

        /// <summary>
        /// Reads the threshold as the text after the last '='; a rule ending in "&gt;=313.15" gives
        /// 313.15 Kelvin. A null, disabled or empty rule returns 273.15 K, which is 0 °C.
        /// KelvinToLocal then shows 0 °C in local units instead of any stored value.
        /// </summary>
        private float GetRuleTemperature(DiagnosisRuleDTO rule) {
            if (rule != null && rule.Enable && !string.IsNullOrEmpty(rule.Rule)) {
                string[] values = rule.Rule.Split('=');
                return float.Parse(values[values.Length - 1]);
            } else {
                return 273.150f;
            }
        }
    }
}
