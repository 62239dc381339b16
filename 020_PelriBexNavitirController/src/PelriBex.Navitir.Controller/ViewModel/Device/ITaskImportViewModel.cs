/*
 * Single-device task import screen. The controller pushes task rows and reads back the checked
 * rows, the selected row and the search text. It refreshes one row's download status, prompts the
 * user, and opens the task detail and task sync forms.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Controller.VO.Device;

namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    using System;

    public interface ITaskImportViewModel
    {
        TaskImportModelVO SelectTaskImportModelVO
        {
            get;
        }

        List<TaskImportModelVO> ListTaskExport
        {
            set;
        }

        List<TaskImportModelVO> ListTaskExportChecked
        {
            get;
        }

        /// <summary>
        /// Takes one TaskImportModelVO, so rows are refreshed one at a time.
        /// </summary>
        void RefreshDownStatus(TaskImportModelVO ledgerImport);

        string Search
        {
            get;
        }

        void ShowMessage(string message);

        bool AskYesORNo(string message);

        void ShowMessageDialog(string message);
        void ShowTaskDetailForm(Navitir.Controller.Device.DeviceTaskDetailController controller);

        #region 下载检测包
        void ShowWaitForm(Action action, string title);
        void ShowSynTaskForm(Navitir.Controller.Task.SynDeviceTaskBaseController controller);
        #endregion
    }
}
