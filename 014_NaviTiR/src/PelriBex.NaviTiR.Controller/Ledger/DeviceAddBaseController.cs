/*
 * Handles the inspection-point actions shared by the device-adding dialogs. Each action works on
 * the inherited inspectionPointList and deviceDTO. When the user confirms a change, it marks the
 * form as changed and redraws the ports through RefreshPort. Subclasses supply loading, checking
 * and saving.
 */
using PelriBex.NaviTiR.Event;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using System;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.Navitir.Controller.VO.Ledger;

namespace PelriBex.NaviTiR.Controller.Ledger
{
    public abstract class DeviceAddBaseController:DeviceBaseController
    {
        /// <summary>
        /// The add dialog receives the live list, so any points it adds go straight into
        /// inspectionPointList. The changed flag and the refresh happen only when the dialog
        /// returns true.
        /// </summary>
        public override void AddPoint()
        {
            var controller = new PointAddController(inspectionPointList, deviceDTO);

            if (this.vm.ShowAddTestPointForm(controller))
            {
                IsChanged = true;
                RefreshPort();
            }
        }

        public override void DeletePoint()
        {
            if (string.IsNullOrEmpty(vm.SelectTestPointName))
            {
                vm.ShowMessage(LanguageUtil.GetLanguageStr("ResNeedSelectDeletePoint"));
                return;
            }
            
            // A selected name can still leave SelectedPoint null, so both cases show the same
            // selection prompt.
            var point= SelectedPoint;

            if (point==null)
            {
                vm.ShowMessage(LanguageUtil.GetLanguageStr("ResNeedSelectDeletePoint"));
                return;
            }

            // The localized question has its {0} placeholder replaced by the selected point name.
            // Removal happens only on a yes answer.
            if (vm.AskYesORNo(
                LanguageUtil.GetLanguageStr("ResAskDeleteInspectPoint").Replace("{0}",
                vm.SelectTestPointName)))
            {
                inspectionPointList.Remove(point);          
                RefreshPort();
                IsChanged = true;
            }
        }
        public override void EditPoint()
        {
            var controller = new PointEditController(SelectedPoint, deviceDTO);

            if (this.vm.ShowEditTestPointForm(controller))
            {
                IsChanged = true;
                RefreshPort();
            }
        }
    }
}
