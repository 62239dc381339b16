/*
 * View contract for choosing which ledgers to import from a device. The controller sets the ledger
 * list and reads the checked list, the current selection and the search text. It can open the
 * add-ledger form, the import result form or the device-ledger synchronization form, each with its
 * own controller. ShowWaitForm takes an Action together with a title.
 */
using System;
using System.Collections.Generic;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Device;

namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    public interface IDeviceImportLedgerViewModel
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
        /// 打开新增测站界面
        /// </summary>
        void ShowAddLedgerForm(LedgerDetailBaseController controller);
        /// <summary>
        /// 打开设备导入结果显示
        /// </summary>
        void ShowDeviceImportResultForm(DeviceImportResultController controller);
        void ShowWaitForm(Action action, string title);
        void ShowSynDeviceLedgerForm(SynDeviceLedgerBaseController controller);
    }
}
