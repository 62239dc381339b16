/*
 * View contract for choosing which ledgers receive daily data imported from a device. The
 * controller sets the ledger list and reads the checked list, the current selection and the search
 * text. From there it opens the daily main form, the import result form or the device-daily
 * synchronization form, each with its own controller. ShowWaitForm takes an Action together with a
 * title.
 */
using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Device;
using System;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    public interface IDeviceImportDailyViewModel
    {
        /// <summary>
        /// 配电房集合
        /// </summary>
        List<DeviceImportLedgerVO> LedgerImports { set; }
        /// <summary>
        /// 被选中的配电房
        /// </summary>
        List<DeviceImportLedgerVO> LedgerImportsChecked { get; }
        /// <summary>
        /// 被选中的配电房
        /// </summary>
        DeviceImportLedgerVO SelectLedgerVO { get; }
        /// <summary>
        /// 搜索文本
        /// </summary>
        string SearchText { get; }
        /// <summary>
        /// 显示日常巡检界面
        /// </summary>
        void ShowDailyMainForm(DailyMainBaseController controller);
        /// <summary>
        /// 打开设备导入结果显示
        /// </summary>
        void ShowDeviceImportResultForm(DeviceImportResultController controller);

        void ShowWaitForm(Action action, string title);
        void ShowSynDeviceDailyForm(SynDeviceDailyBaseController controller);
    }
}
