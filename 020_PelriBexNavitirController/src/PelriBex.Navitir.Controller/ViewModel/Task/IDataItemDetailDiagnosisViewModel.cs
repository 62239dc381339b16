using PelriBex.Navitir.Controller.VO.IR;
using PelriBex.Navitir.Controller.VO.Task;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Task
{
    /// <summary>
    /// 检测记录细节界面智能诊断界面模型接口
    /// </summary>
    public interface IDataItemDetailDiagnosisViewModel
    {
        /// <summary>
        /// 是否只读
        /// </summary>
        bool ReadOnly { set; }
        /// <summary>
        /// Write-only: each assignment hands over a whole list, and the controller cannot read the
        /// list back from the view.
        /// </summary>
        List<DataItemExtDataVO> ExDatas { set; }
        /// <summary>
        /// Read-only here: the view owns the selection, and the controller only reads it.
        /// </summary>
        DataItemExtDataVO SelectedItem { get; }
        /// <summary>
        /// 当前图像格式
        /// </summary>
        IRMode IRFileMode { set; }
        /// <summary>
        /// 确认提示
        /// </summary>
        /// <param name="confirmMessage">确认内容</param>
        /// <returns>确认状态</returns>
        bool RequestConfirmation(string confirmMessage);
        /// <summary>
        /// 显示消息框
        /// </summary>
        /// <param name="message">消息内容</param>
        void ShowMessage(string message);
    }
}
