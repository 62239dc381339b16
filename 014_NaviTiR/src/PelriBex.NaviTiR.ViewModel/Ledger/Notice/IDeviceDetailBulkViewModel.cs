using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.NaviTiR.Controller.Ledger;

namespace PelriBex.NaviTiR.ViewModel.Ledger.Notice {
    /// <summary>
    /// 设备检测对象批量操作窗体通知类
    /// </summary>
    public interface IDeviceDetailBulkViewModel : IDeviceTemplateLocalViewModel, IPointDetailViewModel {
        /// <summary>
        /// 查看设备
        /// </summary>
        string ViewDevice { set; }

        /// <summary>
        /// 是否加载模板
        /// </summary>
        bool LoadTemplate { set; }

        /// <summary>
        /// 显示设备列表窗体
        /// </summary>
        /// <param name="controller">设备列表编辑控制器</param>
        void ShowDeviceListForm(DeviceTemplateListController controller);

        /// <summary>
        /// 显示批量模板导入窗体
        /// </summary>
        /// <param name="controller">选择模板窗体控制器</param>
        /// <returns>显示结果</returns>
        bool ShowSelectTemplateForm(DeviceTemplateImportController controller);
    }
}
