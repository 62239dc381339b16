using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Base;


namespace PelriBex.NaviTiR.ViewModel.Overview.Notice {
    /// <summary>
    /// 检测对象详情窗体界面通知接口
    /// </summary>
    public interface IDataItemDetailNotice : IBaseNotice {

        /// <summary>
        /// 显示编辑点窗口
        /// </summary>
        /// <param name="controller">控制器</param>
        /// <returns>显示结果</returns>
        bool ShowEditTemplateForm(PointTemplateController controller);

        /// <summary>
        /// 确认yes/no对话框
        /// </summary>
        /// <param name="message">确认消息</param>
        /// <returns>确认结果</returns>
        EnumAsk AskOKCancel(string message);
    }
}
