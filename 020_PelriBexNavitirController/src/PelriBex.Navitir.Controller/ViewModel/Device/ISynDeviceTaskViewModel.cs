/*
 * Sync progress view for task inspection packages on devices. The controller sets the rows, title,
 * button text and device-info visibility. It then reports through two callback sets keyed by task
 * and device, one for inspection data and one for ledger templates, plus SynComplateAll for the
 * whole run.
 */
namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    using PelriBex.Navitir.Controller.VO.Device;
    using PelriBex.Navitir.Types;
    using System.Collections.Generic;

    public interface ISynDeviceTaskViewModel
    {
        List<SynDeviceTaskVO> SynDeviceTaskVOList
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

        bool IsShowDeviceInfo
        {
            set;
        }

        #region 下载巡检包
        #region 巡检包ActionDelegate
        /// <summary>
        /// Begin takes no ID list; TaskBegin is the call that carries the inspection data IDs for
        /// the task and device.
        /// </summary>
        void Begin(TaskID taskID, DeviceID deviceID);

        void TaskBegin(TaskID taskID, DeviceID deviceID, List<InspectDataID> inspectDataIDList);

        void Failed(TaskID taskID, DeviceID deviceID, string message);

        void Process(TaskID taskID, DeviceID deviceID, int value, int totalValue);

        void Complate(TaskID taskID, DeviceID deviceID, List<InspectDataID> successList, List<InspectDataID> failedList);
        #endregion

        #region 台账下载ActionDelegate
        void LedgerBegin(TaskID taskID, DeviceID deviceID);

        void TemplateBegin(TaskID taskID, DeviceID deviceID, List<PointID> pointIDList);

        void LedgerFailed(TaskID taskID, DeviceID deviceID, string message);

        void LedgerProcess(TaskID taskID, DeviceID deviceID, int value, int totalValue);

        void LedgerComplate(TaskID taskID, DeviceID deviceID, List<PointID> successList, List<PointID> failedList);
        #endregion

        void SynComplateAll();
        #endregion
    }
}
