using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel {
    /// <summary>
    /// 关闭窗口通知接口
    /// </summary>
    public interface IClosingNotice : IBaseNotice {
    }
}
