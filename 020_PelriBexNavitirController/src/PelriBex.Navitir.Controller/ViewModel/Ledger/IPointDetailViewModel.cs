/*
 * Test point detail form. The controller sets the title, read-only state and image mode. It reads
 * and writes the point, the target list and the selected target, tracks IsOpened, opens a target
 * form and shows prompts.
 */
using PelriBex.Navitir.Controller.VO.IR;
namespace PelriBex.Navitir.Controller.ViewModel.Ledger
{
    using PelriBex.Navitir.Controller.Ledger;
    using PelriBex.Navitir.Controller.VO.Ledger;
    using System.Collections.Generic;

    /// <summary>
    /// 测温点详情接口
    /// </summary>
    public interface IPointDetailViewModel
    {
        /// <summary>
        /// 标题
        /// </summary>
        string TitleContent
        {
            set;
        }

        /// <summary>
        /// 详情点只读
        /// </summary>
        bool ReadOnly
        {
            set;
        }

        /// <summary>
        /// 是打开窗体标识
        /// </summary>
        bool IsOpened
        {
            get;
            set;
        }

        LedgerTestPointVO TestPoint
        {
            get;
            set;
        }

        List<PointTargetVO> TargetList
        {
            get;
            set;
        }

        /// <summary>
        /// SelectedPointTarget is settable, so the controller can move the selection as well as
        /// read it.
        /// </summary>
        PointTargetVO SelectedPointTarget
        {
            get;
            set;
        }

        IRMode IRFileMode
        {
            set;
        }

        bool ShowPointTargetForm(TestPointTemplateTargetBaseController testPointTemplateTargetController);

        void RefreshTargetGridSelect();

        void SaveSuccessed();

        void ShowMessage(string message);

        void ShowInfoMessage(string message);

        /// <summary>
        /// Gives a three-way answer as EnumAsk; AskOKORCancel is the two-way bool variant.
        /// </summary>
        EnumAsk AskYesNoCancel(string message);

        bool AskOKORCancel(string message);

        void CloseForm();
    }
}
