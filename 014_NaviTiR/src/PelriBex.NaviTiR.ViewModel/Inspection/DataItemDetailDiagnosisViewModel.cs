/*
 * Lists the extra infrared images attached to a detection record and shows the selected one. The
 * controller is bound to this view model and to the IR viewer in the constructor. Selecting an
 * item makes the controller open that item's image file, and Form_Closed unbinds the view again.
 * Read-only mode hides the delete action, and questions and messages go through IBaseNotice.
 */
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.ViewModel.IR;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.Navitir.Controller.VO.IR;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.NaviTiR.Base;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Inspection
{
    /// <summary>
    /// 检测记录细节诊断视图模型：附加的细节红外图列表
    /// </summary>
    public class DataItemDetailDiagnosisViewModel : BaseViewModel, IDataItemDetailDiagnosisViewModel
    {
        private DataItemDetailDiagnosisController controller;
        private IBaseNotice view;
        private List<DataItemExtDataVO> exDatas;
        private DataItemExtDataVO selectedItem;
        private Visibility deleteVisibility;

        public DataItemDetailDiagnosisViewModel(DataItemDetailDiagnosisController controller, IBaseNotice view, IIRViewControlViewModel irView)
        {
            this.controller = controller;
            this.view = view;
            // Both bindings are made in the constructor, before any command can run.
            this.controller.BindView(this);
            this.controller.BindIRView(irView);
        }

        /// <summary>
        /// true collapses the delete button and false shows it.
        /// </summary>
        public bool ReadOnly { set { DeleteVisibility = value ? Visibility.Collapsed : Visibility.Visible; } }

        public List<DataItemExtDataVO> ExDatas
        {
            get { return exDatas; }
            set { exDatas = value; OnPropertyChanged("ExDatas"); }
        }

        public DataItemExtDataVO SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                OnPropertyChanged("SelectedItem");
                // Clearing the selection opens nothing. Any non-null selection opens its
                // IRImagePath, including a repeat selection of the same item.
                if (value != null)
                {
                    controller.OpenFile(value.IRImagePath);
                }
            }
        }

        /// <summary>
        /// The value is accepted and has no effect here.
        /// </summary>
        public IRMode IRFileMode { set { } }

        public Visibility DeleteVisibility
        {
            get { return deleteVisibility; }
            set { deleteVisibility = value; OnPropertyChanged("DeleteVisibility"); }
        }

        public bool RequestConfirmation(string confirmMessage)
        {
            // Only Yes confirms.
            return view.ShowQuestion(confirmMessage) == PelriBex.NaviTiR.Base.MessageBoxResult.Yes;
        }

        public void ShowMessage(string message)
        {
            view.ShowInformation(message);
        }

        public ICommand LoadCommand { get { return new DelegateCommand(obj => controller.LoadData()); } }

        public ICommand DeleteCommand { get { return new DelegateCommand(obj => controller.DeleteSelectedItem()); } }

        public void Form_Closed(object sender, System.EventArgs e)
        {
            // Runs when the form closes so the controller drops this view.
            controller.UnBindView();
        }
    }
}
