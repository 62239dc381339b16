/*
 * View model behind a WPF window for adding a device ledger entry: it holds the device name,
 * location, inspection point list and button states the window binds to. Commands from the window
 * are passed to a DeviceBaseController, which is bound back to this object in the constructor. The
 * controller calls back through the interface methods for messages, questions and dialogs, and
 * sends refreshed point data through the write-only PortDtoList. Move-up and move-down
 * availability is recalculated on load and on each row selection. Moves are handed to the
 * controller, and the moved point is then selected again by name.
 */
namespace PelriBex.NaviTiR.ViewModel.Ledger {
    using System.Runtime.CompilerServices;
    using System;
    using System.Collections.Generic;
    using Controller.Ledger;
    using Navitir.Controller.Ledger;
    using Model;
    using System.Linq;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using Base;
    using Navitir.Controller.VO.Ledger;
    using Navitir.Controller.Types;
    /// <summary>
    /// 新增设备台账VM
    /// </summary>
    public class AddDeviceViewModel : BaseViewModel, Navitir.Controller.ViewModel.Ledger.IAddDeviceViewModel
    {
        private Notice.IAddDeviceNotice view;
        private DeviceBaseController controller;
        private string titleName;
        private string deviceName;
        private string locationName;
        private List<string> locationList;
        private bool locationEnabled;
        private List<InspectPointVO> inspectPointModels;
        private InspectPointVO inspectPointModel;
        private Visibility iconEmptyVisibility = System.Windows.Visibility.Collapsed;
        private bool btnDeleteEnable = true;
        private bool btnMoveUpEnable = true;
        private bool btnMoveDownEnable = true;

        public AddDeviceViewModel(Notice.IAddDeviceNotice view, DeviceBaseController controller)
        {
            this.view = view;
            this.controller = controller;
            // Binding must come after both fields are set, because the controller's callbacks into
            // this object use the view.
            this.controller.BindView(this);
        }

        #region 属性

        /// <summary>
        /// 标题名
        /// </summary>
        public string TitleName
        {
            get { return titleName; }
            set { titleName = value; this.OnPropertyChanged("TitleName"); }
        }

        /// <summary>
        /// 设备名
        /// </summary>
        public string DeviceName
        {
            // Trimming happens on read only, so the stored field keeps any whitespace the user
            // typed, and a null name stays null.
            get { return deviceName?.Trim(); }
            set { deviceName = value; this.OnPropertyChanged("DeviceName"); }
        }

        /// <summary>
        /// 位置名
        /// </summary>
        public string LocationName
        {
            // Like DeviceName, whitespace is trimmed only when the value is read.
            get { return locationName?.Trim(); }
            set { locationName = value; OnPropertyChanged("LocationName"); }
        }
       
        /// <summary>
        /// 位置名列表
        /// </summary>
        public List<string> LocationList
        {
            get { return locationList; }
            set { locationList = value; OnPropertyChanged("LocationList"); }
        }
        /// <summary>
        /// 位置选中框可用性
        /// </summary>
        public bool LocationEnabled
        {
            get { return locationEnabled; }
            set { locationEnabled = value; OnPropertyChanged("LocationEnabled"); }
        }

        /// <summary>
        /// 检查点列表
        /// </summary>
        public List<InspectPointVO> InspectPointModels
        {
            get { return inspectPointModels; }
            set { inspectPointModels = value; OnPropertyChanged("InspectPointModels"); }
        }

        /// <summary>
        /// 检查点
        /// </summary>
        public InspectPointVO InspectPointModel
        {
            get { return inspectPointModel; }
            set { inspectPointModel = value; OnPropertyChanged("InspectPointModel"); }
        }

        /// <summary>
        /// 添加图标
        /// </summary>
        public Visibility IconEmptyVisibility
        {
            get { return iconEmptyVisibility; }
            set { iconEmptyVisibility = value; OnPropertyChanged("IconEmptyVisibility"); }
        }

        /// <summary>
        /// 删除按钮可用性
        /// </summary>
        public bool BtnDeleteEnable
        {
            get { return btnDeleteEnable; }
            set { btnDeleteEnable = value; OnPropertyChanged("BtnDeleteEnable"); }
        }

        /// <summary>
        /// 上移按钮可用性
        /// </summary>
        public bool BtnMoveUpEnable
        {
            get { return btnMoveUpEnable; }
            set { btnMoveUpEnable = value; OnPropertyChanged("BtnMoveUpEnable"); }
        }
        
        /// <summary>
        /// 下移按钮可用性
        /// </summary>
        public bool BtnMoveDownEnable
        {
            get { return btnMoveDownEnable; }
            set { btnMoveDownEnable = value;  OnPropertyChanged("BtnMoveDownEnable"); }
        }

        /// <summary>
        /// 选中行的检查点名称
        /// </summary>
        public string SelectTestPointName
        {
            // Reads the name straight from the selected row, so a row must be selected when this
            // is read.
            get { return inspectPointModel.Name; }
        }

        //刷新点表数据
        public List<LedgerVO> PortDtoList
        {
            // The controller pushes point data here. Each push builds a fresh list, so the binding
            // sees a new reference instead of a changed one.
            set
            {
                // The field is filled directly, and the property is set only at the end. That way
                // a single change notification is raised for the finished list.
                inspectPointModels=new List<InspectPointVO>();
                value.ForEach(a =>
                {
                    InspectPointVO iv = new InspectPointVO() { ID=a.ID, Name = a.Name, TemplateVisible =a.IsTemplateValid?Visibility.Visible:Visibility.Collapsed };
                    if (a.State.HasValue)
                    {
                        // The state number is cast straight to TemplateStatus, so both sides must
                        // use the same numeric values.
                        iv.TemplateStatus = (Navitir.Controller.VO.Main.TemplateStatus)a.State.Value;
                    }
                    inspectPointModels.Add(iv);
                });
                this.InspectPointModels = inspectPointModels;
                // An empty list shows the empty icon and disables delete. For example, 0 items
                // gives Visible and false, and 3 items gives Collapsed and true.
                this.IconEmptyVisibility = inspectPointModels.Count > 0 ? Visibility.Collapsed : Visibility.Visible;
                this.BtnDeleteEnable = inspectPointModels.Count > 0;
                // Row 0 is selected after every refresh, including when the list is empty.
                view.SelectGrid(0);
            }
        }
        #endregion 属性

        #region 事件
        //加载事件
        public ICommand LoadCommand
        {
            get
            {
                // Each read of a command property builds a new DelegateCommand. These commands
                // hold no state, so this has no side effects.
                return new DelegateCommand(obj =>
                {
                    controller.LoadData();
                    // Move buttons are recalculated after loading, because the list and the
                    // selection may have changed.
                    SetMoveBtn();
                });
            }
        }
        //行选中事件
        public ICommand SelectionCommand
        {
            get { return new DelegateCommand(obj => SetMoveBtn()); }
        }

        //测试点新增事件
        public ICommand AddCommand
        {
            get
            {
                return new DelegateCommand(obj => {
                    controller.AddPoint();
                });
            }
        }

        //测试点删除事件
        public ICommand DeleteCommand
        {
            get
            {
                return new DelegateCommand(obj => {
                    controller.DeletePoint();
                });
            }
        }

        //测试点编辑事件
        public ICommand EditCommand
        {
            get
            {
                return new DelegateCommand(obj => {
                    controller.EditPoint();
                });
            }
        }
        //上移按钮
        public ICommand MoveUpCommand
        {
            get
            {
                return new DelegateCommand(obj=> {
                    MoveRow(MoveType.Up);
                });
            }
        }

        //下移按钮
        public ICommand MoveDownCommand
        {
            get
            {
                return new DelegateCommand(obj=> {
                    MoveRow(MoveType.Down);
                });
            }
        }

        //保存按钮
        public ICommand SaveCommand
        {
            get
            {
                return new DelegateCommand(obj => {
                    // Save runs only when Check returns true.
                    if (controller.Check())
                    {
                        controller.Save();
                    }
                });
            }
        }
        //Grid编辑事件
        public ICommand GridItemEditCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The command parameter is the row's point ID, compared as a string. First
                    // throws InvalidOperationException if no point has that ID.
                    InspectPointVO portDto = this.InspectPointModels.First(p => p.ID == obj.ToString());
                    controller.EditTemplate(portDto);
                });
            }
        }
        //取消按钮
        public ICommand CancleCommand
        {
            get
            {
                // Closing with false tells the view that nothing was saved, unlike Success, which
                // passes true.
                return new DelegateCommand(obj => view.CloseWindow(false));
            }
        }
        #endregion 事件

        #region 实现接口
        //弹出提示
        public void ShowMessage(string message)
        {
            this.view.ShowInformation(message);
        }
        //弹出交互询问框(是/否)
        public bool AskYesORNo(string message)
        {
            // Only Yes gives true; any other result, such as No, gives false.
            return view.ShowQuestion(message, MessageBoxButtonType.YesNo) == Base.MessageBoxResult.Yes;
        }
        //关闭窗口
        public void Success()
        {
            view.CloseWindow(true);
        }

        /// <summary>
        /// Closes without passing a result, unlike Success and the cancel command.
        /// </summary>
        public void Close()
        {
            view.CloseWindow();
        }

        //弹出检查点新增窗口
        public bool ShowAddTestPointForm(TestPointAddBaseController controller)
        {
            return view.ShowAddTestPointForm(controller);
        }

        //控制台账新增窗口关闭
        public void AddDeviceForm_Closing(object sender, CancelEventArgs e)
        {
            // The controller decides whether closing is stopped. A true return keeps the window
            // open.
            e.Cancel = controller.CancelClose();
        }

        //弹出检查点编辑窗口
        public bool ShowEditTestPointForm(PointEditController controller)
        {
            return view.ShowEditTestPointForm(controller);
        }

        //弹出模板编辑窗口
        public bool ShowEditTemplateForm(PointTemplateLocalController controller)
        {
            return view.ShowEditTemplateForm(controller);
        }
        public EnumAsk AskOKCancel(string message)
        {
            // Yes and No map directly, and every other result becomes Cancel.
            var DialogResult = view.ShowQuestion(message, MessageBoxButtonType.YesNoCancel);
            if (DialogResult == Base.MessageBoxResult.Yes)
            {
                return EnumAsk.Yes;
            }
            if (DialogResult == Base.MessageBoxResult.No)
            {
                return EnumAsk.No;
            }
            return EnumAsk.Cancel;
        }

        #endregion

        #region 私有方法

        //根据列表展示设置按钮的访问性
        private void SetMoveBtn()
        {
            // Both buttons start enabled, and each case below turns off only what it must. A
            // middle row reaches the final return with both still enabled.
            this.BtnMoveUpEnable = true;
            this.BtnMoveDownEnable = true;
            //如果只有一个检查点将不显示
            if (inspectPointModels != null && inspectPointModels.Count <= 1)
            {
                this.BtnMoveUpEnable = false;
                this.BtnMoveDownEnable = false;
                return;
            }
            //如果选中行不存在
            if (inspectPointModel == null)
            {
                this.BtnMoveUpEnable = false;
                this.BtnMoveDownEnable = false;
                return;
            }
            // Rows are found by name, so points with duplicate names resolve to the first match.
            // For example, with three rows, index 0 gives up off and down on, and index 2 gives up
            // on and down off. An index of -1, meaning the name was not found, leaves both
            // enabled.
            string testPoint = inspectPointModel.Name;
            int index = this.GetRowIndex(testPoint);
            //选中为第一行时，不可上移
            if (index == 0)
            {
                this.BtnMoveUpEnable = false;
                this.BtnMoveDownEnable = true;
                return;
            }
            //选中为最后一行时，不可下移
            if (index == inspectPointModels.Count - 1)
            {
                this.BtnMoveUpEnable = true;
                this.BtnMoveDownEnable = false;
                return;
            }
            return;
        }
        //行移动逻辑处理
        private void MoveRow(MoveType moveType)
        {
            // Moving does nothing without a selected row, even though the buttons may be enabled.
            if (inspectPointModel == null)
            {
                return;
            }
            string testPoint = inspectPointModel.Name;
            // These guards repeat the button rules, so a move that reaches here with a stale
            // enabled state still does nothing at either end.
            int rowIndex = this.GetRowIndex(testPoint);
            //选中第一行且点击上移
            if (moveType == MoveType.Up && rowIndex == 0)
            {
                return;
            }
            //选中最后一行且点击下移
            if (moveType == MoveType.Down && rowIndex == inspectPointModels.Count - 1)
            {
                return;
            }
            // The controller performs the reorder itself. Only the name is kept here, so the same
            // point can be found after the list changes.
            this.controller.MoveRow(moveType);
            // The moved point is selected again by name at its new position, because its index has
            // changed. For example, moving up from index 2 selects index 1.
            this.SelectRowByTestName(testPoint);
        }


        //通过检查点获取列表索引
        private int GetRowIndex(string testPoint)
        {
            // Linear search by name that returns the first matching index, or -1 when no row has
            // that name.
            for (int i = 0; i < inspectPointModels.Count; i++)
            {
                if (inspectPointModels[i].Name == testPoint)
                {
                    return i;
                }
            }
            return -1;

        }
        //依据检查点选中表格行
        private void SelectRowByTestName(string testPoint)
        {
            // An unknown name leaves the grid selection as it is.
            int index = this.GetRowIndex(testPoint);
            if (index < 0)
            {
                return;
            }
            view.SelectGrid(index);
        }
        #endregion 私有方法

    }
}
