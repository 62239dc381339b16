/*
 * Ledger editing view built around a ledger tree and a test point list. The controller sets the
 * tree, the points, the titles and the edit switches. It reads the selected node, the tree
 * selection, the test point and the search text. It opens child forms for points, equipment,
 * sites, bays, names, templates and sync, passing each one a controller. The child forms return
 * bool, while ShowWaitForm and the two sync forms return nothing.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using LedgerTestPointVO = PelriBex.Navitir.Controller.VO.Ledger.LedgerTestPointVO;

namespace PelriBex.Navitir.Controller.ViewModel.Ledger
{
    using PelriBex.Navitir.Controller.Ledger;
    using System;
    using System.Collections.Generic;

    public interface IAddLedgerViewModel
    {
        LedgerTreeVO LedgerTreeData
        {
            set;
        }

        TreeNodeTag SelectedTreeNodeTag
        {
            get;
        }

        SelectLedgerTreeVO SelectLedgerTree
        {
            get;
        }

        List<LedgerTestPointVO> TestPointList
        {
            set;
        }

        LedgerTestPointVO SelectTestPoint
        {
            get;
        }

        void SetSelectedTreeItem(LedgerTreeItemVO selectedItem);

        string SearchText
        {
            get;
        }

        string MenuTitle
        {
            set;
        }

        string BtnSaveTitle
        {
            set;
        }

        /// <summary>
        /// Unlike the other switches here, PnlOptionBtn can be read as well as set, so the
        /// controller can check its current state.
        /// </summary>
        bool PnlOptionBtn
        {
            get;
            set;
        }

        bool IsReadonly
        {
            set;
        }

        bool TemplateEnable
        {
            set;
        }

        void ShowMessage(string message);

        void ShowSuccessMessage(string message);

        bool AskYesORNo(string message);

        EnumAsk AskOKCancel(string message);

        void OnSucceed(string message);

        void TreeCollapse();

        void CloseForm();

        #region 行为
        bool ShowAddTestPointForm(TestPointAddBaseController controller);

        bool ShowAddEquipmentForm(EquipmentBaseController controller);

        bool ShowAddSiteForm(SiteBaseController controller);

        bool ShowEditBayForm(BayEditController controller);

        bool ShowEditTestPointNameForm(TestPointEditNameController controller);

        void ShowWaitForm(Action action, string title);

        bool ShowPointTemplateBulkForm(PointTemplateController controller);

        void ShowSynDeviceLedgerForm(SynDeviceLedgerBaseController controller);

        void ShowSynLedgerForm(SynLedgerBaseController controller);
        #endregion
    }
}
