/*
 * One view model serves both the region and the bay edit dialogs. The constructor used decides
 * whether controller or bayController is set, and the other stays null. Both dialogs share one
 * bound BayName, which EditBay wraps and unwraps as an EditBayVO. Load and save use
 * null-conditional calls, so only the bound controller acts. A failed check keeps the dialog open;
 * a passed one saves, sets the dialog result to true and closes.
 */
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller.Ledger;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    public class EditRegionViewModel : BaseViewModel, IEditBayViewModel
    {
        private RegionEditController controller;
        private BayEditController bayController;
        private IBaseNotice viewNotice;

        public EditRegionViewModel(RegionEditController controller, IBaseNotice viewNotice)
        {
            this.controller = controller;
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
        }

        public EditRegionViewModel(BayEditController controller, IBaseNotice viewNotice)
        {
            this.bayController = controller;
            this.bayController.BindView(this);
            this.viewNotice = viewNotice;
        }

        /// <summary>
        /// The getter builds a new EditBayVO on each call, carrying only BayName. The setter copies
        /// BayName and needs a non-null value.
        /// </summary>
        public EditBayVO EditBay
        {
            get 
            {
                return new EditBayVO()
                {
                    BayName = this.BayName,
                }; 
            }
            set 
            {
                this.BayName = value.BayName;
            }
        }

        private string bayName;
        public string BayName
        {
            get { return bayName; }
            set
            {
                bayName = value;
                OnPropertyChanged("BayName");
            }
        }

        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Exactly one controller is set, so only one of these two calls does anything.
                    this.controller?.LoadData();
                    this.bayController?.LoadData();
                });
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // With a region controller, its Check decides. When that controller is null,
                    // the ?? falls through to the bay controller's Check; the bay constructor has
                    // set it in that case.
                    if (!(this.controller?.Check() ?? this.bayController.Check()))
                    {
                        return;
                    }
                    this.controller?.Save();
                    this.bayController?.Save();
                    this.viewNotice.SetDialogResult(true);
                    this.viewNotice.CloseWindow();
                });
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Closes without setting a dialog result or saving.
                    this.viewNotice.CloseWindow();
                });
            }
        }

        public void ShowMessage(string message)
        {
            this.viewNotice.ShowInformation(message);
        }
    }
}
