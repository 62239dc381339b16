using PelriBex.Navitir.Controller.Ledger;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Ledger.Notice {
    /// <summary>
    /// 台账导入通知接口
    /// </summary>
    public interface ILedgerImportNotice : IBaseNotice {
        /// <summary>
        /// 打开添加台账窗口
        /// </summary>
        /// <param name="controller">台账增加基础控制器</param>
        void OpenAddLedgerForm(LedgerDetailBaseController controller);
    }
}
