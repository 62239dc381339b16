using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Device.Notice {
    /// <summary>
    /// 根据台账巡检数据设备台账窗体通知类
    /// </summary>
    public interface IDeviceLedgerNotice : IBaseNotice {
        /// <summary>
        /// 选择树型图根目录
        /// </summary>
        void SelectTreeRoot();

        /// <summary>
        /// 打开设备模版窗体
        /// </summary>
        /// <param name="controller">设备模版编辑控制器</param>
        void OpenDeviceTemplateForm(PointTemplateController controller);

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
