/*
 * Holds the shared state and checks for the add and edit detection-target dialogs. The add
 * subclass uses the one-argument constructor and leaves selectTargetDTO null; the edit subclass
 * passes the target being edited. BindView must be called before LoadData or Save, since both read
 * the view. Subclasses call VerifyData at the start of Save and stop if it returns false.
 */
using System.Collections.Generic;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Localization;
using PelriBex.Navitir.Types;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
namespace PelriBex.Navitir.Controller.Ledger {
    public abstract class TestPointTemplateTargetBaseController {
        protected PointTemplateDTO pointTemplateDTO = null;
        protected DetectionTargetDTO selectTargetDTO = null;
        protected ITestPointTemplateTargetViewModel view = null;

        public void BindView(ITestPointTemplateTargetViewModel view) {
            this.view = view;
        }

        public TestPointTemplateTargetBaseController(PointTemplateDTO pointDTO) {
            this.pointTemplateDTO = pointDTO;
        }

        public TestPointTemplateTargetBaseController(PointTemplateDTO pointDTO, DetectionTargetDTO targetDTO)
        {
            this.pointTemplateDTO = pointDTO;
            this.selectTargetDTO = targetDTO;
        }


        public abstract void LoadData();

        public abstract void Save();


        /// <summary>
        /// Checks in this order: the view's own item check, whose non-empty result is shown as is;
        /// a non-empty target name; at least one enabled rule; then rising thresholds. The first
        /// failure is shown and false is returned.
        /// </summary>
        protected bool VerifyData() {
            string verifyResult = view.VerifyDataItem();
            if (!string.IsNullOrEmpty(verifyResult)) {
                view.ShowInformation(verifyResult);
                return false;
            }
            // 验证目标
            if (string.IsNullOrEmpty(view.PointTargetVO.Name)) {
                view.ShowInformation(LanguageUtil.GetLanguageStr("ResTargetNameCannotNull"));
                return false;
            }
            if (!view.PointTargetVO.TargetRule.AttentionEnable && !view.PointTargetVO.TargetRule.GeneralEnable && !view.PointTargetVO.TargetRule.CriticalEnable && !view.PointTargetVO.TargetRule.EmergencyEnable)
            {
                view.ShowInformation(LanguageUtil.GetLanguageStr("ResHaveOneDiagRule"));
                return false;
            }
            // Example: attention enabled at 60, general disabled and critical enabled at 50 gives
            // [Attention, Critical]. The message then joins the attention-less text with the
            // critical-temperature text.
            DefectType[] unRightRuleTypes = CheckRuleOrder(view.PointTargetVO.TargetRule);
            if (unRightRuleTypes != null) {
                string message = string.Empty;
                // Pairs follow severity order, so the first entry can never be Emergency and the
                // second never Attention. That is why each switch lists only the three reachable
                // types.
                switch (unRightRuleTypes[0]) {
                    case DefectType.Attention:
                        message = LanguageUtil.GetLanguageStr("ResAttentionTempLess");
                        break;
                    case DefectType.General:
                        message = LanguageUtil.GetLanguageStr("ResNormalTempLess");
                        break;
                    case DefectType.Critical:
                        message = LanguageUtil.GetLanguageStr("ResSevereTempLess");
                        break;
                    default:
                        break;
                }
                switch (unRightRuleTypes[1]) {
                    case DefectType.General:
                        message += LanguageUtil.GetLanguageStr("ResGeneralDefectTemperature");
                        break;
                    case DefectType.Critical:
                        message += LanguageUtil.GetLanguageStr("ResCriticalDefectTemperature");
                        break;
                    case DefectType.Emergency:
                        message += LanguageUtil.GetLanguageStr("ResEmergencyDefectTemperature");
                        break;
                    default:
                        break;
                }
                view.ShowInformation(message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Collects only the enabled rules, in the order Attention, General, Critical, Emergency.
        /// Each value must be strictly less than the next enabled one, so equal thresholds also
        /// fail. Returns the first adjacent pair out of order, or null when fewer than two rules
        /// are enabled or all values rise. Values are compared in the view's units, before any
        /// Kelvin conversion.
        /// </summary>
        private DefectType[] CheckRuleOrder(PointTargetRuleVO pointTargetRuleVO) {
            List<RuleVO> ruleVOs = new List<RuleVO>();

            if (pointTargetRuleVO.AttentionEnable) {
                ruleVOs.Add(new RuleVO(DefectType.Attention, pointTargetRuleVO.AttentionValue));
            }

            if (pointTargetRuleVO.GeneralEnable) {
                ruleVOs.Add(new RuleVO(DefectType.General, pointTargetRuleVO.GeneralValue));
            }

            if (pointTargetRuleVO.CriticalEnable) {
                ruleVOs.Add(new RuleVO(DefectType.Critical, pointTargetRuleVO.CriticalValue));
            }

            if (pointTargetRuleVO.EmergencyEnable) {
                ruleVOs.Add(new RuleVO(DefectType.Emergency, pointTargetRuleVO.EmergencyValue));
            }

            
            for(int i = 0; i<ruleVOs.Count - 1; i++) {
                if (ruleVOs[i].Value >= ruleVOs[i + 1].Value) {
                    return new DefectType[] { ruleVOs[i].Type, ruleVOs[i + 1].Type };
                }
            }

            return null;
        }

        /// <summary>
        /// Pairs a severity with its threshold so the enabled rules can be compared in one list.
        /// </summary>
        private class RuleVO {
            public DefectType Type { get; set; }

            public float Value { get; set; }

            public RuleVO(DefectType type, float value) {
                Type = type;
                Value = value;
            }
        }
    }
}
