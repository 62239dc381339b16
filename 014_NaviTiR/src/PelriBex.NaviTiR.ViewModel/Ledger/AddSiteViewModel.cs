/*
 * Backs the create/edit site dialog, whose only field is the site name. A SiteBaseController bound
 * at construction fills the name through the AddSite setter and reads it back through the getter.
 * The controller decides whether saving succeeded, and only then does the window close with true.
 * ShowErrorMessage gives the controller a way to report failures through the window.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Base;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    /// <summary>
    /// 新建/编辑站点（台账名称）
    /// </summary>
    public class AddSiteViewModel : BaseViewModel, IAddSiteViewModel
    {
        private SiteBaseController controller;
        private IBaseNotice viewNotice;
        private string title;
        private string siteName;

        public AddSiteViewModel(SiteBaseController controller, IBaseNotice viewNotice)
        {
            this.controller = controller;
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
        }

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        public string SiteName
        {
            get { return siteName; }
            set
            {
                siteName = value;
                OnPropertyChanged("SiteName");
            }
        }

        public AddSiteVO AddSite
        {
            // Builds a new VO on each read and swaps a null name for "".
            get { return new AddSiteVO() { SiteName = this.SiteName ?? "" }; }
            // A null value throws; the name goes through SiteName so the view updates.
            set { this.SiteName = value.SiteName; }
        }

        public ICommand LoadCommand
        {
            get { return new DelegateCommand(obj => this.controller.LoadData()); }
        }

        public ICommand SaveCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // On false the window stays open so the user can correct the name.
                    if (this.controller.Save())
                    {
                        this.viewNotice.CloseWindow(true);
                    }
                });
            }
        }

        public ICommand CancelCommand
        {
            // Closes without the true flag that the save path passes.
            get { return new DelegateCommand(obj => this.viewNotice.CloseWindow()); }
        }

        public void ShowErrorMessage(string message)
        {
            this.viewNotice.ShowError(message);
        }
    }
}
