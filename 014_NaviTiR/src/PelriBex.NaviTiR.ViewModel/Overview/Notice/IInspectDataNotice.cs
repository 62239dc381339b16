using System;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.Report;
using PelriBex.Navitir.Controller.Task;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Overview;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using PelriBex.NaviTiR.ViewModel.Shared;
using PelriBex.Navitir.Types;

namespace PelriBex.NaviTiR.ViewModel.Overview.Notice {
    /// <summary>
    /// 查看检测数据窗体（设备巡检、本地查阅）ViewModel类
    /// </summary>
    public interface IInspectDataNotice : IBaseNotice {
        /// <summary>
        /// 保存红外图片
        /// </summary>
        /// <param name="fileName">保存图片地址</param>
        void SaveImage(string fileName);
        
        /// <summary>
        /// 显示设备模版编辑窗口
        /// </summary>
        /// <param name="controller">设备模版控制器</param>
        void OpenDeviceTemplateForm(PointTemplateController controller);

        /// <summary>
        /// 打开检测对象详情窗体
        /// </summary>
        /// <param name="controller">巡检数据详情控制器</param>
        /// <returns>显示结果</returns>
        bool OpenDataItemDetailForm(DataItemDetailController controller);

        /// <summary>
        /// 显示进度窗体
        /// </summary>
        /// <param name="action">事件</param>
        /// <param name="taskProcess">任务进度</param>
        /// <param name="title">标题</param>
        void ShowSynForm(Action<TaskProcess> action, TaskProcess taskProcess, string title);

        /// <summary>
        /// 同步执行完成
        /// </summary>
        /// <param name="message">消息</param>
        void SynComplate(string message);

        /// <summary>
        /// 显示选择台账设备窗体
        /// </summary>
        /// <param name="viewModel">选择设备台账视图模型</param>
        bool ShowSelectLedgerDeviceForm(SelectLedgerDeviceViewModel viewModel);

        /// <summary>
        /// 打开报告管理窗体
        /// </summary>
        /// <param name="controller">报告控制器</param>
        void OpenReportManagerForm(ReportManagerController controller);

        /// <summary>
        /// 打开同步窗体
        /// </summary>
        /// <param name="controller">控制器</param>
        void OpenSynDailyForm(SynDeviceDailyBaseController controller);
    }
}
