/*
 * Checkable list row that wraps one LedgerVO and raises a change notification for its check state,
 * so bound check boxes and the model stay in step.
 */
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Ledger.Model
{
    /// <summary>
    /// 台账列表行（可勾选）
    /// </summary>
    public class LedgerItemModel : BaseViewModel
    {
        private bool isChecked;

        public LedgerItemModel(LedgerVO ledger)
        {
            this.Ledger = ledger;
        }

        public LedgerVO Ledger { get; private set; }

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                // This notification is raised on every set, even when the value is unchanged.
                OnPropertyChanged("IsChecked");
            }
        }
    }
}
