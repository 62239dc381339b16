using PelriBex.Navitir.Controller.ViewModel.Task;

namespace PelriBex.Navitir.Controller.Task
{
    /// <summary>
    /// 作业详情控制器.
    /// </summary>
    public abstract class TaskDetailController
    {
        /// <summary>
        /// 绑定视图.
        /// </summary>
        /// <param name="view">视图.</param>
        public virtual void BindView(ITaskDetailViewModel view)
        {
            // Subclasses read the protected view field, which stays null until this runs, so an
            // override of BindView must call the base method before using it. The base UnBindView
            // does not clear this reference.
            this.view = view;
        }

        /// <summary>
        /// 视图.
        /// </summary>
        protected ITaskDetailViewModel view;

        /// <summary>
        /// 加载数据.
        /// </summary>
        public abstract void LoadData();

        /// <summary>
        /// 加载测试点列表.
        /// </summary>
        public abstract void LoadPointList();

        /// <summary>
        /// 创建测试点详情控制器.
        /// </summary>
        /// <returns>返回测试点详情控制器.</returns>
        public abstract DataItemDetailController CreateDataItemDetailController();

        /// <summary>
        /// 保存.
        /// </summary>
        public abstract void Save();

        /// <summary>
        /// 检查数据.
        /// </summary>
        /// <returns>返回检查数据结果.</returns>
        public abstract bool CheckData();

        /// <summary>
        /// 删除选择的项目.
        /// </summary>
        public abstract void DeleteSelectedItem();

        /// <summary>
        /// 解绑.
        /// </summary>
        public virtual void UnBindView()
        {
  
        }
    }
}
