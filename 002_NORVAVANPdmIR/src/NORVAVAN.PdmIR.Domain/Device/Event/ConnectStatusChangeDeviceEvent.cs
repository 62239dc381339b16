/*
 * Event for the PelriBex event bus that carries the devices whose connection state changed; the
 * constructor stores the given list as DeviceList, which can still be replaced afterwards.
 */
using PelriBex.EventBus;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Domain.Device.Entity;

namespace NORVAVAN.PdmIR.Domain.Device.Event {
    /// <summary>
    /// 设备状态改变事件
    /// </summary>
    public class ConnectStatusChangeDeviceEvent:IEvent {
        /// <summary>
        /// 参数构造函数
        /// </summary>
        /// <param name="deviceList">引起状态改变的设备列表</param>
        public ConnectStatusChangeDeviceEvent(List<IRDevice> deviceList) {
            this.DeviceList = deviceList;
        }

        /// <summary>
        /// 引起状态改变的设备列表
        /// </summary>
        public List<IRDevice> DeviceList { get; set; }
    }
}
