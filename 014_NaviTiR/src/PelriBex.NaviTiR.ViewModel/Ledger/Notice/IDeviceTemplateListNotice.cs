using PelriBex.Navitir.Controller.Ledger;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Ledger.Notice {
    /// <summary>
    /// 设备批量模板导入窗体中增加设备窗体通知类
    /// </summary>
    public interface IDeviceTemplateListNotice:IBaseNotice {
        /// <summary>
        /// 显示编辑模板窗口
        /// </summary>
        /// <param name="controller">设备模板控制器</param>
        bool ShowEditTemplateForm(PointTemplateController controller);
    }
}
