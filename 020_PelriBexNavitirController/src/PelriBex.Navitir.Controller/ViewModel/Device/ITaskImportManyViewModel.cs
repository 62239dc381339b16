/*
 * Multi-device task import screen. The controller pushes task rows and reads back the checked
 * rows, the selected row and the search text. It updates one row's download status, shows messages
 * and questions, and opens the task detail, import result and task sync forms with a controller.
 */
using PelriBex.Navitir.Controller.VO.Device;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    using System;

    public interface ITaskImportManyViewModel
    {
        List<TaskImportManyDeviceModelVO> ListTaskExport
        {
            set;
        }

        List<TaskImportManyDeviceModelVO> ListTaskExportChecked
        {
            get;
        }

        /// <summary>
        /// Takes a single row object, so status is updated one row at a time.
        /// </summary>
        void RefreshDownStatus(TaskImportManyDeviceModelVO ledgerImport);

        string search
        {
            get;
        }

        void ShowMessage(string message);

        bool AskYesORNo(string message);

        TaskImportManyDeviceModelVO SelectTaskImportModel
        {
            get;
        }

        void ShowMessageDialog(string message);

        #region 下载检测包
        void ShowWaitForm(Action action, string title);

        void ShowTaskDetailForm(Navitir.Controller.Task.TaskDetailController controller);

        void ShowDeviceImportResultForm(Navitir.Controller.Device.DeviceImportResultController controller);
        void ShowSynDeviceTaskForm(Navitir.Controller.Task.SynDeviceTaskToLocalController controller);
        #endregion
    }
}
