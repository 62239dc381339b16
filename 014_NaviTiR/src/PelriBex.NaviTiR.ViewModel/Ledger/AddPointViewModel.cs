/*
 * Backs a WPF dialog for adding a test point, where the user picks a phase from a localized list,
 * types a part and toggles one of five point-template layouts. The constructor binds this instance
 * to the controller, and the Save command leaves the saving to that controller. Each read of
 * AddTestPoint builds a new value object from Part, Phase and the currently chosen template type.
 * The five toggle commands share one pattern: they clear the other four highlights and flags, flip
 * their own flag, set or reset the template type, and show the DefineVisibility area only while no
 * layout is selected. PhaseList stays null until LoadCommand runs, and IBaseNotice is used to set
 * the dialog result, close the window and show messages.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.NaviTiR.Base;
using PelriBex.LanguageUtils;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    public class AddPointViewModel : BaseViewModel, IAddTestPointViewModel
    {
        #region 参照

        /// <summary>
        /// Assigned once in the constructor; SaveCommand calls its Save method.
        /// </summary>
        private TestPointAddBaseController controller;

        #endregion

        #region 变量

        /// <summary>
        /// The chosen layout, or the enum's zero value when none is selected; only the five toggle
        /// commands write it, and the AddTestPoint setter leaves it unchanged.
        /// </summary>
        private EnumPortTemplateType pointTemplateType;
        private IBaseNotice viewNotice;

        /// <summary>
        /// At most one of these flags is true at a time, because each toggle command sets the other
        /// four to false before flipping its own.
        /// </summary>
        private bool upDownSelected;
        private bool leftRightSelected;
        private bool fourSelected;
        private bool hSixSelected;
        private bool vSixSelected;

        List<string> phaseList;
        /// <summary>
        /// A selected layout button gets a gray brush (107, 107, 107); the others get Transparent.
        /// </summary>
        private SolidColorBrush upDownColor;
        private SolidColorBrush leftRightColor;
        private SolidColorBrush fourColor;
        private SolidColorBrush vSixColor;
        private SolidColorBrush hSixColor;
        /// <summary>
        /// Visibility.Visible is the enum's zero value, so the define area starts out visible until
        /// a layout is selected.
        /// </summary>
        private Visibility defineVisibility;

        #endregion

        #region 对外属性

        public AddTestPointVO AddTestPoint
        {
            // Returns a new object on every read, so edits to the returned object do not flow back
            // into this view model.
            get
            {
                AddTestPointVO addTestPoint = new AddTestPointVO();
                addTestPoint.Part = this.Part;
                addTestPoint.Phase = this.Phase;
                addTestPoint.PointTemplateType = this.pointTemplateType;
                return addTestPoint;

            }
            // Copies only Phase and Part; the incoming PointTemplateType is ignored, so layout
            // selection and brushes stay as they are, and a null value throws.
            set
            {
                this.Phase = value.Phase;
                this.Part = value.Part;
            }
        }
        /// <summary>
        /// Starts as string.Empty, so reading Part before any input gives an empty string rather
        /// than null.
        /// </summary>
        private string part = string.Empty;
        public string Part
        {
            get { return part; }
            set
            {
                part = value;
                this.OnPropertyChanged("Part");
            }
        }
        private string phase = string.Empty;
        public string Phase
        {
            get { return phase; }
            set
            {
                phase = value;
                this.OnPropertyChanged("Phase");
            }
        }
        /// <summary>
        /// Null until LoadCommand has run LoadStyle.
        /// </summary>
        public List<string> PhaseList
        {
            get { return phaseList; }
            set
            {
                phaseList = value;
                this.OnPropertyChanged("PhaseList");
            }
        }
        public SolidColorBrush UpDownColor
        {
            get { return upDownColor; }
            set
            {
                upDownColor = value;
                this.OnPropertyChanged("UpDownColor");
            }
        }
        public SolidColorBrush LeftRightColor
        {
            get { return leftRightColor; }
            set
            {
                leftRightColor = value;
                this.OnPropertyChanged("LeftRightColor");
            }
        }
        public SolidColorBrush FourColor
        {
            get { return fourColor; }
            set
            {
                fourColor = value;
                this.OnPropertyChanged("FourColor");
            }
        }
        public SolidColorBrush VSixColor
        {
            get { return vSixColor; }
            set
            {
                vSixColor = value;
                this.OnPropertyChanged("VSixColor");
            }
        }
        public SolidColorBrush HSixColor
        {
            get { return hSixColor; }
            set
            {
                hSixColor = value;
                this.OnPropertyChanged("HSixColor");
            }
        }
        public Visibility DefineVisibility
        {
            get { return defineVisibility; }
            set
            {
                defineVisibility = value;
                this.OnPropertyChanged("DefineVisibility");
            }
        }
        #endregion

        #region 构造

        /// <summary>
        /// Binding here lets the controller work against this instance through
        /// IAddTestPointViewModel.
        /// </summary>
        public AddPointViewModel(TestPointAddBaseController controller, IBaseNotice viewNotice)
		{
            this.controller = controller;
            this.controller.BindView(this);
            this.viewNotice = viewNotice;

        }
        #endregion
        #region 事件

        /// <summary>
        /// 加载
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                // Each read of the property returns a new DelegateCommand instance.
                return new DelegateCommand((obj) =>
                {
                    LoadStyle();
                });
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // If Save returns false the window stays open; on success the dialog result is
                    // set to true before closing, so the caller can see the point was accepted.
                    if (controller.Save())
                    {
                        this.viewNotice.SetDialogResult(true);
                        this.viewNotice.CloseWindow();
                    }

                });
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Closes without setting a dialog result, unlike SaveCommand.
                    this.viewNotice.CloseWindow();
                });
            }
        }

        public ICommand UpDownCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // The other four highlights are cleared first, so that only this button can
                    // end up gray.
                    this.LeftRightColor = new SolidColorBrush(Colors.Transparent);
                    this.FourColor = new SolidColorBrush(Colors.Transparent);
                    this.VSixColor = new SolidColorBrush(Colors.Transparent);
                    this.HSixColor = new SolidColorBrush(Colors.Transparent);
                    // A toggle, so clicking UpDown twice deselects it and leaves no layout chosen.
                    this.upDownSelected = !this.upDownSelected;
                    this.leftRightSelected = false;
                    this.fourSelected = false;
                    this.hSixSelected = false;
                    this.vSixSelected = false;
                    if (this.upDownSelected)
                    {
                        this.UpDownColor = new SolidColorBrush(Color.FromRgb(107, 107, 107));
                        this.pointTemplateType = EnumPortTemplateType.UpDown;
                    }
                    else
                    {
                        this.UpDownColor = new SolidColorBrush(Colors.Transparent);
                        // Deselecting resets the template type to the zero value of
                        // EnumPortTemplateType.
                        this.pointTemplateType = 0;
                    }
                    // Worked case: a first click sets upDownSelected to true, which hides the
                    // define area; a second click sets it back to false, which makes the area
                    // Visible again. Hidden keeps the area's layout space.
                    this.DefineVisibility = this.upDownSelected ? Visibility.Hidden : Visibility.Visible;
                });
            }
        }

        public ICommand LeftRightCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    this.UpDownColor = new SolidColorBrush(Colors.Transparent);
                    this.FourColor = new SolidColorBrush(Colors.Transparent);
                    this.VSixColor = new SolidColorBrush(Colors.Transparent);
                    this.HSixColor = new SolidColorBrush(Colors.Transparent);
                    this.upDownSelected = false;
                    // This is the same exclusive toggle as UpDownCommand, applied to the LeftRight
                    // layout.
                    this.leftRightSelected = !this.leftRightSelected;
                    this.fourSelected = false;
                    this.hSixSelected = false;
                    this.vSixSelected = false;
                    if (this.leftRightSelected)
                    {
                        this.LeftRightColor = new SolidColorBrush(Color.FromRgb(107, 107, 107));
                        this.pointTemplateType = EnumPortTemplateType.LeftRight;
                    }
                    else
                    {
                        this.LeftRightColor = new SolidColorBrush(Colors.Transparent);
                        this.pointTemplateType = 0;
                    }
                    // The define area is hidden while LeftRight is selected and shown again once
                    // it is deselected.
                    this.DefineVisibility = this.leftRightSelected ? Visibility.Hidden : Visibility.Visible;
                });
            }
        }

        public ICommand FourCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    this.UpDownColor = new SolidColorBrush(Colors.Transparent);
                    this.LeftRightColor = new SolidColorBrush(Colors.Transparent);
                    this.VSixColor = new SolidColorBrush(Colors.Transparent);
                    this.HSixColor = new SolidColorBrush(Colors.Transparent);
                    this.upDownSelected = false;
                    this.leftRightSelected = false;
                    // This is the same exclusive toggle, applied to the Four layout.
                    this.fourSelected = !this.fourSelected;
                    this.hSixSelected = false;
                    this.vSixSelected = false;
                    if (this.fourSelected)
                    {
                        this.FourColor = new SolidColorBrush(Color.FromRgb(107, 107, 107));
                        this.pointTemplateType = EnumPortTemplateType.Four;
                    }
                    else
                    {
                        this.FourColor = new SolidColorBrush(Colors.Transparent);
                        this.pointTemplateType = 0;
                    }
                    this.DefineVisibility = this.fourSelected ? Visibility.Hidden : Visibility.Visible;
                });
            }
        }

        public ICommand HSixCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    this.UpDownColor = new SolidColorBrush(Colors.Transparent);
                    this.LeftRightColor = new SolidColorBrush(Colors.Transparent);
                    this.FourColor = new SolidColorBrush(Colors.Transparent);
                    this.VSixColor = new SolidColorBrush(Colors.Transparent);
                    this.upDownSelected = false;
                    this.leftRightSelected = false;
                    this.fourSelected = false;
                    // This is the same exclusive toggle, mapped to EnumPortTemplateType.SixH.
                    this.hSixSelected = !this.hSixSelected;
                    this.vSixSelected = false;
                    if (this.hSixSelected)
                    {
                        this.HSixColor = new SolidColorBrush(Color.FromRgb(107, 107, 107));
                        this.pointTemplateType = EnumPortTemplateType.SixH;
                    }
                    else
                    {
                        this.HSixColor = new SolidColorBrush(Colors.Transparent);
                        this.pointTemplateType = 0;
                    }
                    this.DefineVisibility = this.hSixSelected ? Visibility.Hidden : Visibility.Visible;
                });
            }
        }

        public ICommand VSixCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    this.UpDownColor = new SolidColorBrush(Colors.Transparent);
                    this.LeftRightColor = new SolidColorBrush(Colors.Transparent);
                    this.FourColor = new SolidColorBrush(Colors.Transparent);
                    this.HSixColor = new SolidColorBrush(Colors.Transparent);
                    this.upDownSelected = false;
                    this.leftRightSelected = false;
                    this.fourSelected = false;
                    this.hSixSelected = false;
                    // This is the same exclusive toggle, mapped to EnumPortTemplateType.SixV.
                    this.vSixSelected = !this.vSixSelected;
                    if (this.vSixSelected)
                    {
                        this.VSixColor = new SolidColorBrush(Color.FromRgb(107, 107, 107));
                        this.pointTemplateType = EnumPortTemplateType.SixV;
                    }
                    else
                    {
                        this.VSixColor = new SolidColorBrush(Colors.Transparent);
                        this.pointTemplateType = 0;
                    }
                    this.DefineVisibility = this.vSixSelected ? Visibility.Hidden : Visibility.Visible;
                });
            }
        }
        #endregion

        /// <summary>
        /// Lets the controller show an information message through the window's notice.
        /// </summary>
        public void ShowMessage(string message)
        {
            this.viewNotice.ShowInformation(message);
        }

        /// <summary>
        /// Builds the phase choices: a blank entry followed by four localized phase labels.
        /// </summary>
        private void LoadStyle()
        {
            this.phaseList = new List<string>();
            // The blank first entry matches Phase's default of string.Empty, so the list can start
            // with no phase chosen.
            this.phaseList.Add("");

            this.phaseList.Add(LanguageUtil.GetLanguageStr("ResAPhase"));
            this.phaseList.Add(LanguageUtil.GetLanguageStr("ResBPhase"));
            this.phaseList.Add(LanguageUtil.GetLanguageStr("ResCPhase"));
            this.phaseList.Add(LanguageUtil.GetLanguageStr("ResOPhase"));
            // The list is built in the field, then assigned through the property so that the
            // PhaseList change notification reaches the binding.
            this.PhaseList = this.phaseList;
        }
    }
}
