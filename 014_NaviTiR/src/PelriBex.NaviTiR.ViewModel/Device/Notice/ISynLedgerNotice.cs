using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Device.Notice {
    /// <summary>
    /// 同步台账通知类
    /// </summary>
    public interface ISynLedgerNotice :IBaseNotice{

        /// <summary>
        /// 同步执行完成
        /// </summary>
        /// <param name="message">消息</param>
        void SynComplate(string message);
    }
}
