/*
 * Renames one inspection point of a device. The expected order is BindView, then LoadData, which
 * copies the point's phase and part into the view, then Check. Save should run only after Check
 * returns true, because Save writes the trimmed values without checking them.
 */
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System.Linq;
using System.Text.RegularExpressions;

namespace PelriBex.Navitir.Controller.Ledger
{
    public class TestPointEditNameController
    {
        IEditTestPointNameViewModel view;
        DeviceDTO deviceDTO;
        InspectionPointDTO inspectionPointDTO;

        public TestPointEditNameController(DeviceDTO deviceDTO,InspectionPointDTO inspectionPointDTO)
        {
            this.deviceDTO = deviceDTO;
            this.inspectionPointDTO = inspectionPointDTO;
        }

        public void BindView(IEditTestPointNameViewModel view)
        {
            this.view = view;
        }

        public void LoadData()
        {
            view.EditTestPoint = new EditTestPointVO
            {
                Phase = inspectionPointDTO.Phase,
                Part = inspectionPointDTO.Part
            };
        }

        /// <summary>
        /// Phase and Part in the view must be non-null, since both are trimmed. The regex rejects
        /// an empty or all-space part and anything longer than 12 characters.
        /// </summary>
        public bool Check()
        {
            if (TextUtil.GetTextLength(view.EditTestPoint.Part.Trim()) > 12)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResPartMust1To12Char"));
                return false;
            }

            if (!Regex.IsMatch(view.EditTestPoint.Part.Trim(), @"^[a-zA-Z0-9\u4e00-\u9fa5\s]{1,12}$", RegexOptions.IgnoreCase))
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResPartMust1To12Char"));
                return false;
            }

            // 跳过自(正在编辑的检测点信息)身比较
            if (!(inspectionPointDTO.Part.Equals(view.EditTestPoint.Part.Trim()) && string.Equals(inspectionPointDTO.Phase, view.EditTestPoint.Phase.Trim())))
            {
                // Reached only when the edit changes the phase or part. Example: editing the point
                // ("A", "Top") and leaving it unchanged skips this lookup. Changing the phase to
                // "B" when the device already holds ("B", "Top") fails with the exists message.
                if (deviceDTO.InspectionPointList.Any(p => p.Phase == view.EditTestPoint.Phase.Trim() && p.Part == view.EditTestPoint.Part.Trim()))
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResInspectPointExist"));
                    return false;
                }
            }

            return true;

        }

        public void Save()
        {
            // Trims both values again, so the stored point matches exactly what Check compared.
            inspectionPointDTO.Phase = view.EditTestPoint.Phase.Trim();
            inspectionPointDTO.Part = view.EditTestPoint.Part.Trim();
        }
    }
}
