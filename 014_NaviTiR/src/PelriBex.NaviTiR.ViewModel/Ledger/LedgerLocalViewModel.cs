/*
 * Backs the local ledger management screen. A LedgerLocalController built with this instance does
 * the work, and its list state comes from LedgerListViewModel. Loading registers the controller
 * and unloading releases it. Most commands first require at least one checked ledger and show a
 * message otherwise. Child dialogs are owned by the host control's PWindow, and the controller
 * calls back through the Show and Ask methods to open forms and put questions to the user.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Types;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controls;
using PelriBex.NaviTiR.View.Device;
using PelriBex.NaviTiR.View.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger.Model;
using NORVAVAN.PdmIR.Application.Cloud;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using MessageBoxResult = PelriBex.NaviTiR.Base.MessageBoxResult;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    /// <summary>
    /// 本地台账管理：列表、新建、编辑、导入、删除、导出、二维码、上传云端、下发到设备
    /// </summary>
    public class LedgerLocalViewModel : LedgerListViewModel, ILedgerLocalViewModel
    {
        private LedgerLocalController controller;
        /// <summary>
        /// The host control that supplies the owner window, the message boxes and the folder
        /// browser.
        /// </summary>
        private BaseUserControl view;

        public LedgerLocalViewModel(BaseUserControl view)
        {
            this.view = view;
            this.controller = new LedgerLocalController(this);
        }

        #region 命令

        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Register runs on every load and is paired with the Relase in UnloadCommand,
                    // so a reloaded control registers again.
                    this.controller.Register();
                    this.controller.LoadData();
                });
            }
        }

        public ICommand UnloadCommand
        {
            get { return new DelegateCommand(obj => this.controller.Relase()); }
        }

        public ICommand SearchCommand
        {
            get { return new DelegateCommand(obj => this.controller.Filter()); }
        }

        public ICommand AddCommand
        {
            get { return new DelegateCommand(obj => this.controller.Add()); }
        }

        public ICommand EditCommand
        {
            get { return new DelegateCommand(obj => { if (this.SelectLedgerVO != null) this.controller.Edit(); }); }
        }

        public ICommand ImportCommand
        {
            // Import builds its own controller instead of asking the local controller for one.
            get { return new DelegateCommand(obj => ShowDialog(new LedgerImportForm(new LedgerImportController()))); }
        }

        public ICommand DeleteCommand
        {
            // Checked shows a message and returns false when no ledger is checked.
            get { return new DelegateCommand(obj => { if (Checked()) this.controller.Delete(); }); }
        }

        public ICommand ExportCommand
        {
            // The export controller comes from the local controller, and the dialog does not
            // report a result here.
            get { return new DelegateCommand(obj => { if (Checked()) ShowDialog(new LedgerRowsForm(this.controller.CreateLedgerExportController())); }); }
        }

        public ICommand QRCodeCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The checked rows are verified before the folder prompt, so an empty
                    // selection never opens the browser.
                    if (!Checked())
                    {
                        return;
                    }
                    // The browser starts with no path; cancelling it returns nothing, and then no
                    // QR code is exported.
                    string path = this.view.ShowFolderBrowserDialog("", AppLanguageUtilText("ResQRCode"));
                    if (!string.IsNullOrEmpty(path))
                    {
                        this.controller.ExportQRCode(path);
                    }
                });
            }
        }

        public ICommand UploadCommand
        {
            get { return new DelegateCommand(obj => { if (Checked()) this.controller.Upload(); }); }
        }

        public ICommand PushToDeviceCommand
        {
            get { return new DelegateCommand(obj => { if (Checked()) ShowDialog(new SelectDeviceForm(this.controller.CreateDeviceManagerImportController())); }); }
        }

        public ICommand CloudCommand
        {
            // The cloud form is built without a controller here.
            get { return new DelegateCommand(obj => ShowDialog(new LedgerCloudForm())); }
        }

        #endregion

        private bool Checked()
        {
            if (this.CheckedLedgerVOs.Count == 0)
            {
                ShowMessage(LanguageUtil.GetLanguageStr("ResNeedSelectSite"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads text from Utils.AppLanguageUtil rather than the LanguageUtil used elsewhere in
        /// this class.
        /// </summary>
        private static string AppLanguageUtilText(string key)
        {
            return Utils.AppLanguageUtil.GetLanguageStr(key);
        }

        private bool ShowDialog(Window window)
        {
            window.Owner = this.view.PWindow;
            // Tag also carries the parent window for the child form to use.
            window.Tag = this.view.PWindow;
            return window.ShowDialog() == true;
        }

        public void ShowMessage(string message)
        {
            this.view.ShowInformation(message);
        }

        public bool AskYesORNo(string message)
        {
            return this.view.ShowQuestion(message, MessageBoxButtonType.YesNo) == MessageBoxResult.Yes;
        }

        public bool AskOKORCancel(string message)
        {
            return this.view.ShowQuestion(message, MessageBoxButtonType.OKCancel) == MessageBoxResult.OK;
        }

        public bool ShowCloudLoginForm()
        {
            return ShowDialog(new View.Setting.CloudLoginForm());
        }

        public bool ShowAddSiteForm(SiteBaseController siteBaseController)
        {
            return ShowDialog(new AddSiteForm(siteBaseController));
        }

        public bool ShowAddLedgerForm(LedgerDetailBaseController ledgerDetailBaseController)
        {
            return ShowDialog(new AddLedgerForm(ledgerDetailBaseController));
        }

        public void ShowLedgerUploadForm(LedgeUploadController ledgeUploadController)
        {
            ShowDialog(new LedgerRowsForm(ledgeUploadController));
        }

        public void ShowSynLedgerResultForm(UploadLedgerController controller)
        {
            ShowDialog(new SynDeviceLedgerForm2(controller));
        }

        /// <summary>
        /// The action and its TaskProcess are wrapped in a WaitProcessFormViewModel, and that form
        /// runs them while the dialog is shown.
        /// </summary>
        public void ShowSynForm(Action<TaskProcess> action, TaskProcess taskProcess, string title)
        {
            ShowDialog(new WaitProcessForm(new WaitProcessFormViewModel(action, taskProcess, title)));
        }
    }
}
