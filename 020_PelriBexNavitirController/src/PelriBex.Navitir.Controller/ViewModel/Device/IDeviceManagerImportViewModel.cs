/*
 * Extends the device manager view for importing from devices. It adds the list of checked devices,
 * the button text and a single-choice switch. It also adds a wait form taking an Action, closing,
 * and the result and synchronization forms. Finally it adds a dialog for an inspection point's
 * ledger device, whose bool result the controller uses to decide how to proceed.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Device;
using System;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    public interface IDeviceManagerImportViewModel:IDeviceManagerViewModel
    {
        /// <summary>
        /// 需要导入数据的集合
        /// </summary>
        List<DeviceManagerVO> DeviceManagerCheckedList { get; }

        /// <summary>
        /// 按钮显示 功能
        /// </summary>
        string BtnContent { set; }

        /// <summary>
        /// 是否为单选
        /// </summary>
        bool IsSingleChoice { set; }

        void ShowWaitForm(Action action);
        /// <summary>
        /// 打开设备导入结果显示
        /// </summary>
        void ShowDeviceImportResultForm(DeviceImportResultController controller);

        void CloseForm();
        void ShowSynDeviceLedgerForm(SynDeviceLedgerBaseController controller);
        bool ShowSelectLedgerDeviceForm(NORVAVAN.PdmIR.Application.Ledger.DTO.InspectionPointInfoDTO inspectionPointInfoDTO);
    }
}
