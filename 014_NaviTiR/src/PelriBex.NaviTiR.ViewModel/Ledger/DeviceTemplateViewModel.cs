/*
 * Drives the window where an inspection point's infrared template is created or viewed. It holds
 * the bindable text, the visibility flags and the target grid for that window. Commands hand user
 * actions to a PointTemplateController. The controller calls back through the public methods here,
 * which pass questions, messages and closing on to the IDeviceTemplateViewModel view. LoadCommand
 * has to run first, because it fills IRModelList, which IRFileMode searches. Setting ReadOnly,
 * IsOpened or IsBatch re-runs UIRefresh, setting TargetList rebuilds TargetDetails, and
 * SelectedPointTarget plus the last mouse position are the state that the marker, paste and edit
 * commands share.
 */
using PelriBex.LanguageUtils;
using PelriBex.Utils.IR;
using Microsoft.Win32;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.IR;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.ViewModel.IR;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller.Ledger;
using NORVAVAN.PdmIR.Application.Localization;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.ViewModel.Ledger.Model;
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MessageBoxResult = PelriBex.NaviTiR.Base.MessageBoxResult;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    /// <summary>
    /// UIRefresh checks at run time whether this instance is a DeviceTemplateBulkViewModel, and
    /// that decides AccurateTemplateVisible in batch mode.
    /// </summary>
    public class DeviceTemplateViewModel : BaseViewModel, IDeviceTemplateLocalViewModel, IPointDetailViewModel
    {
        /// <summary>
        /// Every show and ask method in this class forwards to this view, and so does closing.
        /// </summary>
        private IDeviceTemplateViewModel view;
        /// <summary>
        /// Bound to this instance in the constructor so that it can call back into the methods
        /// below.
        /// </summary>
        private PointTemplateController controller;

        /// <summary>
        /// Both bindings are made before any command can run, since every command ends in a
        /// controller call. The defaults show the device pane, hide the bulk pane and keep the
        /// editing controls hidden or collapsed until UIRefresh runs. ChooseFileVisible and
        /// IsReadOnly keep the enum default, which for Visibility is Visible.
        /// </summary>
        public DeviceTemplateViewModel(IDeviceTemplateViewModel view, PointTemplateController controller, IIRViewControlViewModel iIRView)
        {
            this.view = view;
            this.controller = controller;
            this.controller.BindView(this);
            this.controller.BindIRView(iIRView);

            DeviceVisible = Visibility.Visible;
            BulkVisible = Visibility.Hidden;
            AddTargetVisible = Visibility.Hidden;
            SaveVisible = Visibility.Hidden;
            IRModeVisible = Visibility.Collapsed;
            ChangeThermalVisible = Visibility.Collapsed;
            ExportVisible = Visibility.Collapsed;
            AccurateTemplateVisible = Visibility.Collapsed;

            // Paste stays disabled until HasCopy turns it on.
            IRViewPasteEnable = false;
        }

        #region property

        /// <summary>
        /// A write-only alias for TitleName, which the read-only branch of UIRefresh writes
        /// through.
        /// </summary>
        public string TitleContent
        {
            set
            {
                this.TitleName = value;
            }
        }

        /// <summary>
        /// Set by UIRefresh to ThemeColor29 from Generic.xaml once a template is open, and to
        /// ThemeColor5 otherwise.
        /// </summary>
        private SolidColorBrush templateColor;
        public SolidColorBrush TemplateColor
        {
            get { return templateColor; }
            set
            {
                templateColor = value;
                OnPropertyChanged("TemplateColor");
            }
        }

        /// <summary>
        /// Localized status text that UIRefresh always sets together with TemplateColor.
        /// </summary>
        private string templateContent;
        public string TemplateContent
        {
            get { return templateContent; }
            set
            {
                templateContent = value;
                OnPropertyChanged("TemplateContent");
            }
        }

        private string titleName;
        public string TitleName
        {
            get { return titleName; }
            set
            {
                titleName = value;
                OnPropertyChanged("TitleName");
            }
        }


        /// <summary>
        /// DeviceName, BayName and InspectPointName are copied from TestPoint in its setter; this
        /// class writes them nowhere else.
        /// </summary>
        private string deviceName;
        public string DeviceName
        {
            get { return deviceName; }
            set
            {
                deviceName = value;
                OnPropertyChanged("DeviceName");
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


        private string inspectPointName;
        public string InspectPointName
        {
            get { return inspectPointName; }
            set
            {
                inspectPointName = value;
                OnPropertyChanged("InspectPointName");
            }
        }

        /// <summary>
        /// IRModeSelectionChangedCommand reads Mode from this, so it must be non-null when that
        /// command fires.
        /// </summary>
        private IRViewModeItemVO selectIRMode;
        public IRViewModeItemVO SelectIRMode
        {
            get { return selectIRMode; }
            set
            {
                selectIRMode = value;
                OnPropertyChanged("SelectIRMode");
            }
        }

        /// <summary>
        /// LoadCommand builds this with three entries: IR, Mix and DC.
        /// </summary>
        private List<IRViewModeItemVO> irModelList;
        public List<IRViewModeItemVO> IRModelList
        {
            get { return irModelList; }
            set
            {
                irModelList = value;
                OnPropertyChanged("IRModelList");
            }
        }

        /// <summary>
        /// UIRefresh writes this flag and the ones below from readOnly, isOpened and isBatch. The
        /// exceptions are DeviceVisible, BulkVisible and the two right-click flags.
        /// </summary>
        private Visibility chooseFileVisible;
        public Visibility ChooseFileVisible
        {
            get { return chooseFileVisible; }
            set
            {
                chooseFileVisible = value;
                OnPropertyChanged("ChooseFileVisible");
            }
        }

        private Visibility addTargetVisible;
        public Visibility AddTargetVisible
        {
            get { return addTargetVisible; }
            set
            {
                addTargetVisible = value;
                OnPropertyChanged("AddTargetVisible");
            }
        }

        private Visibility saveVisible;
        public Visibility SaveVisible
        {
            get { return saveVisible; }
            set
            {
                saveVisible = value;
                OnPropertyChanged("SaveVisible");
            }
        }

        private Visibility irModeVisible;
        public Visibility IRModeVisible
        {
            get { return irModeVisible; }
            set
            {
                irModeVisible = value;
                OnPropertyChanged("IRModeVisible");
            }
        }

        private Visibility deviceVisible;
        public Visibility DeviceVisible
        {
            get { return deviceVisible; }
            set
            {
                deviceVisible = value;
                OnPropertyChanged("DeviceVisible");
            }
        }

        private Visibility bulkVisible;
        public Visibility BulkVisible
        {
            get { return bulkVisible; }
            set
            {
                bulkVisible = value;
                OnPropertyChanged("BulkVisible");
            }
        }

        private Visibility exportVisible;
        public Visibility ExportVisible
        {
            get { return exportVisible; }
            set
            {
                exportVisible = value;
                OnPropertyChanged("ExportVisible");
            }
        }

        private Visibility changeThermalVisible;
        public Visibility ChangeThermalVisible
        {
            get { return changeThermalVisible; }
            set
            {
                changeThermalVisible = value;
                OnPropertyChanged("ChangeThermalVisible");
            }
        }

        /// <summary>
        /// Holds a Visibility, not a bool. UIRefresh sets it to Hidden in read-only mode and to
        /// Visible otherwise.
        /// </summary>
        private Visibility isReadOnly;
        public Visibility IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                isReadOnly = value;
                OnPropertyChanged("IsReadOnly");
            }
        }

        //红外图右键显示谁的标志
        private Visibility irViewSelectVisibility;
        /// <summary>
        /// RightMouseClickCommand sets this flag and IRViewUnSelectVisibility as a pair, so after
        /// each right-click exactly one of them is Visible.
        /// </summary>
        public Visibility IRViewSelectVisibility
        {
            get { return irViewSelectVisibility; }
            set
            {
                irViewSelectVisibility = value;
                OnPropertyChanged("IRViewSelectVisibility");
            }
        }

        private Visibility irViewUnSelectVisibility;
        public Visibility IRViewUnSelectVisibility
        {
            get { return irViewUnSelectVisibility; }
            set
            {
                irViewUnSelectVisibility = value;
                OnPropertyChanged("IRViewUnSelectVisibility");
            }
        }

        private Visibility accurateTemplateVisible;
        public Visibility AccurateTemplateVisible
        {
            get { return accurateTemplateVisible; }
            set
            {
                accurateTemplateVisible = value;
                OnPropertyChanged("AccurateTemplateVisible");
            }
        }

        private bool irViewPasteEnable;
        public bool IRViewPasteEnable
        {
            get { return irViewPasteEnable; }
            set
            {
                irViewPasteEnable = value;
                OnPropertyChanged("IRViewPasteEnable");
            }
        }

        /// <summary>
        /// LoadTarget replaces this with a new collection each time, so bindings get a property
        /// change rather than item-level changes.
        /// </summary>
        private ObservableCollection<DeviceTargetVO> targetDetails;
        public ObservableCollection<DeviceTargetVO> TargetDetails
        {
            get { return targetDetails; }
            set
            {
                targetDetails = value;
                OnPropertyChanged("TargetDetails");
            }
        }

        /// <summary>
        /// Write-only, and each set re-runs UIRefresh. ClosingCommand also reads the field to
        /// decide whether the controller may block closing.
        /// </summary>
        private bool readOnly;
        public bool ReadOnly
        {
            set
            {
                this.readOnly = value;
                UIRefresh();
            }
        }


        /// <summary>
        /// Each set re-runs UIRefresh. Setting several flags in a row refreshes once per set, and
        /// any flag that a UIRefresh path leaves unassigned keeps the value from the earlier run.
        /// </summary>
        private bool isOpened;
        public bool IsOpened
        {
            get { return isOpened; }
            set
            {
                isOpened = value;
                UIRefresh();
            }
        }

        private bool isBatch;
        public bool IsBatch
        {
            get { return isBatch; }
            set
            {
                isBatch = value;
                UIRefresh();
            }
        }


        /// <summary>
        /// A null value is ignored, so the previous point and its copied names stay in place.
        /// </summary>
        private LedgerTestPointVO testPoint;
        public LedgerTestPointVO TestPoint
        {
            get { return testPoint; }
            set
            {
                if (value != null)
                {
                    testPoint = value;
                    this.BayName = testPoint.BayName;
                    this.DeviceName = testPoint.DeviceName;
                    this.InspectPointName = testPoint.GetPointName();
                }
            }
        }

        /// <summary>
        /// Holds all targets, deleted ones included; TargetDetails shows only the non-deleted ones.
        /// Any non-null list, even an empty one, rebuilds the grid. Null is stored but leaves the
        /// old rows in place.
        /// </summary>
        private List<PointTargetVO> cbTargetItems;
        public List<PointTargetVO> TargetList
        {
            get { return cbTargetItems; }
            set
            {
                cbTargetItems = value;
                if (value != null && value.Count >= 0)
                {
                    LoadTarget(value);
                }
            }
        }

        /// <summary>
        /// The shared selection, which the marker, right-click and grid commands write before they
        /// call the controller.
        /// </summary>
        private PointTargetVO selectedPointTarget;
        public PointTargetVO SelectedPointTarget
        {
            get { return selectedPointTarget; }
            set { selectedPointTarget = value; }
        }

        /// <summary>
        /// Write-only. It searches IRModelList, so LoadCommand must have run. If no entry matches,
        /// SelectIRMode gets whatever List.Find returns when nothing matches.
        /// </summary>
        public IRMode IRFileMode
        {
            set { this.SelectIRMode = IRModelList.Find(p => p.Mode == value); }
        }

        public bool HasCopy
        {
            set
            {
                this.IRViewPasteEnable = value;
            }
        }

        /// <summary>
        /// The last pointer position over the IR image, recorded by MouseMovedCommand and used by
        /// PasteTargetCommand.
        /// </summary>
        private Point selectIRPosition;
        public Point SelectIRPosition
        {
            get { return selectIRPosition; }
            set { selectIRPosition = value; }
        }


        #endregion

        #region command

        /// <summary>
        /// Each getter here and below returns a new DelegateCommand. The mode list is built before
        /// controller.LoadData, so IRFileMode can find its entry if it is set during loading.
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    IRModelList = new List<IRViewModeItemVO>();
                    IRModelList.Add(new IRViewModeItemVO() { Name = LanguageUtil.GetLanguageStr("ResIR"), Mode = IRMode.IR });
                    IRModelList.Add(new IRViewModeItemVO() { Name = LanguageUtil.GetLanguageStr("ResMIX"), Mode = IRMode.Mix });
                    IRModelList.Add(new IRViewModeItemVO() { Name = LanguageUtil.GetLanguageStr("ResDC"), Mode = IRMode.DC });

                    this.controller.LoadData();
                });
            }
        }

        public ICommand EditDeviceCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    this.controller.ShowEditDeviceForm();
                });
            }
        }

        public ICommand IRViewEditTargetCommand
        {
            get
            {
                // The parameter is unused and the controller gets no arguments. The only selection
                // this class keeps is SelectedPointTarget, which MarkerSelectedCommand or
                // RightMouseClickCommand set earlier.
                return new DelegateCommand(selectMarker =>
                {
                    this.controller.EditTarget();
                });
            }
        }

        public ICommand IRViewDeleteTargetCommand
        {
            get
            {
                return new DelegateCommand(selectMarker =>
                {
                    this.controller.DeleteTarget();
                });
            }
        }

        public ICommand ClearTargetCommand
        {
            get
            {
                // Clears every target through the controller and needs no selection.
                return new DelegateCommand(selectMarker =>
                {
                    this.controller.DeleteAllTarget();
                });
            }
        }

        public ICommand CopyTargetCommand
        {
            get
            {
                return new DelegateCommand(selectMarker =>
                {
                    this.controller.CopyTarget();
                });
            }
        }

        public ICommand PasteTargetCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // The casts truncate the stored double position. For example, a pointer at
                    // (120.7, 45.2) pastes at (120, 45).
                    this.controller.PasteTarget((int)selectIRPosition.X, (int)selectIRPosition.Y);
                });
            }
        }

        public ICommand EditTargetCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // The row name arrives as the parameter, and the first TargetList entry with
                    // that name is selected, deleted entries included, unlike the marker commands.
                    // First throws if no name matches.
                    this.SelectedPointTarget = this.TargetList.First(p => p.Name == obj.ToString());
                    this.controller.EditTarget();
                });
            }
        }

        public ICommand DeleteTargetCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    this.SelectedPointTarget = this.TargetList.First(p => p.Name == obj.ToString());
                    this.controller.DeleteTarget();
                });
            }
        }

        public ICommand OpenCommand
        {
            get
            {
                // Shows a single-file picker limited to .jpg and passes the chosen path to the
                // controller. Cancelling the dialog does nothing.
                return new DelegateCommand((obj) =>
                {
                    var dialog = new OpenFileDialog();
                    dialog.Multiselect = false;
                    dialog.Title = LanguageUtil.GetLanguageStr("ResSelectIRFile");
                    dialog.Filter = LanguageUtil.GetLanguageStr("ResAllFile") + @"(*.jpg)|*.jpg";
                    if (dialog.ShowDialog() == true)
                    {
                        this.controller.SetFile(dialog.FileName);
                    }
                });
            }
        }

        public ICommand ChangeCommand
        {
            get
            {
                // Runs the same picker and the same SetFile call as OpenCommand.
                return new DelegateCommand((obj) =>
                {
                    var dialog = new OpenFileDialog();
                    dialog.Multiselect = false;
                    dialog.Title = LanguageUtil.GetLanguageStr("ResSelectIRFile");
                    dialog.Filter = LanguageUtil.GetLanguageStr("ResAllFile") + @"(*.jpg)|*.jpg";
                    if (dialog.ShowDialog() == true)
                    {
                        this.controller.SetFile(dialog.FileName);
                    }
                });
            }
        }

        public ICommand AddTargetCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    this.controller.AddTarget();
                });
            }
        }

        public ICommand IRModeSelectionChangedCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    this.controller.SetViewModel(selectIRMode.Mode);
                });
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    this.controller.Save();
                });
            }
        }


        public ICommand ExportCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    this.controller.Export();
                });
            }
        }

        public ICommand MarkerMovedCommand
        {
            get
            {
                // Writes the dragged rectangle back into the matching non-deleted target. First
                // returns the list's own object, so the change lands in TargetList itself.
                // Non-rectangle markers are ignored.
                return new DelegateCommand(selectMarker =>
                {
                    if (selectMarker != null)
                    {
                        var rectMarker = selectMarker as MarkerRectangle;
                        if (rectMarker != null)
                        {
                            this.SelectedPointTarget = this.TargetList.First(p => p.Name == rectMarker.Name && p.IsDeleted == false);
                            this.SelectedPointTarget.AreaSize = rectMarker.Rectangle;
                        }
                    }
                });
            }
        }

        public ICommand MouseMovedCommand
        {
            get
            {
                // A parameter that is not a Point is ignored, and the last position is kept.
                return new DelegateCommand(param =>
                {
                    if (param is Point)
                    {
                        Point pos = (Point)param;
                        this.SelectIRPosition = pos;
                    }
                });
            }
        }

        public ICommand RightMouseClickCommand
        {
            get
            {
                // If a rectangle marker was clicked, its target is selected and the
                // selected-marker menu is shown. Any other parameter, null included, shows the
                // empty-area menu and leaves SelectedPointTarget unchanged.
                return new DelegateCommand(selectMarker =>
                {
                    if (selectMarker != null)
                    {
                        var rectMarker = selectMarker as MarkerRectangle;
                        if (rectMarker != null)
                        {
                            this.IRViewSelectVisibility = Visibility.Visible;
                            this.IRViewUnSelectVisibility = Visibility.Collapsed;

                            this.SelectedPointTarget = this.TargetList.First(p => p.Name == rectMarker.Name && p.IsDeleted == false);
                            return;
                        }
                    }

                    this.IRViewSelectVisibility = Visibility.Collapsed;
                    this.IRViewUnSelectVisibility = Visibility.Visible;
                });
            }
        }

        public ICommand MarkerSelectedCommand
        {
            get
            {
                // Only updates the selection; it does not call the controller.
                return new DelegateCommand(selectMarker =>
                {
                    if (selectMarker != null)
                    {
                        var rectMarker = selectMarker as MarkerRectangle;
                        if (rectMarker != null)
                        {
                            this.SelectedPointTarget = this.TargetList.First(p => p.Name == rectMarker.Name && p.IsDeleted == false);
                        }
                    }
                });
            }
        }

        public ICommand AccurateTemplateCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    this.controller.AccurateTemplate();
                });
            }
        }

        #endregion

        #region event

        /// <summary>
        /// A read-only window always closes. Otherwise the controller's CancelClose result decides,
        /// and true keeps the window open.
        /// </summary>
        public void ClosingCommand(object sender, CancelEventArgs e)
        {
            if (!this.readOnly)
            {
                e.Cancel = this.controller.CancelClose();
            }
        }

        /// <summary>
        /// Runs after the window has closed, whatever the mode.
        /// </summary>
        public void ClosedCommand(object sender, EventArgs e)
        {
            this.controller.Close();
        }

        #endregion

        #region function

        /// <summary>
        /// Builds a new TargetDetails with one row per non-deleted target. Thresholds are stored in
        /// Kelvin and shown in the current local unit with one decimal and the unit string. For
        /// example, with a Celsius converter 353.15 becomes 80.0 plus the unit. A disabled
        /// threshold shows the localized not-activated text.
        /// </summary>
        private void LoadTarget(List<PointTargetVO> pointTargets)
        {
            TargetDetails = new ObservableCollection<DeviceTargetVO>();
            foreach (var pt in pointTargets)
            {
                if (!pt.IsDeleted)
                {
                    var dv = new DeviceTargetVO();
                    dv.Name = pt.Name;
                    // Fetched for each row, so every rebuild uses whatever converter is current.
                    var tempConvert = LocalizationManager.GetInstance().CurrentTemperatureConverter;
                    var unit = tempConvert.GetTemperatureUnit();
                    dv.AttentionValue = pt.TargetRule.AttentionEnable ? tempConvert.KelvinToLocal(pt.TargetRule.AttentionValue).ToString("F1") + " " + unit : LanguageUtil.GetLanguageStr("ResNotActivated");
                    dv.GeneralValue = pt.TargetRule.GeneralEnable ? tempConvert.KelvinToLocal(pt.TargetRule.GeneralValue).ToString("F1") + " " + unit : LanguageUtil.GetLanguageStr("ResNotActivated");
                    dv.EmergencyValue = pt.TargetRule.EmergencyEnable ? tempConvert.KelvinToLocal(pt.TargetRule.EmergencyValue).ToString("F1") + " " + unit : LanguageUtil.GetLanguageStr("ResNotActivated");
                    dv.CriticalValue = pt.TargetRule.CriticalEnable ? tempConvert.KelvinToLocal(pt.TargetRule.CriticalValue).ToString("F1") + " " + unit : LanguageUtil.GetLanguageStr("ResNotActivated");
                    // Emissivity uses the default ToString, not the one-decimal format used for
                    // temperatures.
                    dv.EmiValue = pt.EmissivityEnable ? pt.EmissivityValue.ToString() : LanguageUtil.GetLanguageStr("ResNotActivated");
                    TargetDetails.Add(dv);
                }
            }
        }

        public void ShowMessage(string message)
        {
            this.view.ShowInformation(message);
        }

        public bool ShowPointTargetForm(TestPointTemplateTargetBaseController testPointTemplateTargetController)
        {
            return this.view.ShowPointTargetForm(testPointTemplateTargetController);
        }

        /// <summary>
        /// Rebuilds the rows from the stored list, so TargetList must be non-null.
        /// </summary>
        public void RefreshTargetGridSelect()
        {
            LoadTarget(TargetList);
        }

        /// <summary>
        /// Passes true to CloseWindow, whereas CloseForm calls it with no argument.
        /// </summary>
        public void SaveSuccessed()
        {
            this.view.CloseWindow(true);
        }

        /// <summary>
        /// Maps the view's Yes, No and Cancel to EnumAsk; any other result counts as Yes.
        /// </summary>
        public EnumAsk AskYesNoCancel(string message)
        {
            var ret = view.ShowQuestion(message, MessageBoxButtonType.YesNoCancel);

            switch (ret)
            {
                case MessageBoxResult.Yes: return EnumAsk.Yes;
                case MessageBoxResult.No: return EnumAsk.No;
                case MessageBoxResult.Cancel: return EnumAsk.Cancel;
                default: return EnumAsk.Yes;
            }
        }

        /// <summary>
        /// Shows Yes/No buttons and returns true only for Yes.
        /// </summary>
        public bool AskOKORCancel(string message)
        {
            var ret = view.ShowQuestion(message, MessageBoxButtonType.YesNo);
            return (ret == MessageBoxResult.Yes);
        }

        public void CloseForm()
        {
            this.view.CloseWindow();
        }

        public bool ShowAddDeviceForm(DeviceBaseController controller)
        {
            return this.view.ShowAddDeviceForm(controller);
        }
        public void SetDialogResult(bool success)
        {
            this.view.SetDialogResult(success);
        }

        public void ShowInfoMessage(string message)
        {
            this.view.ShowInformation(message);
        }
        #endregion

        #region Interface
        /// <summary>
        /// Recomputes the mode-dependent flags plus the status colour and text. Read-only mode sets
        /// the title, hides IsReadOnly, collapses the editing controls and shows IR mode and
        /// export. Otherwise the result depends on isOpened and isBatch.
        /// </summary>
        public void UIRefresh()
        {
            if (this.readOnly)
            {
                this.TitleContent = LanguageUtil.GetLanguageStr("ResCheckModule");
                IsReadOnly = Visibility.Hidden;
                AddTargetVisible = Visibility.Collapsed;
                SaveVisible = Visibility.Collapsed;
                ChangeThermalVisible = Visibility.Collapsed;
                ChooseFileVisible = Visibility.Collapsed;
                IRModeVisible = Visibility.Visible;
                ExportVisible = Visibility.Visible;

                AccurateTemplateVisible = Visibility.Collapsed;
            }
            else
            {
                IsReadOnly = Visibility.Visible;

                // An open template shows the editing and export controls and hides the file
                // chooser.
                if (isOpened)
                {
                    IRModeVisible = Visibility.Visible;
                    ChangeThermalVisible = Visibility.Visible;
                    AddTargetVisible = Visibility.Visible;
                    ExportVisible = Visibility.Visible;
                    SaveVisible = Visibility.Visible;
                    ChooseFileVisible = Visibility.Collapsed;
                }
                else
                {
                    // Not opened: only the file chooser is offered. IR mode, thermal change and
                    // export keep their earlier values unless the batch branch collapses them.
                    AddTargetVisible = Visibility.Collapsed;
                    SaveVisible = Visibility.Collapsed;
                    ChooseFileVisible = Visibility.Visible;
                }

                // Batch mode collapses thermal change, export and IR mode even after the opened
                // branch showed them. Example: on this class with isOpened and isBatch both true,
                // AddTarget and Save end up Visible, those three end up Collapsed, and
                // AccurateTemplate ends up Visible.
                if (isBatch)
                {
                    ChangeThermalVisible = Visibility.Collapsed;
                    ExportVisible = Visibility.Collapsed;
                    IRModeVisible = Visibility.Collapsed;

                    if (this is DeviceTemplateBulkViewModel)
                    {
                        AccurateTemplateVisible = Visibility.Collapsed;
                    }
                    else
                    {
                        AccurateTemplateVisible = Visibility.Visible; ;
                    }
                }
                else
                {
                    AccurateTemplateVisible = Visibility.Collapsed;
                }
            }

            // Runs in every mode, read-only included. An open template gets ThemeColor29 with the
            // batch or accurate text; otherwise it gets ThemeColor5 with the not-created text.
            if (this.isOpened)
            {
                if (this.isBatch)
                {
                    TemplateColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor29");
                    TemplateContent = LanguageUtil.GetLanguageStr("ResBatchCreateMoodules");
                }
                else
                {
                    TemplateColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor29");
                    TemplateContent = LanguageUtil.GetLanguageStr("ResAccurateModule");
                }
            }
            else
            {
                TemplateColor = ResourceUtil.GetResource<SolidColorBrush>("Generic.xaml", "ThemeColor5");
                TemplateContent = LanguageUtil.GetLanguageStr("ResModuleNotCreated");
            }
        }
        #endregion
    }
}
