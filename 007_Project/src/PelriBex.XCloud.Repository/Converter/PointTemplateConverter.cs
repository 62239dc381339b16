/*
 * Converts point templates in both directions between the repository's file model and the ledger
 * domain entity, and also converts a standalone list of inspection targets into detection target
 * models. Each conversion builds new objects, copying every detection or inspection target and
 * each of its diagnosis rules field by field into freshly created lists, in source order. A null
 * target list or rule list on the source becomes an empty list on the result. The methods are
 * static and hold no state, so they can be called in any order.
 */
using PelriBex.XCloud.Repository.File.Model;
using System.Collections.Generic;

namespace PelriBex.XCloud.Repository.Converter
{
    /// <summary>
    /// 点位模板数据后台传输对象/模型转换器
    /// </summary>
    public static class PointTemplateConverter
    {
        /// <summary>
        /// 模型 =》传输对象
        /// </summary>
        /// <param name="pointTemplate">点位模板模型</param>
        public static NORVAVAN.PdmIR.Domain.Ledger.Entity.PointTemplate ToPointTemplate(PointTemplateModel pointTemplate)
        {
            // Each path goes through PathUtil.FilterInvalidFileNameChars before it is stored. The
            // State set here from a plain cast is always replaced just below.
            NORVAVAN.PdmIR.Domain.Ledger.Entity.PointTemplate pointTemplateDTO = new NORVAVAN.PdmIR.Domain.Ledger.Entity.PointTemplate()
            {
                DCPath = PelriBex.Utils.PathUtil.FilterInvalidFileNameChars(pointTemplate.DCPath),
                IRPath = PelriBex.Utils.PathUtil.FilterInvalidFileNameChars(pointTemplate.IRPath),
                ORBPath = PelriBex.Utils.PathUtil.FilterInvalidFileNameChars(pointTemplate.ORBPath),
                UpdateTicks = pointTemplate.UpdateTicks,
                State = (PelriBex.Navitir.Types.TemplateState)pointTemplate.TemplateState,
                InspectionTargetList = new List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionTarget>(),
            };
            // Only the value 0x02 becomes BatchTemplate. Any other value, such as 0, 1 or 7,
            // becomes Template, so the entity only ever carries one of these two states.
            if (pointTemplate.TemplateState == 0x02)
            {
                pointTemplateDTO.State = PelriBex.Navitir.Types.TemplateState.BatchTemplate;
            }
            else
            {
                pointTemplateDTO.State = PelriBex.Navitir.Types.TemplateState.Template;
            }
            // If the model has no target list, the entity keeps the empty list created above
            // rather than null.
            pointTemplate.DetectionTargetList?.ForEach(a =>
            {
                NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionTarget targetDTO = new NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionTarget()
                {
                    Id = a.Id,
                    Emissivity = a.Emissivity,
                    IsDeleted = a.IsDeleted,
                    IndependentEnable = a.IndependentEnable,
                    Name = a.Name,
                    X = a.X,
                    Y = a.Y,
                    Height = a.Height,
                    Width = a.Width,
                    DefectRuleList = new List<NORVAVAN.PdmIR.Domain.Ledger.Entity.DiagnosisRule>()
                };
                // Each rule copies Description, Enable, Level and Rule into a new entity rule. A
                // target without a rule list ends up with an empty one.
                a.DefectRuleList?.ForEach(rule =>
                {
                    targetDTO.DefectRuleList.Add(new NORVAVAN.PdmIR.Domain.Ledger.Entity.DiagnosisRule()
                    {
                        Description = rule.Description,
                        Enable = rule.Enable,
                        Level = rule.Level,
                        Rule = rule.Rule
                    });
                });
                // Targets are appended in source order, so the entity list has the same order as
                // the model list.
                pointTemplateDTO.InspectionTargetList.Add(targetDTO);
            });
            return pointTemplateDTO;
        }

        /// <summary>
        /// 传输对象 =》模型
        /// </summary>
        /// <param name="pointTemplate">点位模板传输对象</param>
        public static PointTemplateModel ToPointTemplate(NORVAVAN.PdmIR.Domain.Ledger.Entity.PointTemplate pointTemplate)
        {
            // Path.GetFileName keeps only the part after the last directory separator, so
            // "a/b/c.png" becomes "c.png" and a null path stays null. State is cast straight to
            // int here with no remapping, unlike the two-value mapping in the other direction.
            PointTemplateModel pointTemplateDTO = new PointTemplateModel()
            {
                DCPath = System.IO.Path.GetFileName(pointTemplate.DCPath),
                IRPath = System.IO.Path.GetFileName(pointTemplate.IRPath),
                ORBPath = System.IO.Path.GetFileName(pointTemplate.ORBPath),
                UpdateTicks = pointTemplate.UpdateTicks,
                TemplateState = (int)pointTemplate.State,
                DetectionTargetList = new List<DetectionTargetModel>(),
            };
            // A null InspectionTargetList leaves DetectionTargetList as the empty list created
            // above.
            pointTemplate.InspectionTargetList?.ForEach(a =>
            {
                DetectionTargetModel targetDTO = new DetectionTargetModel()
                {
                    Id = a.Id,
                    Emissivity = a.Emissivity,
                    IsDeleted = a.IsDeleted,
                    IndependentEnable = a.IndependentEnable,
                    Name = a.Name,
                    X = a.X,
                    Y = a.Y,
                    Height = a.Height,
                    Width = a.Width,
                    DefectRuleList = new List<DiagnosisRuleModel>()
                };
                // Every rule becomes a new DiagnosisRuleModel with the same four fields, added in
                // source order.
                a.DefectRuleList?.ForEach(rule =>
                {
                    targetDTO.DefectRuleList.Add(new DiagnosisRuleModel()
                    {
                        Description = rule.Description,
                        Enable = rule.Enable,
                        Level = rule.Level,
                        Rule = rule.Rule
                    });
                });
                pointTemplateDTO.DetectionTargetList.Add(targetDTO);
            });
            return pointTemplateDTO;
        }

        /// <summary>
        /// Maps each target in the same way as the nested target mapping in the method above, but
        /// for a bare list with no template around it.
        /// </summary>
        public static List<DetectionTargetModel> ToPointTemplateTarget(List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionTarget> inspectionTargets)
        {
            List<DetectionTargetModel> detectionTargetList = new List<DetectionTargetModel>();
            // Builds one DetectionTargetModel for each entry, keeping the input order, so the
            // result has the same count as the input.
            inspectionTargets.ForEach(a =>
            {
                DetectionTargetModel targetDTO = new DetectionTargetModel()
                {
                    Id = a.Id,
                    Emissivity = a.Emissivity,
                    IsDeleted = a.IsDeleted,
                    IndependentEnable = a.IndependentEnable,
                    Name = a.Name,
                    X = a.X,
                    Y = a.Y,
                    Height = a.Height,
                    Width = a.Width,
                    DefectRuleList = new List<DiagnosisRuleModel>()
                };
                // A target whose DefectRuleList is null gets an empty rule list instead of null.
                a.DefectRuleList?.ForEach(rule =>
                {
                    targetDTO.DefectRuleList.Add(new DiagnosisRuleModel()
                    {
                        Description = rule.Description,
                        Enable = rule.Enable,
                        Level = rule.Level,
                        Rule = rule.Rule
                    });
                });
                detectionTargetList.Add(targetDTO);
            });
            return detectionTargetList;
        }
    }
}
