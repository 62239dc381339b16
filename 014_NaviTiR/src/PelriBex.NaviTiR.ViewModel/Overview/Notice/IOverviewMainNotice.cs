using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.NaviTiR.Overview;

namespace PelriBex.NaviTiR.ViewModel.Overview.Notice {
    /// <summary>
    /// 本地查阅主界面通知接口
    /// </summary>
    public interface IOverviewMainNotice : IBaseNotice {
        /// <summary>
        /// 选择设备列表中的行
        /// </summary>
        void SelectGrid();

        /// <summary>
        /// 打开查看巡检数据窗体
        /// </summary>
        /// <param name="controller">控制器</param>
        void OpenInspectDataForm(LocalInspectTargetController controller);
    }
}
