/*
 * Backs the cloud ledger window: it lists ledgers from the cloud and lets the user view, filter,
 * download and delete them. Rows, selection and checked state come from LedgerListViewModel, and a
 * LedgerCloudController built with this instance reads them and does the work. The controller
 * calls back through the Show and Ask methods to open child dialogs, each owned by the notice
 * window. Detail needs a selected row, and download and delete need at least one checked row.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.View.Device;
using PelriBex.NaviTiR.View.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger.Model;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using MessageBoxResult = PelriBex.NaviTiR.Base.MessageBoxResult;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    /// <summary>
    /// 云端台账：列表、查看、下载、删除
    /// </summary>
    public class LedgerCloudViewModel : LedgerListViewModel, ILedgerCloudViewModel
    {
        private LedgerCloudController controller;
        private IBaseNotice viewNotice;
        private bool loginStatus;

        public LedgerCloudViewModel(IBaseNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            // The controller takes this view model in its constructor rather than through
            // BindView.
            this.controller = new LedgerCloudController(this);
        }

        /// <summary>
        /// 是否已登录云端
        /// </summary>
        public bool LoginStatus
        {
            get { return loginStatus; }
            set { loginStatus = value; OnPropertyChanged("LoginStatus"); }
        }

        public ICommand LoadCommand
        {
            get { return new DelegateCommand(obj => this.controller.LoadData()); }
        }

        public ICommand SearchCommand
        {
            get { return new DelegateCommand(obj => this.controller.Filter()); }
        }

        public ICommand DetailCommand
        {
            // With no selected row the command does nothing.
            get { return new DelegateCommand(obj => { if (this.SelectLedgerVO != null) this.controller.Detail(); }); }
        }

        public ICommand DownloadCommand
        {
            // CheckedLedgerVOs is rebuilt from Ledgers on each read, so the count matches the
            // check boxes at click time.
            get { return new DelegateCommand(obj => { if (this.CheckedLedgerVOs.Count > 0) this.controller.Download(); }); }
        }

        public ICommand DeleteCommand
        {
            get { return new DelegateCommand(obj => { if (this.CheckedLedgerVOs.Count > 0) this.controller.DelLedgers(); }); }
        }

        /// <summary>
        /// Sets the notice window as owner, or null if it is not a Window, and returns true only
        /// when DialogResult is true.
        /// </summary>
        private bool ShowDialog(Window window)
        {
            window.Owner = this.viewNotice as Window;
            return window.ShowDialog() == true;
        }

        public void ShowMessage(string message)
        {
            this.viewNotice.ShowInformation(message);
        }

        public bool AskOKORCancel(string message)
        {
            return this.viewNotice.ShowQuestion(message, MessageBoxButtonType.OKCancel) == MessageBoxResult.OK;
        }

        public void ShowAddLedgerForm(LedgerDetailBaseController controller)
        {
            // The dialog result is not passed back to the caller.
            ShowDialog(new AddLedgerForm(controller));
        }

        public void ShowLedgerDownLoadForm(LedgerDownloadController controller)
        {
            ShowDialog(new LedgerRowsForm(controller));
        }

        public void OpenSynLedgerResultForm(SynLedgerBaseController controller)
        {
            ShowDialog(new SynDeviceLedgerForm2(controller));
        }
    }
}
