/*
 * Backs a point-editing dialog whose bound text is EditPoint and whose work goes through a
 * PointEditController bound to this instance. Save runs the controller's check first. Only if the
 * check passes does it save, set the dialog result to true and close the window. Cancel only
 * closes the window and sets no result.
 */
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    public class EditPointViewModel : BaseViewModel, IEditPointViewModel
    {
        private PointEditController controller;
        private IBaseNotice viewNotice;

        public EditPointViewModel(PointEditController controller, IBaseNotice viewNotice)
        {
            this.controller = controller;
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
        }

        private string editPoint;
        public string EditPoint
        {
            get { return editPoint; }
            set
            {
                editPoint = value;
                OnPropertyChanged("EditPoint");
            }
        }

        public ICommand LoadCommand
        {
            get
            {
                // Each access builds a new command that asks the controller to load.
                return new DelegateCommand((obj) =>
                {
                    this.controller.LoadData();
                });
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // If the check fails, the command returns early, nothing is saved and the
                    // dialog stays open.
                    if (!this.controller.Check())
                    {
                        return;
                    }
                    this.controller.Save();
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
                    // Closes without a dialog result and without saving.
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
