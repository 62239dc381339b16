/*
 * Holds the add/edit equipment dialog's state: bay, name, number and the list of test point names.
 * An EquipmentBaseController bound at construction fills that state through the AddEquipmentVO and
 * PortDtoList setters and reads the edits back through the AddEquipmentVO getter. The commands
 * forward load, add, delete, move and save to the controller. The controller's questions and
 * messages go through the IBaseNotice window, which also owns the add-test-point dialog. Closing
 * without a true DialogResult lets the controller decide whether to cancel the close.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.Types;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.View.Ledger;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MessageBoxResult = PelriBex.NaviTiR.Base.MessageBoxResult;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    /// <summary>
    /// 添加/编辑设备（间隔、名称、编号及其测温点）
    /// </summary>
    public class AddEquipmentViewModel : BaseViewModel, IAddEquipmentViewModel
    {
        private EquipmentBaseController controller;
        /// <summary>
        /// The window behind this dialog; it is cast to Window to act as the owner of child
        /// dialogs.
        /// </summary>
        private IBaseNotice viewNotice;
        private string title;
        private List<string> pointNames;
        private List<object> bayList;
        private bool bayEnabled;
        private string bay;
        private string equipmentName;
        private string equipmentNo;

        public AddEquipmentViewModel(EquipmentBaseController controller, IBaseNotice viewNotice)
        {
            this.controller = controller;
            this.controller.BindView(this);
            this.viewNotice = viewNotice;
        }

        public string Title { get { return title; } set { title = value; OnPropertyChanged("Title"); } }

        public List<string> PointNames { get { return pointNames; } set { pointNames = value; OnPropertyChanged("PointNames"); } }

        /// <summary>
        /// A plain auto-property with no change notice; the view writes the chosen point name here
        /// for the controller to read.
        /// </summary>
        public string SelectTestPointName { get; set; }

        public List<object> BayList { get { return bayList; } set { bayList = value; OnPropertyChanged("BayList"); } }

        public bool BayEnabled { get { return bayEnabled; } set { bayEnabled = value; OnPropertyChanged("BayEnabled"); } }

        public string Bay { get { return bay; } set { bay = value; OnPropertyChanged("Bay"); } }

        public string EquipmentName { get { return equipmentName; } set { equipmentName = value; OnPropertyChanged("EquipmentName"); } }

        public string EquipmentNo { get { return equipmentNo; } set { equipmentNo = value; OnPropertyChanged("EquipmentNo"); } }

        public List<LedgerVO> PortDtoList
        {
            // Write-only: it replaces the displayed list with just the Name of each LedgerVO, in
            // the same order, and a null list throws.
            set { this.PointNames = value.ConvertAll(a => a.Name); }
        }

        public AddEquipmentVO AddEquipmentVO
        {
            // Each read builds a new VO and turns null fields into "", so the controller never
            // gets null strings from it.
            get { return new AddEquipmentVO() { Bay = this.Bay ?? "", EquipmentName = this.EquipmentName ?? "", EquipmentNo = this.EquipmentNo ?? "" }; }
            set
            {
                // Each assignment goes through the properties, so the view refreshes all three
                // fields; a null value throws.
                this.Bay = value.Bay;
                this.EquipmentName = value.EquipmentName;
                this.EquipmentNo = value.EquipmentNo;
            }
        }

        public ICommand LoadCommand { get { return new DelegateCommand(obj => this.controller.LoadData()); } }

        public ICommand AddCommand { get { return new DelegateCommand(obj => this.controller.Add()); } }

        public ICommand DeleteCommand { get { return new DelegateCommand(obj => this.controller.Delete()); } }

        public ICommand MoveUpCommand { get { return new DelegateCommand(obj => this.controller.MoveRow(MoveType.Up)); } }

        public ICommand MoveDownCommand { get { return new DelegateCommand(obj => this.controller.MoveRow(MoveType.Down)); } }

        public ICommand SaveCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // When Check fails the window stays open and Save is not called.
                    if (!this.controller.Check())
                    {
                        return;
                    }
                    this.controller.Save();
                    // Closing with true is the save path; Form_Closing skips the controller's
                    // cancel check only when the window's DialogResult is true.
                    this.viewNotice.CloseWindow(true);
                });
            }
        }

        public void Form_Closing(object sender, CancelEventArgs e)
        {
            // The sender must be the Window. Any close whose DialogResult is not true, such as the
            // title-bar button, asks CancelClose, and a true result keeps the window open.
            if ((sender as Window).DialogResult != true)
            {
                e.Cancel = this.controller.CancelClose();
            }
        }

        public void ShowMessage(string message)
        {
            this.viewNotice.ShowInformation(message);
        }

        public bool AskYesORNo(string message)
        {
            return this.viewNotice.ShowQuestion(message, MessageBoxButtonType.YesNo) == MessageBoxResult.Yes;
        }

        public EnumAsk AskOKCancel(string message)
        {
            var result = this.viewNotice.ShowQuestion(message, MessageBoxButtonType.YesNoCancel);
            // Yes maps to Yes and No maps to No; any other answer, including Cancel, becomes
            // EnumAsk.Cancel.
            return result == MessageBoxResult.Yes ? EnumAsk.Yes : result == MessageBoxResult.No ? EnumAsk.No : EnumAsk.Cancel;
        }

        public bool ShowAddTestPointForm(TestPointAddController controller)
        {
            // Only a DialogResult of true counts as confirmed, so false and null both return
            // false. If the notice is not a Window, the owner is left null.
            return new AddPointForm(controller) { Owner = this.viewNotice as Window }.ShowDialog() == true;
        }
    }
}
