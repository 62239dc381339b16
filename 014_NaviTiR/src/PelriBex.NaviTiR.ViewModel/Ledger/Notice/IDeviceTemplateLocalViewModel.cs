using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.NaviTiR.Controller.Ledger;

namespace PelriBex.NaviTiR.ViewModel.Ledger.Notice {
    /// <summary>
    /// 设备模板本地窗体视图模型通知类
    /// </summary>
    public interface IDeviceTemplateLocalViewModel : IPointDetailViewModel {
        /// <summary>
        /// 是否批量导入
        /// </summary>
        bool IsBatch { get; set; }

        /// <summary>
        /// 是否能够复制
        /// </summary>
        bool HasCopy { set; }

        /// <summary>
        /// 显示设备添加窗体
        /// </summary>
        /// <param name="controller">设备添加基础控制器</param>
        /// <returns>显示结果</returns>
        bool ShowAddDeviceForm(DeviceBaseController controller);

        /// <summary>
        /// 设置对话框执行结果
        /// </summary>
        /// <param name="success">是否成功</param>
        void SetDialogResult(bool success);
    }
}
