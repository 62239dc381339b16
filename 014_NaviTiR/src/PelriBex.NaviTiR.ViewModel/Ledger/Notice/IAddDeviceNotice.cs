using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;

namespace PelriBex.NaviTiR.ViewModel.Ledger.Notice {
    /// <summary>
    /// 添加设备通知接口
    /// </summary>
    public interface IAddDeviceNotice : IBaseNotice {
        /// <summary>
        /// 显示编辑模板窗体
        /// </summary>
        /// <param name="controller">编辑模板窗体控制器</param>
        /// <returns>显示结果</returns>
        bool ShowEditTemplateForm(PointTemplateLocalController controller);

        /// <summary>
        /// 显示添加测试点窗体
        /// </summary>
        /// <param name="controller">编辑模板窗体控制器</param>
        /// <returns>显示结果</returns>
        bool ShowAddTestPointForm(TestPointAddBaseController controller);

        /// <summary>
        /// 显示编辑点窗口
        /// </summary>
        /// <param name="controller">点窗口编辑控制器</param>
        /// <returns>显示结果</returns>
        bool ShowEditTestPointForm(PointEditController controller);

        /// <summary>
        /// 选择网格中的行
        /// </summary>
        /// <param name="rowIndex">行索引</param>
        void SelectGrid(int rowIndex);
    }
}
