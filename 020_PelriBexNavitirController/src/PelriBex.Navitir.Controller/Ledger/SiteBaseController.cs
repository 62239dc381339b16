using PelriBex.Navitir.Controller.ViewModel.Ledger;

namespace PelriBex.Navitir.Controller.Ledger
{
    /// <summary>
    /// 区域基础控制器
    /// </summary>
    public abstract class SiteBaseController
    {
        /// <summary>
        /// 视图
        /// </summary>
        protected IAddSiteViewModel view;

        /// <summary>
        /// 加载数据
        /// </summary>
        public abstract void LoadData();

        /// <summary>
        /// 保存
        /// </summary>
        public abstract bool Save();

        /// <summary>
        /// 绑定视图
        /// </summary>
        /// <param name="view">区域添加</param>
        public void BindView(IAddSiteViewModel view)
        {
            // Derived LoadData and Save read view, so this must run before either; until then view
            // is null.
            this.view = view;
        }
    }
}
