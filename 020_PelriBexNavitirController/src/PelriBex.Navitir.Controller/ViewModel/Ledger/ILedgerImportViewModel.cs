/*
 * Ledger file import. The controller reads the template save path and an import path chosen for
 * each EnumLedgerImportType. It shows messages, opens the ledger detail form, and brackets
 * asynchronous work with OnImportStart and OnImportFinish.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Ledger;
namespace PelriBex.Navitir.Controller.ViewModel.Ledger
{
    using PelriBex.Navitir.Controller.Ledger;
    using System;

    public interface ILedgerImportViewModel
    {
        #region 台账模板导入路径
        string TemplateSaveFilePath
        {
            get;
        }

        string GetImportFilePath(EnumLedgerImportType type);
        #endregion

        void ShowMessage(string message);

        void ShowInfoMessage(string message);

        void OpenAddLedgerForm(LedgerDetailBaseController controller);

        #region 异步导入事件
        void OnImportStart(Action action);

        void OnImportFinish();
        #endregion
    }
}
