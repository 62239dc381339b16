using System.Collections.Generic;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Device.Notice {
    /// <summary>
    /// 设备添加IP通知接口
    /// </summary>
    public interface IDeviceAddIPNotice :IBaseNotice {
        /// <summary>
        /// 已选择的设备
        /// </summary>
        DeviceManagerVO SelectDevice { get; }

        /// <summary>
        /// 加载设备列表
        /// </summary>
        /// <param name="deviceInfoList">设备列表</param>
        void LoadDeviceList(List<DeviceManagerVO> deviceInfoList);

        /// <summary>
        /// 新增了连接设备
        /// </summary>
        /// <param name="deviceList">连接设备列表</param>
        void AddNewDevice(List<DeviceManagerVO> deviceList);

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="deviceForm">关闭窗体的回传值</param>
        void Close(DeviceFormVO deviceForm);

        /// <summary>
        /// 设备连接状态改变方法
        /// </summary>
        /// <param name="deviceList">设备列表</param>
        void DeviceConnectStatusChanged(List<DeviceManagerVO> deviceList);

        /// <summary>
        /// 设备连接类型改变方法
        /// </summary>
        /// <param name="deviceList">设备列表</param>
        void DeviceConnectTypeChanged(List<DeviceManagerVO> deviceList);

        /// <summary>
        /// 移除已断开连接的设备
        /// </summary>
        /// <param name="deviceList">连接设备列表</param>
        void RemoveDisConnectDevice(List<DeviceManagerVO> deviceList);

        /// <summary>
        /// 设备窗体显示消息(窗体自己处理，不是显示消息框)
        /// </summary>
        /// <param name="message">显示的消息</param>
        void ShowDeviceFormMessage(string message);

        /// <summary>
        /// 打开添加设备IP窗体
        /// </summary>
        void OpenAddIPForm();

        /// <summary>
        /// 打开设置窗体
        /// </summary>
        void OpenSettingIPForm();

        /// <summary>
        /// 打开诊断日志窗体
        /// </summary>
        void OpenDiagnosticLoggerForm();

        /// <summary>
        /// 打开设备窗体
        /// </summary>
        void OpenDeviceMain();

        /// <summary>
        /// 打开单台设备窗体（台账、任务、日常巡检）
        /// </summary>
        void OpenDeviceForm(Navitir.Controller.Device.DeviceController controller);

        /// <summary>
        /// 打开从多台设备导入的窗体
        /// </summary>
        void OpenDeviceRowsForm(System.Func<IDeviceFormNotice, DeviceRowsViewModel> viewModel);
    }
}
