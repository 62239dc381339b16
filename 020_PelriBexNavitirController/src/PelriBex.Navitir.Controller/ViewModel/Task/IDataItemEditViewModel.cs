using PelriBex.Navitir.Controller.Ledger;

namespace PelriBex.Navitir.Controller.ViewModel.Task
{
    /// <summary>
    /// 检测记录编辑界面模型接口
    /// </summary>
    public interface IDataItemEditViewModel: IDataItemDetaillViewModel
    {
        /// <summary>
        /// 当前编辑为模板编辑状态
        /// </summary>
        bool TemplateEdit { set; }
        /// <summary>
        /// 打开检测记录模板编辑界面
        /// </summary>
        /// <param name="controller">检测记录模板控制器</param>
        /// <returns>实际操作命令</returns>
        bool ShowEditTemplateForm(PointTemplateController controller);
    }
}
