using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller.Ledger;

namespace PelriBex.NaviTiR.ViewModel.Ledger.Notice {
    /// <summary>
    /// 台账添加通知接口
    /// </summary>
    public interface IAddLedgerNotice : IBaseNotice {
        /// <summary>
        /// 显示新建设备窗体
        /// </summary>
        /// <param name="controller">设备增加基础控制器</param>
        /// <returns>显示结果</returns>
        bool ShowAddDeviceForm(DeviceBaseController controller);

        /// <summary>
        /// 显示添加测试点窗体
        /// </summary>
        /// <param name="controller">测试点增加基础控制器</param>
        /// <returns>显示结果</returns>
        bool ShowAddTestPointForm(TestPointAddBaseController controller);

        /// <summary>
        /// 显示定义区域窗体
        /// </summary>
        /// <param name="controller">区域编辑控制器</param>
        /// <returns>显示结果</returns>
        bool ShowEditRegionForm(RegionEditController controller);

        /// <summary>
        /// 显示编辑测试点窗体
        /// </summary>
        /// <param name="controller">设备增加基础控制器</param>
        /// <returns>显示结果</returns>
        bool ShowEditTestPointNameForm(PointEditController controller);

        /// <summary>
        /// 设置选择树型图中的项
        /// </summary>
        /// <param name="selectedItem">选择项VO</param>
        void SetSelectedTreeItem(LedgerTreeItemVO selectedItem);

        /// <summary>
        /// 选择树型图根目录
        /// </summary>
        void SelectTreeRoot();

        /// <summary>
        /// 确认yes/no对话框
        /// </summary>
        /// <param name="message">确认消息</param>
        /// <returns>确认结果</returns>
        EnumAsk AskOKCancel(string message);
    }
}
