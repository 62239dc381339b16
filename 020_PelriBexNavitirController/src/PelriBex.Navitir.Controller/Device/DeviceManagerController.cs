/*
 * Bridges device events from the shared event bus to a device-manager view, and validates the
 * selected device before other controllers are created for it. The constructor subscribes four
 * handlers. Each one converts the event's DeviceList with DeviceConverter.TotDeviceList and
 * forwards it to the view once BindView has stored one. Release removes those same subscriptions.
 * On disconnect, forms opened for the lost devices are closed and dropped from
 * DeviceOpenFormManager before the rows leave the view. LoadData fills the list, Check gates work
 * on the selected device by its status, CreateDeviceController builds a DeviceController for it,
 * and Import is empty here so subclasses can override it.
 */
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Device;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Device.ValObject;
using System;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.Device
{
    /// <summary>
    /// 工作区-设备管理器Controller
    /// </summary>
    public class DeviceManagerController
    {
        //View控制器接口
        private IDeviceManagerViewModel view;
        //设备应用服务
        private QueryDeviceService queryDeviceService;
        /// <summary>
        /// 构造方法
        /// </summary>
        public DeviceManagerController()
        {
            //订阅设备插上事件
            EventBusExtension.Subscribe<NewDeviceEvent>(PelriBex.EventBus.EventBus.Current, NewDeviceEventHandler);
            //订阅设备拔掉事件
            EventBusExtension.Subscribe<DisConnectDeviceEvent>(PelriBex.EventBus.EventBus.Current, DisConnectDeviceEventHandler);
            //订阅设备连接状态改变事件
            EventBusExtension.Subscribe<ConnectStatusChangeDeviceEvent>(PelriBex.EventBus.EventBus.Current, ConnectStatusChangeDeviceEventHandler);
            //订阅设备连接方式改变事件
            EventBusExtension.Subscribe<ConnectTypeChangeDeviceEvent>(PelriBex.EventBus.EventBus.Current, ConnectTypeChangeDeviceEventHandler);

            // Used only by Check, to read the minimum and current version strings shown in upgrade
            // messages.
            queryDeviceService = new QueryDeviceService();
        }
        /// <summary>
        /// 绑定View
        /// </summary>
        /// <param name="view"></param>
        public virtual void BindView(IDeviceManagerViewModel view)
        {
            // Until a view is stored here, every event handler and LoadData skip their view
            // updates, so events raised earlier are not reflected in the list.
            this.view = view;
        }
        /// <summary>
        /// 释放相关资源
        /// </summary>
        public void Release()
        {
            //取消订阅设备插上事件
            EventBusExtension.Unsubscribe<NewDeviceEvent>(PelriBex.EventBus.EventBus.Current, NewDeviceEventHandler);
            //取消订阅设备拔掉事件
            EventBusExtension.Unsubscribe<DisConnectDeviceEvent>(PelriBex.EventBus.EventBus.Current, DisConnectDeviceEventHandler);
            //取消订阅设备连接状态改变事件
            EventBusExtension.Unsubscribe<ConnectStatusChangeDeviceEvent>(PelriBex.EventBus.EventBus.Current, ConnectStatusChangeDeviceEventHandler);
            //取消订阅设备连接方式改变事件
            EventBusExtension.Unsubscribe<ConnectTypeChangeDeviceEvent>(PelriBex.EventBus.EventBus.Current, ConnectTypeChangeDeviceEventHandler);
        }
        /// <summary>
        /// 设备插上事件处理方法
        /// </summary>
        /// <param name="e"></param>
        private void NewDeviceEventHandler(NewDeviceEvent e)
        {
            // Events can arrive before BindView has run; a null view turns the event into a no-op.
            if (view != null)
            {
                List<DeviceManagerVO> list = DeviceConverter.TotDeviceList(e.DeviceList);
                view.AddNewDevice(list);
            }
        }
        /// <summary>
        /// 设备拔掉事件处理方法
        /// </summary>
        /// <param name="e"></param>
        private void DisConnectDeviceEventHandler(DisConnectDeviceEvent e)
        {
            if (view != null)
            {
                // Forms tied to the unplugged devices are closed first, and only then are their
                // rows removed from the list.
                DeviceDisconnected(e.DeviceList);
                List<DeviceManagerVO> list = DeviceConverter.TotDeviceList(e.DeviceList);
                view.RemoveDisConnectDevice(list);
            }
        }
        /// <summary>
        /// 设备连接状态改变事件处理方法
        /// </summary>
        /// <param name="e"></param>
        private void ConnectStatusChangeDeviceEventHandler(ConnectStatusChangeDeviceEvent e)
        {
            if (view != null)
            {
                List<DeviceManagerVO> list = DeviceConverter.TotDeviceList(e.DeviceList);
                view.DeviceConnectStatusChanged(list);
            }
        }
        /// <summary>
        /// 设备连接方式改变事件处理方法
        /// </summary>
        /// <param name="e"></param>
        private void ConnectTypeChangeDeviceEventHandler(ConnectTypeChangeDeviceEvent e)
        {
            if (view != null)
            {
                List<DeviceManagerVO> list = DeviceConverter.TotDeviceList(e.DeviceList);
                view.DeviceConnectTypeChanged(list);
            }
        }

        /// <summary>
        /// 设备连接断开
        /// </summary>
        /// <param name="disConnectDevice"></param>
        private void DeviceDisconnected(List<DeviceDTO> disConnectDevice)
        {
            if (view != null)
            {
                // Any exception in this block is swallowed, so the disconnect handler still goes
                // on to remove the rows from the view.
                try
                {
                    if (disConnectDevice != null && disConnectDevice.Count > 0)
                    {
                        string deviceSerials = "";
                        // A ';' is appended after each serial, e.g. devices A1 and B2 give
                        // "A1;B2;", and the trailing separator is then cut to leave "A1;B2".
                        disConnectDevice.ForEach(m => { deviceSerials += m.SerialNumber + ";"; });
                        if (deviceSerials.Length > 0)
                            deviceSerials = deviceSerials.Substring(0, deviceSerials.Length - 1);
                        // Only forms opened for these devices are returned; when there are none,
                        // no message is shown.
                        List<DeviceFormVO> forms = DeviceOpenFormManager.GetFormList(disConnectDevice);
                        if (forms != null && forms.Count > 0)
                        {
                            // One message names all disconnected serials through the {0}
                            // placeholder and is shown before the forms close.
                            view.ShowDeviceFormMessage(LanguageUtil.GetLanguageStr("ResDeviceDisconnect").Replace("{0}", deviceSerials));
                            forms?.ForEach(m =>
                            {
                                try
                                {
                                    // A failure while closing one form is swallowed, so the
                                    // remaining forms are still closed and unregistered.
                                    view.Close(m);
                                }
                                catch { }
                                // If the closed form belonged to the device marked as the current
                                // operation target, that marker is cleared so it no longer points
                                // at an unplugged device.
                                if (m.SerialNo == DeviceOpenFormManager.CurentOptionSerialNumber)
                                {
                                    DeviceOpenFormManager.CurentOptionSerialNumber = "";
                                }
                                // Unregisters the form by name and serial, so later lookups for
                                // this device no longer return it.
                                DeviceOpenFormManager.RemoveForm(m.FormName, m.SerialNo);
                            });
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void LoadData()
        {
            // Devices in ConnectError status are left out; the query runs even when no view is
            // bound, and the result is then discarded.
            List<DeviceManagerVO> lstVO = DeviceConverter.TotDeviceList(DetectDeviceService.GetInstance().QueryDeviceList().FindAll(a => a.DeviceStatus != DeviceStatus.ConnectError));
            if (view != null)
            {
                view.DeviceManagerList = lstVO;
            }

        }
        /// <summary>
        /// 检查是否满足创建模块的条件（Positon，Version等等）
        /// </summary>
        /// <returns>是否满足条件</returns>
        public virtual bool Check()
        {
            // Requires a bound view. The checks run in a fixed order, and the first one that fails
            // shows its message and returns false.
            if (view.SelectDevice == null)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResCheckDevice"));
                return false;
            }

            //选中的设备
            DeviceDTO deviceInfo = DetectDeviceService.GetInstance().GetDevice(new DeviceID(view.SelectDevice.SerialNumber));
            // The selection can refer to a device that is no longer detected; that case returns
            // false without a message.
            if (deviceInfo == null)
            {
                return false;
            }

            //检查设备应用版本是否符合操作条件
            if (deviceInfo.DeviceStatus == DeviceStatus.VersionNoMatching)
            {
                // Both versions are looked up by the device's serial; an empty minimum version
                // selects the shorter message that omits it.
                string minAppVersion = queryDeviceService.GetMinAppVersion(new DeviceID(deviceInfo.SerialNumber));
                string curentAppVersion = queryDeviceService.GetCurentAppVersion(new DeviceID(deviceInfo.SerialNumber));
                string strStatus = string.Empty;
                // Placeholders: {0} is the serial, {1} the current app version, and {2} the
                // minimum, which appears only in the ResDeviceNeedToUpgrade text.
                if (string.IsNullOrEmpty(minAppVersion))
                {
                    strStatus = LanguageUtil.GetLanguageStr("ResDeviceNeedToUpgrade2");
                    strStatus = strStatus.Replace("{0}", view.SelectDevice.SerialNumber);
                    strStatus = strStatus.Replace("{1}", curentAppVersion);
                }
                else
                {
                    strStatus = LanguageUtil.GetLanguageStr("ResDeviceNeedToUpgrade");
                    strStatus = strStatus.Replace("{0}", view.SelectDevice.SerialNumber);
                    strStatus = strStatus.Replace("{1}", curentAppVersion);
                    strStatus = strStatus.Replace("{2}", minAppVersion);
                }
                view.ShowMessage(strStatus);
                return false;
            }

            //检查PC本地应用版本是否符合操作条件
            if (deviceInfo.DeviceStatus == DeviceStatus.PCVersionNoMatching)
            {
                string minPCVersion = queryDeviceService.GetMinPCVersion(new DeviceID(deviceInfo.SerialNumber));
                // The current PC version takes no device id, while the minimum is read per device.
                string curentPCVersion = queryDeviceService.GetCurentPCVersion();
                string strStatus = string.Empty;
                // With no minimum, only {0} is filled with the current PC version; otherwise {1}
                // also receives the minimum.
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

            //设备正在导入返回false
            if (deviceInfo.DeviceStatus == DeviceStatus.Connecting)
            {
                // A device that is still Connecting is rejected with its own message.
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceImporting"));
                return false;
            }

            // Only Connected passes; any status not handled above returns false without a message.
            if (deviceInfo.DeviceStatus == DeviceStatus.Connected)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 创建设备Controller
        /// </summary>
        /// <returns></returns>
        public DeviceController CreateDeviceController()
        {
            // SelectDevice is read without a null check, so callers are expected to have had Check
            // return true first; the DTO is fetched fresh from the detection service.
            DeviceDTO device = DetectDeviceService.GetInstance().GetDevice(new DeviceID(view.SelectDevice.SerialNumber));
            return new DeviceController(device);
        }

        /// <summary>
        /// 导入
        /// </summary>
        public virtual void Import()
        {

        }

    }
}
