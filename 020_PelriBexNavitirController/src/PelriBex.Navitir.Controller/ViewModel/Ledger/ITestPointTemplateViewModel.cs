/*
 * Test point template editor. The controller sets the point, title and edit visibility, reads and
 * writes the targets, image paths and IsChange, and reads IRFileSize. It mirrors target changes in
 * the image view by name through the add, remove and update calls.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Ledger;
namespace PelriBex.Navitir.Controller.ViewModel.Ledger
{
    using PelriBex.Navitir.Controller.Ledger;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// 测温点编辑模板接口
    /// </summary>
    public interface ITestPointTemplateViewModel
    {
        LedgerTestPointVO TestPoint
        {
            set;
        }

        List<PointTargetVO> TargetList
        {
            get;
            set;
        }

        PointTargetVO SelectedPointTarget
        {
            get;
            set;
        }

        string TitleName
        {
            set;
        }

        bool EditVisible
        {
            set;
        }

        string IRTemplateImagePath
        {
            get;
            set;
        }

        string IRTemplateImageTempPath
        {
            get;
            set;
        }

        string DCTemplateImageTempPath
        {
            get;
            set;
        }

        Size IRFileSize
        {
            get;
        }

        bool IsChange
        {
            get;
            set;
        }

        bool ShowPointTargetForm(TestPointTemplateTargetBaseController testPointTemplateTargetController);

        void AddIRViewTarget(string name);

        void RemoveIRViewTarget(string name);

        /// <summary>
        /// Takes both the old and the new name, so the view can find the existing target by its
        /// previous name.
        /// </summary>
        void UpdateIRViewTarget(string oldName, string name);

        void SaveSuccessed();

        void ShowWarnMessage(string message);

        /// <summary>
        /// This view offers both confirm styles: EnumAsk here and bool in AskOKORCancel.
        /// </summary>
        EnumAsk AskOKCancel(string message);

        bool AskOKORCancel(string message);

        void CloseForm();
    }
}
