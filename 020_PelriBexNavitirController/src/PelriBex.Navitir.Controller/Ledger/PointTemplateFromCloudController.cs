/*
 * Shows, read-only, the detection template of one inspection point in a cloud ledger. LoadData
 * sets the view's title and flags, fetches the point template from the cloud ledger service, then
 * builds a test-point summary and a list of detection targets with their level thresholds. It
 * passes these to the view and opens the template's IR file. It does nothing when no view is
 * attached. If the fetch fails on a first load, pointTemplateDTO stays null and only the
 * test-point summary is shown.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using System.Collections.Generic;
using System.Drawing;

namespace PelriBex.Navitir.Controller.Ledger
{
    public class PointTemplateFromCloudController : PointTemplateController
    {
        private readonly LedgerDTO ledgerDTO;

        private readonly InspectionPointDTO inspectionPointDTO;

        private List<PointTargetVO> pointTargetList;

        private PointTemplateDTO pointTemplateDTO;

        public PointTemplateFromCloudController(LedgerDTO ledgerDTO, InspectionPointDTO inspectionPointDTO)
        {
            this.ledgerDTO = ledgerDTO;
            this.inspectionPointDTO = inspectionPointDTO;
        }

        public override void LoadData()
        {
            if (view == null)
            {
                return;
            }
            view.TitleContent = LanguageUtil.GetLanguageStr("ResDeviceCreateTemplate");
            view.ReadOnly = true;
            view.IsOpened = false;
            // The boolean result is ignored; LoadTestPointData instead checks whether
            // pointTemplateDTO was set.
            GetTempLateData();
            LoadTestPointData();
        }

        private bool GetTempLateData()
        {
            QueryCloudLedgerService queryCloudLedgerService = new QueryCloudLedgerService();
            AppServiceResult<PointTemplateDTO> pointTemplate = queryCloudLedgerService.GetPointTemplate(new PointTemplateRequest(ledgerDTO.ID, inspectionPointDTO.ID));
            if (!pointTemplate.IsSuccess)
            {
                return false;
            }
            pointTemplateDTO = pointTemplate.Data;
            return true;
        }

        /// <summary>
        /// Returns the text after the last '=' of an enabled, non-empty rule as a float. For
        /// example, "T&gt;=85.5" splits into "T&gt;" and "85.5", giving 85.5. A null, disabled or
        /// empty rule gives 0. float.Parse uses the current culture.
        /// </summary>
        private float GetRuleTemperature(DiagnosisRuleDTO rule)
        {
            if (rule != null && rule.Enable && !string.IsNullOrEmpty(rule.Rule))
            {
                string[] array = rule.Rule.Split('=');
                return float.Parse(array[array.Length - 1]);
            }
            return 0f;
        }

        private void LoadTestPointData()
        {
            // Location and device are matched by ID from the ledger's own lists with an ordinal
            // string comparison.
            LocationDTO locationDTO = ledgerDTO.LocationList.Find((LocationDTO l) => string.Equals(l.ID, inspectionPointDTO.LocationID));
            DeviceDTO deviceDTO = ledgerDTO.DeviceList.Find((DeviceDTO d) => string.Equals(d.ID, inspectionPointDTO.DeviceID));
            LedgerTestPointVO ledgerTestPointVO = null;
            ledgerTestPointVO = new LedgerTestPointVO
            {
                BayName = locationDTO.Name,
                DeviceName = deviceDTO.Name,
                DeviceNo = deviceDTO.DeviceNo,
                TestPointID = inspectionPointDTO.ID,
                Name = inspectionPointDTO.GetPointName(),
                Part = inspectionPointDTO.Part,
                Phase = inspectionPointDTO.Phase
            };
            // Targets are built only when a template was fetched and it carries a target list.
            if (pointTemplateDTO != null && pointTemplateDTO.DetectionTargetList != null)
            {
                pointTargetList = new List<PointTargetVO>();
                pointTemplateDTO.DetectionTargetList.ForEach(delegate (DetectionTargetDTO dto)
                {
                    PointTargetVO pointTargetVO = new PointTargetVO
                    {
                        Name = dto.Name,
                        EmissivityEnable = dto.IndependentEnable,
                        EmissivityValue = dto.Emissivity,
                        AreaSize = new Rectangle((int)dto.X, (int)dto.Y, (int)dto.Width, (int)dto.Height)
                    };
                    pointTargetList.Add(pointTargetVO);
                    // Each target starts with empty rules. Levels 2, 3, 4 and 5 fill Attention,
                    // General, Critical and Emergency, and other levels are ignored. If two rules
                    // share a level, the later one overwrites the earlier.
                    pointTargetVO.TargetRule = new PointTargetRuleVO();
                    dto.DefectRuleList.ForEach(delegate (DiagnosisRuleDTO rule)
                    {
                        switch (rule.Level)
                        {
                            case 2:
                                pointTargetVO.TargetRule.AttentionEnable = rule.Enable;
                                pointTargetVO.TargetRule.AttentionValue = GetRuleTemperature(rule);
                                break;
                            case 4:
                                pointTargetVO.TargetRule.CriticalEnable = rule.Enable;
                                pointTargetVO.TargetRule.CriticalValue = GetRuleTemperature(rule);
                                break;
                            case 5:
                                pointTargetVO.TargetRule.EmergencyEnable = rule.Enable;
                                pointTargetVO.TargetRule.EmergencyValue = GetRuleTemperature(rule);
                                break;
                            case 3:
                                pointTargetVO.TargetRule.GeneralEnable = rule.Enable;
                                pointTargetVO.TargetRule.GeneralValue = GetRuleTemperature(rule);
                                break;
                        }
                    });
                });
                if (view != null)
                {
                    view.TargetList = pointTargetList;
                    if (pointTargetList.Count > 0)
                    {
                        // The first target is preselected whenever the list is not empty.
                        view.SelectedPointTarget = pointTargetList[0];
                    }
                    // The template's IR image path is opened through the base class's OpenFile.
                    OpenFile(pointTemplateDTO.IRPath);
                }
            }
            // The test point is shown even when no template or targets were loaded.
            if (view != null && ledgerTestPointVO != null)
            {
                view.TestPoint = ledgerTestPointVO;
            }
        }
    }
}
