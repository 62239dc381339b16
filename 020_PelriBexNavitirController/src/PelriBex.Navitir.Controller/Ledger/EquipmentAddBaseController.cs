/*
 * Gives equipment controllers shared add and delete behaviour for test points. Both edit the
 * inherited inspectionPointList, set IsChanged and call RefreshPort so the view shows the new
 * list.
 */
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.LanguageUtils;

namespace PelriBex.Navitir.Controller.Ledger
{
    public abstract class EquipmentAddBaseController : EquipmentBaseController
    {
        protected LedgerDTO ledgerDTO;
        protected DeviceDTO deviceDTO;
        protected LocationDTO locationDTO;

        /// <summary>
        /// 新增测试点
        /// </summary>
        public override void Add()
        {
            // The add form gets the current point list and the device. IsChanged is only set when
            // the form returns true.
            TestPointAddController addController = new TestPointAddController(inspectionPointList,deviceDTO);
            if (view.ShowAddTestPointForm(addController))
            {
                IsChanged = true;
                RefreshPort();
            }
        }

        /// <summary>
        /// 删除测试点
        /// </summary>
        public override void Delete()
        {
            if (string.IsNullOrEmpty(view.SelectTestPointName))
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNeedSelectDeletePoint"));
                return;
            }

            // A name may be selected while SelectedPoint still resolves to null; both cases show
            // the same message.
            InspectionPointDTO pointInfo = SelectedPoint;

            if (pointInfo == null)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNeedSelectDeletePoint"));
                return;
            }

            // The {0} placeholder in the confirmation text is replaced with the selected point's
            // name.
            if (view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskDeleteInspectPoint").Replace("{0}", view.SelectTestPointName)))
            {
                inspectionPointList.Remove(pointInfo);
                RefreshPort();
                IsChanged = true;
            }
        }

    }
}
