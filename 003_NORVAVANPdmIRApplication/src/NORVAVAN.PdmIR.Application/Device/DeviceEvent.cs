/*
 * Defines four event payloads for the PelriBex event bus. Each implements IEvent and carries a
 * list of DeviceDTO objects: one for connection-type changes, one for disconnection, one for
 * connection-status changes and one for device re-identification. The classes have identical
 * members, so subscribers can tell them apart only by their type.
 */
using PelriBex.EventBus;
using NORVAVAN.PdmIR.Application.Device.DTO;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Device
{
    /// <summary>
    /// 设备连接方式变更通知
    /// </summary>
    public class ConnectTypeChangeDeviceEvent:IEvent
    {
        /// <summary>
        /// 设备列表
        /// </summary>
        public List<DeviceDTO> DeviceList { get; set; }

        /// <summary>
        /// Stores the given list reference rather than a copy, so later changes the publisher makes
        /// to that list are visible to subscribers. A null list is stored as is.
        /// </summary>
        public ConnectTypeChangeDeviceEvent(List<DeviceDTO> deviceList)
        {
            this.DeviceList = deviceList;
        }
    }

    /// <summary>
    /// 断开设备连接通知
    /// </summary>
    public class DisConnectDeviceEvent : IEvent
    {
        /// <summary>
        /// 设备列表
        /// </summary>
        public List<DeviceDTO> DeviceList { get; set; }

        public DisConnectDeviceEvent(List<DeviceDTO> deviceList)
        {
            this.DeviceList = deviceList;
        }
    }

    /// <summary>
    /// 设备连接状态变更通知
    /// </summary>
    public class ConnectStatusChangeDeviceEvent : IEvent
    {
        /// <summary>
        /// 设备列表
        /// </summary>
        public List<DeviceDTO> DeviceList { get; set; }

        public ConnectStatusChangeDeviceEvent(List<DeviceDTO> deviceList)
        {
            this.DeviceList = deviceList;
        }
    }

    /// <summary>
    /// 设备重新识别
    /// </summary>
    public class NewDeviceEvent : IEvent
    {
        /// <summary>
        /// 设备列表
        /// </summary>
        public List<DeviceDTO> DeviceList { get; set; }

        public NewDeviceEvent(List<DeviceDTO> deviceList)
        {
            this.DeviceList = deviceList;
        }
    }
}
