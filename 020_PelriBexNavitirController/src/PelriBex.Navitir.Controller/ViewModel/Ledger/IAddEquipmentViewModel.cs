/*
 * Add-equipment form. The controller sets the title, the port and bay lists and whether bays are
 * enabled. It reads the chosen test point name and the edited AddEquipmentVO, and uses prompts and
 * an add-test-point form.
 */
namespace PelriBex.Navitir.Controller.ViewModel.Ledger
{
    using PelriBex.Navitir.Controller.Ledger;
    using PelriBex.Navitir.Controller.VO.Ledger;
    using System.Collections.Generic;

    public interface IAddEquipmentViewModel
    {
        string Title
        {
            set;
        }

        List<LedgerVO> PortDtoList
        {
            set;
        }

        /// <summary>
        /// BayList is typed as List&lt;object&gt;, so its items carry no compile-time type.
        /// </summary>
        List<object> BayList
        {
            set;
        }

        string SelectTestPointName
        {
            get;
        }

        AddEquipmentVO AddEquipmentVO
        {
            get;
            set;
        }

        bool BayEnabled
        {
            set;
        }

        void ShowMessage(string message);

        bool AskYesORNo(string message);

        /// <summary>
        /// 确认和取消
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        EnumAsk AskOKCancel(string message);

        /// <summary>
        /// 显示添加测温点视图
        /// </summary>
        /// <param name="controller"></param>
        /// <returns></returns>
        bool ShowAddTestPointForm(TestPointAddController controller);
    }
}
