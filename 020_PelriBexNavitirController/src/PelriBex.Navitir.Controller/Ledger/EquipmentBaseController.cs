/*
 * Shared base for equipment add and edit dialogs. It holds the bound view, a changed flag and the
 * working list of inspection points, and provides the validation, close prompt, list display and
 * reordering that subclasses reuse. BindView must run before any member that reads the view. In
 * the view, a point is identified by the label "Phase-Part", or just Part when Phase is empty.
 * RefreshPort builds these labels and SelectedPoint matches on them, so both must keep the same
 * format. MoveRow reorders the list and sets the changed flag, which CancelClose reads.
 */
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.Types;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Utils;

namespace PelriBex.Navitir.Controller.Ledger
{
    public abstract class EquipmentBaseController
    {
        protected IAddEquipmentViewModel view;
        protected bool IsChanged;
        protected System.Collections.Generic.List<InspectionPointDTO> inspectionPointList;

        public abstract void LoadData();

        public void BindView(IAddEquipmentViewModel view)
        {
            this.view = view;
        }

        public abstract void Save();

        public abstract void Delete();

        public abstract void Add();

        public virtual void ChangeLocation()
        {
        }

        public virtual bool Check()
        {
            if (TextUtil.GetTextLength(view.AddEquipmentVO.Bay.Trim()) > 32)
            {
                view.ShowMessage(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResLocationInfo"));
                return false;
            }
            if (!Regex.IsMatch(view.AddEquipmentVO.Bay.Trim(), @"^[a-zA-Z0-9\u4e00-\u9fa5\s]{1,32}$", RegexOptions.IgnoreCase))
            {
                view.ShowMessage(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResLocationInfo"));
                return false;
            }
            if (TextUtil.GetTextLength(view.AddEquipmentVO.EquipmentName.Trim()) > 32)
            {
                view.ShowMessage(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceInfo"));
                return false;
            }
            // The name pattern also requires 1 to 32 characters, so an empty name fails.
            if (!Regex.IsMatch(view.AddEquipmentVO.EquipmentName.Trim(), @"^[a-zA-Z0-9\u4e00-\u9fa5-#\s]{1,32}$", RegexOptions.IgnoreCase))
            {
                view.ShowMessage(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceInfo"));
                return false;
            }
            if (TextUtil.GetTextLength(view.AddEquipmentVO.EquipmentNo.Trim()) > 32)
            {
                view.ShowMessage(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceNoMust1To32"));
                return false;
            }
            // The quantifier {0,32} lets an empty device number pass, matching the subclasses,
            // which skip the uniqueness test for an empty number.
            if (!Regex.IsMatch(view.AddEquipmentVO.EquipmentNo.Trim(), @"^[a-zA-Z0-9\u4e00-\u9fa5-#\s]{0,32}$", RegexOptions.IgnoreCase))
            {
                view.ShowMessage(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceNoMust1To32"));
                return false;
            }
            // A device must have at least one inspection point.
            if (inspectionPointList.Count <= 0)
            {
                view.ShowMessage(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceAtLeastOneInspectPoint"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when the close should be cancelled. Unchanged data gives false. For Yes, a
        /// valid form is saved and gives false, while an invalid form gives true so the user can
        /// correct it. No discards the changes and gives false. Any other answer gives true.
        /// </summary>
        public bool CancelClose()
        {
            bool flag = false;
            if (this.IsChanged)
            {
                EnumAsk ask = view.AskOKCancel(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResAskSaveDeviceToExist"));
                if (ask == EnumAsk.Yes)
                {
                    if (this.Check())
                    {
                        this.Save();
                        flag = false;
                    }
                    else
                    {
                        flag = true;
                    }
                }
                else if (ask == EnumAsk.No)
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
            }
            return flag;
        }

        public void RefreshPort()
        {
            var portDTO = new System.Collections.Generic.List<LedgerVO>();
            this.inspectionPointList.ForEach(a =>
            {
                // For example, Phase "A" and Part "Top" give "A-Top"; an empty Phase gives "Top".
                portDTO.Add(new LedgerVO { Name = (string.IsNullOrEmpty(a.Phase) ? "" : a.Phase + "-") + a.Part });
            });

            view.PortDtoList = portDTO;
        }

        public InspectionPointDTO SelectedPoint
        {
            get
            {
                // Matches on the same label RefreshPort builds and returns the first match, or
                // null when none matches.
                return this.inspectionPointList.Find(a =>
                (string.IsNullOrEmpty(a.Phase) ? "" : a.Phase + "-") + a.Part == view.SelectTestPointName);
            }
        }

        public void MoveRow(MoveType moveType)
        {
            var src = this.SelectedPoint;
            // Example: with [p0,p1,p2], selecting p1 and moving Down gives idx 2. Removing p1
            // leaves [p0,p2], and 2 equals Count, so p1 is appended, giving [p0,p2,p1]. Moving Up
            // from index 0 gives -1 and returns without change.
            var idx = this.inspectionPointList.IndexOf(this.SelectedPoint);
            if (moveType == MoveType.Down)
            {
                idx++;
            }
            else
            {
                idx--;
            }
            if (idx < 0 || idx >= this.inspectionPointList.Count)
            {
                return;
            }
            this.inspectionPointList.Remove(src);
            // The index was computed before the removal, so it can equal the shortened Count; in
            // that case the point goes at the end.
            if (idx == inspectionPointList.Count)
            {
                inspectionPointList.Add(src);
            }
            else
            {
                inspectionPointList.Insert(idx, src);
            }
            // The view's labels are rebuilt so they show the new order.
            this.RefreshPort();
            this.IsChanged = true;
        }
    }
}
