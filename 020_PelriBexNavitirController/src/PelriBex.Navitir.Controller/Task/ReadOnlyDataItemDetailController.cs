namespace PelriBex.Navitir.Controller.Task
{
    /// <summary>
    /// 只读测试点详情控制器.
    /// </summary>
    public abstract class ReadOnlyDataItemDetailController : DataItemDetailController
    {
        /// <summary>
        /// 保存.
        /// </summary>
        public override void Save()
        {
        }
    }
}
