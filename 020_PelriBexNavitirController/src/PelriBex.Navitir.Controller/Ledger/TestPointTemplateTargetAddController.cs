/*
 * Adds a new detection target to a point template. Save runs the shared VerifyData checks, then
 * rejects a name already used by a non-deleted target. It then creates the target list if it is
 * null, builds the target with its four diagnosis rules, gives it the next numeric Id, appends it
 * and reports success to the view. Any failed check returns early after showing a message and
 * leaves the template unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Localization;
using System;
using PelriBex.Navitir.Types;
using PelriBex.Navitir.Controller.VO.Ledger;

namespace PelriBex.Navitir.Controller.Ledger {
    public class TestPointTemplateTargetAddController : TestPointTemplateTargetBaseController {
        public TestPointTemplateTargetAddController(PointTemplateDTO pointDTO)
            : base(pointDTO) {
        }

        public override void LoadData() {
            // Hides the parts of the view used only for editing; the edit controller sets this
            // flag to true.
            view.EditVisible = false;
            view.TitleName = LanguageUtil.GetLanguageStr("ResAddTarget");
        }

        public override void Save() {
            if (!VerifyData()) {
                return;
            }
            // Deleted targets are ignored here, so a new target may reuse the name of a deleted
            // one.
            if (pointTemplateDTO.DetectionTargetList != null && pointTemplateDTO.DetectionTargetList.Any(p => p.Name == view.PointTargetVO.Name && !p.IsDeleted)) {
                view.ShowInformation(LanguageUtil.GetLanguageStr("ResTargetExist"));
                return;
            }

            if (pointTemplateDTO.DetectionTargetList == null) {
                pointTemplateDTO.DetectionTargetList = new List<DetectionTargetDTO>();
            }
            DetectionTargetDTO detectionTarget = this.ConvertToRuleDto(view.PointTargetVO);
            // max+1
            int maxNum = 1;
            if (pointTemplateDTO.DetectionTargetList.Count != 0) {
                // The maximum covers every target, deleted ones included, so their Ids are not
                // handed out again; for example, Ids "1" and "3" give "4". Every Id must parse as
                // an Int32 or Convert.ToInt32 throws, and a null Id counts as 0.
                maxNum = pointTemplateDTO.DetectionTargetList.Max(p => Convert.ToInt32(p.Id)) + 1;
            } 
            detectionTarget.Id = maxNum.ToString();

            pointTemplateDTO.DetectionTargetList.Add(detectionTarget);

            view.SaveSuccessed();
        }

        /// <summary>
        /// Builds one rule per severity level, in this order: level 2 from the attention fields, 3
        /// from general, 4 from critical and 5 from emergency. The edit controller relies on this
        /// same level mapping.
        /// </summary>
        private DetectionTargetDTO ConvertToRuleDto(PointTargetVO pointTargetVO)
        {
            DetectionTargetDTO detectionTargetDTO = new DetectionTargetDTO
            {
                Name = pointTargetVO.Name,
                Emissivity = pointTargetVO.EmissivityValue,
                IndependentEnable = pointTargetVO.EmissivityEnable,
                DefectRuleList = new List<DiagnosisRuleDTO>()
            };

            DiagnosisRuleDTO attentionRule = new DiagnosisRuleDTO();
            attentionRule.Level = 2;
            attentionRule.Description = LanguageUtil.GetLanguageStr("ResAttention");
            attentionRule.Enable = pointTargetVO.TargetRule.AttentionEnable;
            // The rule text is written only when the rule is enabled or its value is non-zero;
            // otherwise Rule keeps the new DTO's value. The threshold is converted from local
            // units to Kelvin. The edit controller reads it back by taking the text after the last
            // '=', so this format must stay in step with that parser.
            if (pointTargetVO.TargetRule.AttentionEnable || pointTargetVO.TargetRule.AttentionValue != 0)
            {
                attentionRule.Rule = "# $ 目标1.Max" + ">=" + LocalizationManager.GetInstance().CurrentTemperatureConverter.LocalToKelvin(pointTargetVO.TargetRule.AttentionValue);
            }

            DiagnosisRuleDTO generalRule = new DiagnosisRuleDTO();
            generalRule.Level = 3;
            generalRule.Description = LanguageUtil.GetLanguageStr("ResGeneralDefect");
            generalRule.Enable = pointTargetVO.TargetRule.GeneralEnable;
            if (pointTargetVO.TargetRule.GeneralEnable || pointTargetVO.TargetRule.GeneralValue != 0)
            {
                generalRule.Rule = "# $ 目标1.Max" + ">=" + LocalizationManager.GetInstance().CurrentTemperatureConverter.LocalToKelvin(pointTargetVO.TargetRule.GeneralValue);
            }


            DiagnosisRuleDTO seriousRule = new DiagnosisRuleDTO();
            seriousRule.Level = 4;
            seriousRule.Description = LanguageUtil.GetLanguageStr("ResSevere");
            seriousRule.Enable = pointTargetVO.TargetRule.CriticalEnable;
            if (pointTargetVO.TargetRule.CriticalEnable || pointTargetVO.TargetRule.CriticalValue != 0)
            {
                seriousRule.Rule = "# $ 目标1.Max" + ">=" + LocalizationManager.GetInstance().CurrentTemperatureConverter.LocalToKelvin(pointTargetVO.TargetRule.CriticalValue);
            }


            DiagnosisRuleDTO criticalRule = new DiagnosisRuleDTO();
            criticalRule.Level = 5;
            criticalRule.Description = LanguageUtil.GetLanguageStr("ResCritical");
            criticalRule.Enable = pointTargetVO.TargetRule.EmergencyEnable;
            if (pointTargetVO.TargetRule.EmergencyEnable || pointTargetVO.TargetRule.EmergencyValue != 0)
            {
                criticalRule.Rule = "# $ 目标1.Max" + ">=" + LocalizationManager.GetInstance().CurrentTemperatureConverter.LocalToKelvin(pointTargetVO.TargetRule.EmergencyValue);
            }


            detectionTargetDTO.DefectRuleList.Add(attentionRule);
            detectionTargetDTO.DefectRuleList.Add(generalRule);
            detectionTargetDTO.DefectRuleList.Add(seriousRule);
            detectionTargetDTO.DefectRuleList.Add(criticalRule);

            return detectionTargetDTO;
        }


    }
}
