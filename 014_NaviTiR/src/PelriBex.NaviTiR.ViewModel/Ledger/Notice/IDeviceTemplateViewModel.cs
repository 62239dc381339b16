using PelriBex.Navitir.Controller.Ledger;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;

namespace PelriBex.NaviTiR.ViewModel.Ledger.Notice {
    /// <summary>
    /// 设备模板窗体视图模型通知类
    /// </summary>
    public interface IDeviceTemplateViewModel : IBaseNotice{
        /// <summary>
        /// 所属设备模板列表窗体
        /// </summary>
        /// <param name="controller">模板列表基础控制器</param>
        /// <returns>显示结果</returns>
        bool ShowDeviceTemplateListForm(DeviceTemplateListController controller);

        /// <summary>
        /// 显示设备添加窗体
        /// </summary>
        /// <param name="controller">设备增加基础控制器</param>
        /// <returns>显示结果</returns>
        bool ShowAddDeviceForm(DeviceBaseController controller);

        /// <summary>
        /// 显示测试点温度编辑窗口
        /// </summary>
        /// <param name="testPointTemplateTargetController">测试点温度编辑窗口控制器</param>
        /// <returns>是否成功</returns>
        bool ShowPointTargetForm(TestPointTemplateTargetBaseController testPointTemplateTargetController);
        /// <summary>
        /// 显示设备模板全部导入窗体
        /// </summary>
        /// <param name="controller">设备模板控制器</param>
        /// <returns>显示结果</returns>
        bool ShowSelectTemplateForm(DeviceTemplateImportController controller);
    }
}
