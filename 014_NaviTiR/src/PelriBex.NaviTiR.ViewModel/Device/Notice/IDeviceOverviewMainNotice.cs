using PelriBex.Navitir.Controller.Device;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Overview;

namespace PelriBex.NaviTiR.ViewModel.Device.Notice {
    /// <summary>
    /// 设备巡检主窗体通知接口
    /// </summary>
    public interface IDeviceOverviewMainNotice : IBaseNotice {
        /// <summary>
        /// 选择设备列表中的行
        /// </summary>
        void SelectGrid();

        /// <summary>
        /// 打开查看巡检数据窗体
        /// </summary>
        /// <param name="controller">设备检测控制器</param>
        void OpenInspectDataForm(DeviceInspectTargetController controller);

        /// <summary>
        /// 打开设备台账选择窗体
        /// </summary>
        bool ShowSelectLedgerDeviceForm(SelectLedgerDeviceViewModel viewModel);

        /// <summary>
        /// 打开同步窗体
        /// </summary>
        /// <param name="controller">控制器</param>
        void OpenSynDailyForm(SynDeviceDailyBaseController controller);
    }
}
