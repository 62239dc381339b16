/*
 * Sync view for task inspection packages keyed only by task, with no device parameter. It has the
 * same two callback sets as the device variant, one for inspection data and one for ledger
 * templates, plus SynComplateAll.
 */
using PelriBex.Navitir.Controller.VO.Task;

namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    using PelriBex.Navitir.Types;
    using System.Collections.Generic;

    public interface ISynTaskViewModel
    {
        /// <summary>
        /// SynTaskVOList, Title and BtnText are write-only here, and this variant has no
        /// IsShowDeviceInfo switch.
        /// </summary>
        List<SynTaskVO> SynTaskVOList
        {
            set;
        }

        string Title
        {
            set;
        }

        string BtnText
        {
            set;
        }

        #region 下载巡检包
        #region 巡检包ActionDelegate
        void Begin(TaskID taskID);

        void TaskBegin(TaskID taskID, List<InspectDataID> inspectDataIDList);

        void Failed(TaskID taskID, string message);

        void Process(TaskID taskID, int value, int totalValue);

        /// <summary>
        /// Splits the inspection data IDs into success and failure lists rather than passing a
        /// single count.
        /// </summary>
        void Complate(TaskID taskID, List<InspectDataID> successList, List<InspectDataID> failedList);
        #endregion

        #region 台账下载ActionDelegate
        void LedgerBegin(TaskID taskID);

        void TemplateBegin(TaskID taskID, List<PointID> pointIDList);

        void LedgerFailed(TaskID taskID, string message);

        void LedgerProcess(TaskID taskID, int value, int totalValue);

        void LedgerComplate(TaskID taskID, List<PointID> successList, List<PointID> failedList);
        #endregion

        void SynComplateAll();
        #endregion
    }
}
