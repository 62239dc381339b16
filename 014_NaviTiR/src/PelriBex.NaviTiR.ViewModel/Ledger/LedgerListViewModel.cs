/*
 * Keeps a checkable, searchable list of ledgers for the local and cloud ledger screens.
 * Controllers push LedgerVO lists in through LedgerVOs, which wraps each one in a LedgerItemModel.
 * They read back the checked rows and the selected row as LedgerVOs.
 */
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Ledger.Model;
using System.Collections.Generic;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    /// <summary>
    /// 可勾选、可搜索的台账列表（本地台账、云端台账）
    /// </summary>
    public abstract class LedgerListViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts empty rather than null, so CheckedLedgerVOs works before any data loads.
        /// </summary>
        private List<LedgerItemModel> ledgers = new List<LedgerItemModel>();
        private LedgerItemModel selectedLedger;
        private string searchText = "";

        public List<LedgerItemModel> Ledgers
        {
            get { return ledgers; }
            set { ledgers = value; OnPropertyChanged("Ledgers"); }
        }

        public LedgerItemModel SelectedLedger
        {
            get { return selectedLedger; }
            set { selectedLedger = value; OnPropertyChanged("SelectedLedger"); }
        }

        public string SearchText
        {
            get { return searchText; }
            set { searchText = value; OnPropertyChanged("SearchText"); }
        }

        public List<LedgerVO> LedgerVOs
        {
            // Replaces the whole list, so earlier check states and the selection's place in the
            // list are gone.
            set { this.Ledgers = value.ConvertAll(a => new LedgerItemModel(a)); }
        }

        public List<LedgerVO> CheckedLedgerVOs
        {
            // Rebuilt on each read and kept in list order, so two checked rows out of five give a
            // two-item list.
            get { return this.ledgers.FindAll(a => a.IsChecked).ConvertAll(a => a.Ledger); }
        }

        public LedgerVO SelectLedgerVO
        {
            // Null when nothing is selected, which the commands check before acting.
            get { return this.selectedLedger?.Ledger; }
        }
    }
}
