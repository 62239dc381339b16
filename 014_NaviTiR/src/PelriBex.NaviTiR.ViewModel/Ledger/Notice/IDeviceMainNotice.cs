using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller.Ledger;

namespace PelriBex.NaviTiR.ViewModel.Ledger.Notice {
    /// <summary>
    /// 设备台账主窗体通知接口
    /// </summary>
    public interface IDeviceMainNotice:IBaseNotice {
        /// <summary>
        /// 显示新建设备窗体
        /// </summary>
        /// <param name="controller">设备增加基础控制器</param>
        /// <returns>显示结果</returns>
        bool ShowAddDeviceForm(DeviceBaseController controller);

        /// <summary>
        /// 显示模版编辑窗体
        /// </summary>
        /// <param name="controller">模版编辑控制器</param>
        /// <returns>显示结果</returns>
        bool ShowEditTemplateForm(PointTemplateController controller);

        /// <summary>
        /// 显示定义区域窗体
        /// </summary>
        /// <param name="controller">区域编辑控制器</param>
        /// <returns>显示结果</returns>
        bool ShowEditRegionForm(RegionEditController controller);

        /// <summary>
        /// 显示选择设备窗体
        /// </summary>
        /// <param name="controller">设备管理控制器</param>
        void ShowSelectDeviceForm(DeviceManagerController controller);

        /// <summary>
        /// 选择树型图根目录
        /// </summary>
        void SelectTreeRoot();

        /// <summary>
        /// 设置选择树型图中的项
        /// </summary>
        /// <param name="selectedItem">选择项VO</param>
        void SetSelectedTreeItem(LedgerTreeItemVO selectedItem);

        /// <summary>
        /// 显示台账导入窗体
        /// </summary>
        /// <returns>显示结果</returns>
        bool ShowLedgerImportForm();
    }
}
