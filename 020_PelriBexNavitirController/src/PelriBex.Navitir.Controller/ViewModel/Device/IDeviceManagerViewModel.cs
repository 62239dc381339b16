using PelriBex.Navitir.Controller.VO.Device;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Device
{
    /// <summary>
    /// The list is set-only, while SelectDevice is read from the view.
    /// </summary>
    public interface IDeviceManagerViewModel
    {
        List<DeviceManagerVO> DeviceManagerList { set; }

        /// <summary>
        /// 获得当前选中的设备
        /// </summary>
        DeviceManagerVO SelectDevice { get;}

        void ShowMessage(string message);

        /// <summary>
        /// Returns the user's answer as a bool.
        /// </summary>
        bool AskMessage(string message);

        void ShowErrorMessage(string message);
        /// <summary>
        /// 驱动包下载 提示成功消息
        /// </summary>
        void ShowDeviceFormMessage(string message);
        /// <summary>
        /// 关闭窗体
        /// </summary>
        void Close(DeviceFormVO deviceForm);
        /// <summary>
        /// 新增设备
        /// </summary>
        /// <param name="deviceList">新增设备集合</param>
        void AddNewDevice(List<DeviceManagerVO> deviceList);
        /// <summary>
        /// 移除设备信息
        /// </summary>
        /// <param name="deviceList">需要移除的设备集合</param>
        void RemoveDisConnectDevice(List<DeviceManagerVO> deviceList);

        /// <summary>
        /// 刷新设备状态
        /// </summary>
        void DeviceConnectStatusChanged(List<DeviceManagerVO> deviceList);

        /// <summary>
        /// 刷新设备连接方式
        /// </summary>
        void DeviceConnectTypeChanged(List<DeviceManagerVO> deviceList);
    }
}
