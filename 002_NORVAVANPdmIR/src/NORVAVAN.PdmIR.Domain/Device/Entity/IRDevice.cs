/*
 * Holds one infrared device's details and compares the device with a list of devices by ID.
 * IsNewDevice, IsDisConnectState and IsConnectChanged all look for a list entry whose ID equals
 * this device's ID, and only IsConnectChanged also compares DeviceStatus. UpdateState just
 * overwrites the stored status.
 */
using NORVAVAN.PdmIR.Domain.Device.ValObject;
using System;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Domain.Device.Entity {
    /// <summary>
    /// IR设备实体类
    /// </summary>
    public class IRDevice {
        /// <summary>
        /// 唯一标识
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 设备型号
        /// </summary>
        public string DeviceModel { get; set; }
        /// <summary>
        /// 设备序列号
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// 品牌
        /// </summary>
        public string Brand { get; set; }
        /// <summary>
        /// 连接方式
        /// </summary>
        public ConnectType ConnectType { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        public DeviceType DeviceType { get; set; }
        /// <summary>
        /// 设备状态
        /// </summary>
        public DeviceStatus DeviceStatus { get; set; }

        #region public void UpdateState(DeviceStatus deviceStatus) 设备状态变化通知处理
        /// <summary>
        /// 设备状态变化通知
        /// </summary>
        /// <param name="deviceStatus">设备状态</param>
        /// <remarks>
        /// 设备连接状态发生变化时，此方法调用
        /// </remarks>
        public void UpdateState(DeviceStatus deviceStatus) {
            DeviceStatus = deviceStatus;
        }
        #endregion

        #region public bool IsConnectChanged(List<IRDevice> deviceList) 判断设备连接状态是否改变
        /// <summary>
        /// 判断设备连接状态是否改变
        /// </summary>
        /// <param name="deviceList">设备列表</param>
        /// <returns>true 连接状态已改变</returns>
        public bool IsConnectChanged(List<IRDevice> deviceList) {
            // The result is true only when an entry with the same ID exists and its DeviceStatus
            // differs from this one's. The same status, or no matching ID, gives false.
            if (deviceList.Exists(d => d.ID.Equals(ID))) {
                IRDevice vO = deviceList.Find(d => d.ID.Equals(this.ID));
                if (DeviceStatus != vO.DeviceStatus) {//判断设备连接状态是否改变
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region public bool IsNewDevice(List<IRDevice> deviceList) 判断是否是新设备
        /// <summary>
        /// 判断是否是新设备
        /// </summary>
        /// <param name="deviceList">设备列表</param>
        /// <returns>true为新设备, false为已存在的设备</returns>
        public bool IsNewDevice(List<IRDevice> deviceList) {
            // With an empty list every device counts as new; otherwise a device is new when no
            // entry has an equal ID.
            if(deviceList.Count == 0) {
                return true;
            } else {
                if(deviceList.Exists(d => d.ID.Equals(ID))) {
                    return false;
                } 
            }
            return true;
        }
        #endregion

        #region public bool IsDisConnectState(List<IRDevice> deviceList) 判断是否处于断开状态
        /// <summary>
        /// 判断是否处于断开状态
        /// </summary>
        /// <param name="deviceList">设备列表</param>
        /// <returns>true为处于断开连接状态, false为已连接设备</returns>
        public bool IsDisConnectState(List<IRDevice> deviceList) {
            // A device counts as disconnected when the list is empty, when its own ID is null or
            // empty, or when no entry shares its ID. A matching entry counts as connected whatever
            // its DeviceStatus says.
            if (deviceList.Count == 0) {
                return true;
            } else {
                if (string.IsNullOrEmpty(ID) || !deviceList.Exists(d => d.ID.Equals(ID))) {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
