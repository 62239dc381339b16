/*
 * Lets the user tick several detected devices and hand them, together with the ledger sites given
 * at construction, to a sync step. BindView stores the view both in the base field and in a field
 * typed as the import view model, and relabels the action button. Import runs the overridden Check
 * over every ticked device, maps each ticked row to its DTO by serial, opens the sync form with a
 * new SynLedgerToDeviceController and then closes this form. Check stops at the first device that
 * is missing, not writable or has a version mismatch.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Device.ValObject;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using DeviceDTO = NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO;

namespace PelriBex.Navitir.Controller.Device
{
    /// <summary>
    /// 工作区-导入设备页Controller
    /// </summary>
    public class DeviceManagerImportController : DeviceManagerController
    {
        /// <summary>
        /// Separate from the base class's private view; BindView sets both, and this one gives
        /// access to the ticked list and the sync form.
        /// </summary>
        private IDeviceManagerImportViewModel view;
        /// <summary>
        /// Handed unchanged to the sync controller in Import.
        /// </summary>
        private List<LedgerInfoDTO> selectCheckSites;
        private QueryDeviceService queryDeviceService;
        /// <summary>
        /// Used only in Check, to test whether each device's directory can be written.
        /// </summary>
        private CheckDeviceService checkDeviceService;
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="SelectCheckSites"></param>
        public DeviceManagerImportController(List<LedgerInfoDTO> SelectCheckSites)
        {
            selectCheckSites = SelectCheckSites;
            queryDeviceService = new QueryDeviceService();
            checkDeviceService = new CheckDeviceService();
        }

        /// <summary>
        /// 绑定View
        /// </summary>
        /// <param name="view"></param>
        public override void BindView(IDeviceManagerViewModel view)
        {
            // The base call must run so that the base members reading its own view field, the
            // event handlers and LoadData, keep working.
            base.BindView(view);
            // The bound view must implement IDeviceManagerImportViewModel, since as yields null
            // for any other type.
            this.view = view as IDeviceManagerImportViewModel;
            this.view.BtnContent = LanguageUtil.GetLanguageStr("ResSyn");
        }
        /// <summary>
        /// 导入
        /// </summary>
        public override void Import()
        {
            // Check is virtual, so this runs the multi-device override below rather than the base
            // single-selection check.
            if (!Check())//检查
                return;

            // The unfiltered list is used, so devices in ConnectError status can still be matched
            // here.
            List<DeviceDTO> allDeviceList = DetectDeviceService.GetInstance().QueryDeviceList();
            List<DeviceDTO> allTargetDeviceList = new List<DeviceDTO>();
            foreach (DeviceManagerVO deviceManager in view.DeviceManagerCheckedList)
            {
                // Rows are matched by exact, case-sensitive serial, and the target list keeps the
                // order of the ticked list.
                DeviceDTO device = allDeviceList.Find(a => string.Equals(a.SerialNumber, deviceManager.SerialNumber));
                allTargetDeviceList.Add(device);
            }

            // The sync form is shown before this form closes, handing the new controller both the
            // sites and the devices.
            view.ShowSynDeviceLedgerForm(new SynLedgerToDeviceController(selectCheckSites, allTargetDeviceList));
            view.CloseForm();
        }
        /// <summary>
        /// 检查是否满足导入的条件（Positon，Version等等）
        /// </summary>
        /// <returns>是否满足条件</returns>
        public override bool Check()
        {
            // Fails with a message when nothing is ticked.
            if (view.DeviceManagerCheckedList.Count <= 0)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResCheckDevice"));
                return false;
            }
            //所有在线设备
            foreach (DeviceManagerVO deviceManager in view.DeviceManagerCheckedList)
            {
                DeviceDTO deviceInfo = DetectDeviceService.GetInstance().GetDevice(new DeviceID(deviceManager.SerialNumber));
                if (deviceInfo == null)
                {
                    // A ticked device that is no longer detected fails the whole check without a
                    // message.
                    return false;
                }
                //未授权
                if (!checkDeviceService.CheckDirectoryWritable(new DeviceID(deviceManager.SerialNumber)))
                {
                    // The writability check runs before any version check, so an unauthorised
                    // device reports that first; {0} is its serial.
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceIsUnauth").Replace("{0}", deviceManager.SerialNumber));
                    return false;
                }

                //检查设备应用版本是否符合操作条件
                if (deviceInfo.DeviceStatus == DeviceStatus.VersionNoMatching)
                {
                    // Same message rules as the base check: {0} is the serial, {1} the current
                    // version, and {2} the minimum when one exists.
                    string minAppVersion = queryDeviceService.GetMinAppVersion(new DeviceID(deviceManager.SerialNumber));
                    string curentAppVersion = queryDeviceService.GetCurentAppVersion(new DeviceID(deviceManager.SerialNumber));
                    string strStatus = string.Empty;
                    if (string.IsNullOrEmpty(minAppVersion))
                    {
                        strStatus = LanguageUtil.GetLanguageStr("ResDeviceNeedToUpgrade2");
                        strStatus = strStatus.Replace("{0}", deviceManager.SerialNumber);
                        strStatus = strStatus.Replace("{1}", curentAppVersion);
                    }
                    else
                    {
                        strStatus = LanguageUtil.GetLanguageStr("ResDeviceNeedToUpgrade");
                        strStatus = strStatus.Replace("{0}", deviceManager.SerialNumber);
                        strStatus = strStatus.Replace("{1}", curentAppVersion);
                        strStatus = strStatus.Replace("{2}", minAppVersion);
                    }
                    view.ShowMessage(strStatus);
                    return false;
                }

                //检查PC本地应用版本是否符合操作条件
                if (deviceInfo.DeviceStatus == DeviceStatus.PCVersionNoMatching)
                {
                    // The current PC version does not depend on the device; only the minimum is
                    // read for this serial.
                    string minPCVersion = queryDeviceService.GetMinPCVersion(new DeviceID(deviceManager.SerialNumber));
                    string curentPCVersion = queryDeviceService.GetCurentPCVersion();
                    string strStatus = string.Empty;
                    if (string.IsNullOrEmpty(minPCVersion))
                    {
                        strStatus = LanguageUtil.GetLanguageStr("ResPCNeedToUpgrade2");
                        strStatus = strStatus.Replace("{0}", curentPCVersion);
                    }
                    else
                    {
                        strStatus = LanguageUtil.GetLanguageStr("ResPCNeedToUpgrade");
                        strStatus = strStatus.Replace("{0}", curentPCVersion);
                        strStatus = strStatus.Replace("{1}", minPCVersion);
                    }
                    view.ShowMessage(strStatus);
                    return false;
                }
            }
            // Reached only when every ticked device has passed; unlike the base check, statuses
            // such as Connecting are not rejected here.
            return true;
        }
    }
}
