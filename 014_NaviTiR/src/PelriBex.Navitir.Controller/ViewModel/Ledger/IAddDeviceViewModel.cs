using System.Collections.Generic;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Controller.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;

namespace PelriBex.Navitir.Controller.ViewModel.Ledger {
    /// <summary>
    /// 用于点击新建设备按钮弹出的窗口对应的视图
    /// </summary>
    public interface IAddDeviceViewModel {
        /// <summary>
        /// 标题
        /// </summary>
        string TitleName { get; set; }

        /// <summary>
        /// 区域名称
        /// </summary>
        string LocationName { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        string DeviceName { get; set; }

        /// <summary>
        /// 测试点名称
        /// </summary>
        string SelectTestPointName { get; }

        /// <summary>
        /// 设置区域列表可用性
        /// </summary>
        bool LocationEnabled { set; }

        /// <summary>
        /// 区域列表
        /// </summary>
        List<string> LocationList { get; set; }

        /// <summary>
        /// 到港口列表VO
        /// </summary>
        List<LedgerVO> PortDtoList { set; }

        /// <summary>
        /// 显示消息
        /// </summary>
        /// <param name="message">显示的消息</param>
        void ShowMessage(string message);

        /// <summary>
        /// 当添加成功时触发的方法如：设置DialogResult = true,等
        /// </summary>
        void Success();

        /// <summary>
        /// 关闭窗口
        /// </summary>
        void Close();

        /// <summary>
        /// 提问是或否
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>true or false</returns>
        bool AskYesORNo(string message);

        /// <summary>
        /// 提问确定或取消
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>枚举MessageResult结果</returns>
        EnumAsk AskOKCancel(string message);

        /// <summary>
        /// 显示设备编辑模板窗体
        /// </summary>
        /// <param name="controller">设备模板本地控制器</param>
        /// <returns>布尔型，是否成功</returns>
        bool ShowEditTemplateForm(PointTemplateLocalController controller);

        /// <summary>
        /// 显示添加测试点名称窗体
        /// </summary>
        /// <param name="controller">测试点增加基础控制器</param>
        /// <returns>bool</returns>
        bool ShowAddTestPointForm(TestPointAddBaseController controller);

        /// <summary>
        /// 显示编辑测试点窗体
        /// </summary>
        /// <param name="controller">编辑点窗口控制器</param>
        bool ShowEditTestPointForm(PointEditController controller);
    }
}
