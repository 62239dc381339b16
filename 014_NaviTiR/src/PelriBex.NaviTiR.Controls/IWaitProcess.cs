using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.Controls {
    /// <summary>
    /// 进度等待窗口通知接口
    /// </summary>
    public interface IWaitProcess : IBaseNotice {
    }
}
