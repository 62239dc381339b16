/*
 * Drives the ledger import dialog. A DeviceImportController is always created, and an optional
 * LedgerImportController, when supplied, takes over Excel import and makes the zip import button
 * visible. Both controllers are bound to this view model and call back through it to get file
 * paths, show the wait form and messages, and open the ledger form. The file dialogs are shown
 * directly from this class.
 */
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using System;
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using PelriBex.LanguageUtils;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.Navitir.Controller.Ledger;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Input;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    /// <summary>
    /// 台账导入ViewModel
    /// </summary>
    public class LedgerImportViewModel : BaseViewModel, ILedgerImportViewModel
    {
        private DeviceImportController controller;
        private LedgerImportController ledgerImportController;
        private ILedgerImportNotice viewNotice;

        /// <summary>
        /// 构造；ledgerImportController：台账管理的导入（Excel、zip导入为台账），为空时导入到默认台账
        /// </summary>
        public LedgerImportViewModel(ILedgerImportNotice viewNotice, LedgerImportController ledgerImportController = null)
        {
            controller = new DeviceImportController();
            controller.BindView(this);
            this.ledgerImportController = ledgerImportController;
            // The null-conditional call means the default mode binds only the device controller.
            ledgerImportController?.BindView(this);
            this.viewNotice = viewNotice;
        }

        /// <summary>
        /// 从zip导入按钮（台账管理）
        /// </summary>
        public Visibility ZipVisible => ledgerImportController == null ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// Every read of this property opens a modal save dialog; it returns the chosen path, or ""
        /// when the dialog is cancelled. The dialog starts in the user's Personal folder with the
        /// localized template name filled in.
        /// </summary>
        public string TemplateSaveFilePath
        {
            get
            {
                var saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = LanguageUtil.GetLanguageStr("ResSelectFileSave");
                saveFileDialog.FileName = LanguageUtil.GetLanguageStr("ResLedgerImportTemplateDevice");
                saveFileDialog.Filter = LanguageUtil.GetLanguageStr("ResSelectExcel");
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                var isSucceed = saveFileDialog.ShowDialog();
                if (isSucceed == true)
                {
                    return saveFileDialog.FileName;
                }
                return "";
            }
        }

        /// <summary>
        /// 导入模板按钮命令
        /// </summary>
        public ICommand DownTemplateCommand => new DelegateCommand((obj) =>
            {
                // The localized template name is passed to the controller as the name of the file
                // to download.
                controller.DownloadTemplate(LanguageUtil.GetLanguageStr("ResLedgerImportTemplateDevice"));
            });

        /// <summary>
        /// 从excel导入按钮命令
        /// </summary>
        public ICommand ImportFromExcelCommand => new DelegateCommand((obj) =>
            {
                if (ledgerImportController != null)
                {
                    ledgerImportController.ImportFromExcel();
                }
                else
                {
                    controller.ImportFromExcel();
                }
            });

        /// <summary>
        /// 从zip导入按钮命令
        /// </summary>
        public ICommand ImportFromZipCommand => new DelegateCommand((obj) =>
            {
                // Calls ledgerImportController without a null check; the button is shown only when
                // ZipVisible is Visible, which requires that controller to have been supplied.
                ledgerImportController.ImportFromZip();
            });


        /// <summary>
        /// Excel imports get the Excel filter and every other type gets the dat filter. ShowDialog
        /// returns a nullable bool, so only an explicit true returns the path; cancelling returns
        /// "".
        /// </summary>
        public string GetImportFilePath(EnumLedgerImportType type)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = LanguageUtil.GetLanguageStr("ResImportLedger");
            if (type == EnumLedgerImportType.Excel)
            {
                dialog.Filter = LanguageUtil.GetLanguageStr("ResSelectExcel");
            }
            else
            {
                dialog.Filter = LanguageUtil.GetLanguageStr("ResDatType");
            }

            var isSucceed = dialog.ShowDialog();
            if (isSucceed == true)
            {
                return dialog.FileName;
            }
            return "";
        }

        public void OnImportFinish()
        {
            //本窗口在台账窗口保存后关闭（OpenAddLedgerForm），台账窗口以本窗口为Owner
        }

        public void OnImportStart(Action action)
        {
            // Runs the import action inside a wait form that shows the "importing" text.
            viewNotice.ShowWaitForm(action, LanguageUtil.GetLanguageStr("ResImporting"), 230);
        }

        public void OpenAddLedgerForm(LedgerDetailBaseController controller)
        {
            viewNotice.OpenAddLedgerForm(controller);
        }

        /// <summary>
        /// ShowInfoMessage and ShowMessage behave the same, and both show an information box.
        /// </summary>
        public void ShowInfoMessage(string message)
        {
            viewNotice.ShowInformation(message);
        }
        public void ShowMessage(string message)
        {
            viewNotice.ShowInformation(message);
        }
    }
}
