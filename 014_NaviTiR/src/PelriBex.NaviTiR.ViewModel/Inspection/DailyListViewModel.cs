/*
 * Serves as the shared base for local and cloud daily-inspection ledger lists. Incoming
 * DailyLedgerVO data is wrapped in CheckItemModel rows, and the selection and checked rows are
 * read back as DailyLedgerVO. Message, question and login prompts are forwarded to the
 * IInspectionNotice view. Subclasses read SelectedDaily and CheckedDailyList, both of which cast
 * Item, so every row must hold a DailyLedgerVO.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Inspection.Notice;
using System.Collections.Generic;
using System.Linq;

namespace PelriBex.NaviTiR.ViewModel.Inspection
{
    /// <summary>
    /// 日常巡检台账列表视图模型（本地、云端共用的列表、勾选、筛选与提示）
    /// </summary>
    public abstract class DailyListViewModel : BaseViewModel
    {
        protected IInspectionNotice view;

        private List<CheckItemModel> dailyModelList = new List<CheckItemModel>();
        private CheckItemModel selectedDailyModel;
        private string searchContext = string.Empty;

        protected DailyListViewModel(IInspectionNotice view)
        {
            this.view = view;
        }

        public List<DailyLedgerVO> DailyLedgerList
        {
            set
            {
                // The row list is built and assigned on the UI thread, and each set discards all
                // previous checks. value must not be null.
                Execute.OnUIThread(() => DailyModelList = value.Select(p => new CheckItemModel(p)).ToList());
            }
        }

        public string SearchContext
        {
            get { return searchContext ?? string.Empty; }
            set { searchContext = value; OnPropertyChanged("SearchContext"); }
        }

        public List<CheckItemModel> DailyModelList
        {
            get { return dailyModelList; }
            set { dailyModelList = value; OnPropertyChanged("DailyModelList"); }
        }

        public CheckItemModel SelectedDailyModel
        {
            get { return selectedDailyModel; }
            set { selectedDailyModel = value; OnPropertyChanged("SelectedDailyModel"); }
        }

        protected DailyLedgerVO SelectedDaily
        {
            // Null when nothing is selected; otherwise the wrapped row is cast back.
            get { return selectedDailyModel == null ? null : (DailyLedgerVO)selectedDailyModel.Item; }
        }

        protected List<DailyLedgerVO> CheckedDailyList
        {
            // Recomputed from the current rows on every read, in list order.
            get { return dailyModelList.Where(p => p.IsChecked).Select(p => (DailyLedgerVO)p.Item).ToList(); }
        }

        public bool AskYesORNo(string message)
        {
            // Only an explicit Yes counts as agreement; any other answer returns false.
            return view.ShowQuestion(message) == MessageBoxResult.Yes;
        }

        public bool ShowConfirmDialog(string confirmText)
        {
            return AskYesORNo(confirmText);
        }

        public void ShowInformation(string message)
        {
            view.ShowInformation(message);
        }

        public void ShowNotifyMessage(string message)
        {
            // Notifications use the same information dialog as ShowInformation.
            view.ShowInformation(message);
        }

        public void ShowErrorMessage(string message)
        {
            view.ShowError(message);
        }

        public bool ShowUnLoginNotify()
        {
            return AskYesORNo(LanguageUtil.GetLanguageStr("ResAskLoginCloudService"));
        }

        public bool ShowLoginForm()
        {
            return view.OpenCloudLoginForm();
        }

        /// <summary>
        /// Both login methods open the same cloud login form.
        /// </summary>
        public bool ShowCloudLoginForm()
        {
            return view.OpenCloudLoginForm();
        }
    }
}
