/*
 * Backs the dialog that renames a test point through its phase and part. A
 * TestPointEditNameController bound at construction fills both fields through the EditTestPoint
 * setter and reads them back through the getter. Saving runs the controller's Check first, and
 * only a passing check leads to Save and a close with true. ShowMessage gives the controller a way
 * to report messages through the window.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Base;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    /// <summary>
    /// 修改测温点名称（相别、部位）
    /// </summary>
    public class EditTestPointNameViewModel : BaseViewModel, IEditTestPointNameViewModel
    {
        private TestPointEditNameController controller;
        private IBaseNotice viewNotice;
        private string phase;
        private string part;

        public EditTestPointNameViewModel(TestPointEditNameController controller, IBaseNotice viewNotice)
        {
            this.controller = controller;
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
        }

        public string Phase
        {
            get { return phase; }
            set
            {
                phase = value;
                OnPropertyChanged("Phase");
            }
        }

        public string Part
        {
            get { return part; }
            set
            {
                part = value;
                OnPropertyChanged("Part");
            }
        }

        public EditTestPointVO EditTestPoint
        {
            // Each read builds a new VO, and null fields become "", so the controller always
            // receives strings.
            get { return new EditTestPointVO() { Phase = this.Phase ?? "", Part = this.Part ?? "" }; }
            set
            {
                // Both values go through the properties so the view refreshes; a null value
                // throws.
                this.Phase = value.Phase;
                this.Part = value.Part;
            }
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
                    // When Check fails, nothing is saved and the dialog stays open.
                    if (!this.controller.Check())
                    {
                        return;
                    }
                    this.controller.Save();
                    this.viewNotice.CloseWindow(true);
                });
            }
        }

        public ICommand CancelCommand
        {
            // Closing here passes no flag, unlike the save path's CloseWindow(true).
            get { return new DelegateCommand(obj => this.viewNotice.CloseWindow()); }
        }

        public void ShowMessage(string message)
        {
            this.viewNotice.ShowInformation(message);
        }
    }
}
