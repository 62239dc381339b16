/*
 * Adds inspection points to a device in a layout chosen in the view. BindView must be called
 * before Save, which reads the chosen template type. For the Own type, Save checks the typed part
 * name and looks for a duplicate. Each preset type instead adds a fixed set of localized part
 * names with an empty phase. Subclasses decide where points are stored by implementing
 * IsInspectionPointExist and AddTemplatePort.
 */
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Text.RegularExpressions;

namespace PelriBex.Navitir.Controller.Ledger
{
	public abstract class TestPointAddBaseController
	{
        protected IAddTestPointViewModel view;
		
		public void BindView(IAddTestPointViewModel view) {
            this.view = view;
        }

        /// <summary>
        /// Returns false only from the Own branch, after showing a message. The preset types return
        /// true, and so does any unlisted type, which adds nothing.
        /// </summary>
        public bool Save() {
            switch (view.AddTestPoint.PointTemplateType) {
                case EnumPortTemplateType.Own:
                    // Part must be non-null here because it is trimmed. The regex below also caps
                    // it at 12 characters and rejects an empty or all-space part.
                    if (TextUtil.GetTextLength(view.AddTestPoint.Part.Trim()) > 12) {
                        view.ShowMessage(LanguageUtil.GetLanguageStr("ResPartMust1To12Char"));
                        return false;
                    }

                    if (!Regex.IsMatch(view.AddTestPoint.Part.Trim(), @"^[a-zA-Z0-9\u4e00-\u9fa5\s]{1,12}$", RegexOptions.IgnoreCase)) {
                        view.ShowMessage(LanguageUtil.GetLanguageStr("ResPartMust1To12Char"));
                        return false;
                    }

		            // The duplicate check runs after the format checks, so its message only
		            // appears for a part name that is already well formed.
		            if(IsInspectionPointExist) {
		                view.ShowMessage(LanguageUtil.GetLanguageStr("ResInspectPointExistInput"));
                        return false;
		            }
                    AddTemplatePort(view.AddTestPoint.Phase, view.AddTestPoint.Part);
                    break;
                // Preset points skip the duplicate message. The implementations shown ignore any
                // phase/part pair already in their list, so running a preset again adds no copies.
                // UpDown and LeftRight add two points each, Four adds four, and SixV and SixH add
                // six each.
                case EnumPortTemplateType.UpDown:
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResTop"));
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResButtom"));
                    break;
                case EnumPortTemplateType.LeftRight:
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResLeft"));
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResRight"));
                    break;
                case EnumPortTemplateType.Four:
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResLeftTop"));
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResRightTop"));
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResLeftButtom"));
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResRightButtom"));
                    break;
                case EnumPortTemplateType.SixV:
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResLeftTop"));
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResCenterTop"));
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResRightTop"));
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResLeftButtom"));
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResCenterButtom"));
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResRightButtom"));
                    break;
                case EnumPortTemplateType.SixH:
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResLeftTop"));
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResLeftCenter"));
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResLeftButtom"));
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResRightTop"));
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResRightCenter"));
                    AddTemplatePort("", LanguageUtil.GetLanguageStr("ResRightButtom"));
                    break;
                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// True when the target list already holds a point with the view's current phase and part.
        /// </summary>
        public abstract bool IsInspectionPointExist { get; }

        /// <summary>
        /// Called once per point by Save. The Own branch passes the view's phase and part, and the
        /// presets pass an empty phase.
        /// </summary>
        public abstract void AddTemplatePort(string phase, string part);
	}
}
