using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.IR;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.VO.Task;

namespace PelriBex.Navitir.Controller.ViewModel.Task
{
    /// <summary>
    /// 检测记录细节界面模型接口
    /// </summary>
    public interface IDataItemDetaillViewModel
    {
        /// <summary>
        /// 是否只读
        /// </summary>
        bool ReadOnly { set; }
        /// <summary>
        /// 检测记录单
        /// </summary>
        TaskDataItemVO TaskDataItem { get; set; }
        /// <summary>
        /// 测温细节分析
        /// </summary>
        bool DetailDiagnosisVisble { set; }
        /// <summary>
        /// 任务名称
        /// </summary>
        string TaskName { set; }
        /// <summary>
        /// 当前图像格式
        /// </summary>
        IRMode IRFileMode { set; }
        /// <summary>
        /// 当前编辑模板状态
        /// </summary>
        TemplateStatus TemplateState { set; }
        /// <summary>
        /// 成功保存提示
        /// </summary>
        void OnSaveSuccessed();
        /// <summary>
        /// 保存失败
        /// </summary>
        /// <param name="message">错误消息</param>
        void OnSaveFailed(string message);
        /// <summary>
        /// 关闭窗口
        /// </summary>
        void CloseForm();
        /// <summary>
        /// 确认提示窗口
        /// </summary>
        /// <param name="message">内容</param>
        /// <returns>确认状态</returns>
        EnumAsk AskOKCancel(string message);
        /// <summary>
        /// 验证检测记录数据
        /// </summary>
        string VerifyDataItem();
        /// <summary>
        /// 显示消息框
        /// </summary>
        /// <param name="message">消息内容</param>
        void ShowMessage(string message);
        /// <summary>
        /// 显示信息框
        /// </summary>
        /// <param name="message">消息内容</param>
        void ShowInfoMessage(string message);
    }
}
