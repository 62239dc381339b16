using System.Collections.Generic;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Device.Notice{
    /// <summary>
    /// 设备选择通知接口
    /// </summary>
    public interface IDeviceSelectNotice :IBaseNotice {
        /// <summary>
        /// 连接到设备列表
        /// </summary>
        List<DeviceManagerVO> DeviceManagerCheckedList { get; }

        /// <summary>
        /// 加载设备列表
        /// </summary>
        /// <param name="deviceInfoList">设备列表</param>
        void LoadDeviceList(List<DeviceManagerVO> deviceInfoList);

        /// <summary>
        /// 设置单选
        /// </summary>
        /// <param name="check">单/多选</param>
        void SetIsSingleChoce(bool check);

        /// <summary>
        /// 设备窗体显示消息(窗体自己处理，不是显示消息框)
        /// </summary>
        /// <param name="message">显示的消息</param>
        void ShowDeviceFormMessage(string message);

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="deviceForm">关闭窗体的回传值</param>
        void Close(DeviceFormVO deviceForm);

        /// <summary>
        /// 显示设备导入结果窗体
        /// </summary>
        /// <param name="controller">设备导入结果控制器</param>
        void ShowDeviceImportResultForm(DeviceImportResultController controller);

        /// <summary>
        /// 新增了连接设备
        /// </summary>
        /// <param name="deviceList">连接设备列表</param>
        void AddNewDevice(List<DeviceManagerVO> deviceList);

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
        /// 显示选择台账设备窗体
        /// </summary>
        /// <param name="viewModel">选择设备台账视图模型</param>
        bool ShowSelectLedgerDeviceForm(SelectLedgerDeviceViewModel viewModel);

        /// <summary>
        /// 打开同步窗体
        /// </summary>
        /// <param name="controller">控制器</param>
        void OpenSynDeviceLedgerForm(SynDeviceLedgerBaseController controller);
    }
}
