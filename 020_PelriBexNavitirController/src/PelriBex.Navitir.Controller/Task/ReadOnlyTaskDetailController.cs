namespace PelriBex.Navitir.Controller.Task
{
    /// <summary>
    /// 只读作业详情控制器.
    /// </summary>
    public abstract class ReadOnlyTaskDetailController : TaskDetailController
    {
        /// <summary>
        /// 删除选择的项目.
        /// </summary>
        public override void DeleteSelectedItem()
        {
        }
    }
}
