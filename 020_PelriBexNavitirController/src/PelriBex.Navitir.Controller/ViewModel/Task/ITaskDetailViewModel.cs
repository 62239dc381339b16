using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using System.Collections.Generic;
using LedgerTestPointVO = PelriBex.Navitir.Controller.VO.Ledger.LedgerTestPointVO;

namespace PelriBex.Navitir.Controller.ViewModel.Task
{
    /// <summary>
    /// 任务详细界面模型接口
    /// </summary>
    public interface ITaskDetailViewModel
    {
        /// <summary>
        /// 是否显示功能栏
        /// </summary>
        bool FunctionBarVisible { set; }
        /// <summary>
        /// 任务名称
        /// </summary>
        string TaskName { set; }
        /// <summary>
        /// 是否为只读模式
        /// </summary>
        bool ReadOnly { set; }
        /// <summary>
        /// 设置台账树
        /// </summary>
        LedgerTreeVO LedgerTreeData { set; }
        /// <summary>
        /// 选中树节点
        /// </summary>
        TreeNodeTag SelectedTreeNodeTag { get; }
        /// <summary>
        /// 筛选文本
        /// </summary>
        string SearchText { get; }
        /// <summary>
        /// 测温点集合
        /// </summary>
        List<LedgerTestPointVO> TestPointList { set; }
        /// <summary>
        /// OK按钮是否可用
        /// </summary>
        bool OKButtonEnable { set; }
        /// <summary>
        /// OK按钮文本
        /// </summary>
        string OKButtonText { set; }
        /// <summary>
        /// 取消按钮是否可用
        /// </summary>
        bool CancelButtonEnable { set; }
        /// <summary>
        /// 当前选择测温点
        /// </summary>
        LedgerTestPointVO SelectedTestPoint { get; }
        /// <summary>
        /// 弹出错误消息框
        /// </summary>
        /// <param name="message">要显示的消息内容</param>
        void ShowMessage(string message);
        /// <summary>
        /// 弹出询问框
        /// </summary>
        /// <param name="message">询问内容</param>
        bool AskYesORNo(string message);
        /// <summary>
        /// 弹出成功消息
        /// </summary>
        void OnSucceed(string message);
        /// <summary>
        /// 关闭视图
        /// </summary>
        void CloseForm();
    }
}
