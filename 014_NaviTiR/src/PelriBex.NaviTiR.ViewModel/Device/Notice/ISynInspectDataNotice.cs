using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Device.Notice {
    /// <summary>
    /// 同步巡检数据通知类
    /// </summary>
    public interface ISynInspectDataNotice : IBaseNotice {
        
        /// <summary>
        /// 同步执行完成
        /// </summary>
        /// <param name="message">消息</param>
        void SynComplate(string message);

    }
}
