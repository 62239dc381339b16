using PelriBex.Navitir.Controller.Device;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Device.Model;

namespace PelriBex.NaviTiR.ViewModel.Device.Notice {
    /// <summary>
    /// IP段列表窗体通知接口类
    /// </summary>
    public interface IIPSegmentSettingNotice : IBaseNotice{
        /// <summary>
        /// 获取选择行数据
        /// </summary>
        /// <returns>选择行数据</returns>
        IPSegmentModel GetSelectData();

        /// <summary>
        /// 显示设置IP段添加窗体
        /// </summary>
        /// <param name="controller">IP段设置基础控制器</param>
        /// <returns>是/否</returns>
        bool ShowSettingIPAddForm(IPSegmentSettingBaseController controller);

        /// <summary>
        /// 选择行
        /// </summary>
        void SelectRow();
    }
}
