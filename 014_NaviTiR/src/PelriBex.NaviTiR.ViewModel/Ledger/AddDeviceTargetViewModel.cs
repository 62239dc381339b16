/*
 * Backs a dialog that edits one measuring target. The target has a name, an optional emissivity
 * and four optional alarm thresholds (attention, general, critical, emergency), and each of these
 * is a checkbox paired with a text box. LoadCommand binds the injected controller to this instance
 * and has it load data. The PointTargetVO property converts between the text fields and a
 * PointTargetVO: every read builds a new object from the fields, and every write spreads one
 * across them. VerifyDataItem returns the first input problem as a localized message, or an empty
 * string when there is none. SaveCommand only forwards to the controller, while SaveSuccessed and
 * ShowInformation act on the window through the view notice.
 */
using System;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    using System.Windows.Input;
    using PelriBex.NaviTiR.Base;
    using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
    using PelriBex.Navitir.Controller.Ledger;
    using PelriBex.Navitir.Controller.VO.Ledger;
    using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.LanguageUtils;
    using NORVAVAN.PdmIR.Application.Localization;

    public class AddDeviceTargetViewModel : BaseViewModel, ITestPointTemplateTargetViewModel
    {
        
        /// <summary>
        /// Notice interface to the window, used here only to close it and to show information text.
        /// </summary>
        private IBaseNotice view;
        /// <summary>
        /// Drives loading and saving. It is bound to this instance only when LoadCommand runs, not
        /// in the constructor.
        /// </summary>
        private TestPointTemplateTargetBaseController controller;
        /// <summary>
        /// Only stores the two collaborators, so the fields stay empty until LoadCommand executes.
        /// </summary>
        public AddDeviceTargetViewModel(IBaseNotice view, TestPointTemplateTargetBaseController controller) 
        {
            this.view = view;
            this.controller = controller;
        }

        #region UI绑定
        private string titleName;
        public string TitleName
        {
            get { return titleName; }
            set { titleName = value; OnPropertyChanged("TitleName"); }
        }

        private bool editVisible;
        public bool EditVisible
        {
            set { editVisible = value; }
        }

        /// <summary>
        /// Has no backing field. Each get builds a separate object from the current text, so
        /// changes made to a returned object never reach the screen. Each set copies the given
        /// object into the bound properties, which raises their change notices.
        /// </summary>
        public PointTargetVO PointTargetVO
        {
            get { return GetPointVO(); }
            set { SetPointVO(value); }
        }

        private string targetName;
        public string TargetName
        {
            get { return targetName; }
            set { targetName = value; OnPropertyChanged("TargetName"); }
        }

        private bool emiChecked;
        public bool EmiChecked
        {
            get { return emiChecked; }
            set { emiChecked = value; OnPropertyChanged("EmiChecked"); }
        }

        private string emiValue;
        public string EmiValue
        {
            get { return emiValue; }
            set { emiValue = value; OnPropertyChanged("EmiValue"); }
        }

        private bool attentionChecked;
        public bool AttentionChecked
        {
            get { return attentionChecked; }
            set { attentionChecked = value; OnPropertyChanged("AttentionChecked"); }
        }

        private string attentionValue;
        public string AttentionValue
        {
            get { return attentionValue; }
            set { attentionValue = value; OnPropertyChanged("AttentionValue"); }
        }

        private bool attentionEnabled;
        public bool AttentionEnabled
        {
            get { return attentionEnabled; }
            set { attentionEnabled = value; OnPropertyChanged("AttentionEnabled"); }
        }

        private bool generalChecked;
        public bool GeneralChecked
        {
            get { return generalChecked; }
            set { generalChecked = value; OnPropertyChanged("GeneralChecked"); }
        }

        private string generalValue;
        public string GeneralValue
        {
            get { return generalValue; }
            set { generalValue = value; OnPropertyChanged("GeneralValue"); }
        }

        private bool generalEnabled;
        public bool GeneralEnabled
        {
            get { return generalEnabled; }
            set { generalEnabled = value; OnPropertyChanged("GeneralEnabled"); }
        }

        private bool emergencyChecked;
        public bool EmergencyChecked
        {
            get { return emergencyChecked; }
            set { emergencyChecked = value; OnPropertyChanged("EmergencyChecked"); }
        }

        private string emergencyValue;
        public string EmergencyValue
        {
            get { return emergencyValue; }
            set { emergencyValue = value; OnPropertyChanged("EmergencyValue"); }
        }

        private bool emergencyEnabled;
        public bool EmergencyEnabled
        {
            get { return emergencyEnabled; }
            set { emergencyEnabled = value; OnPropertyChanged("EmergencyEnabled"); }
        }

        
        private bool criticalChecked;
        public bool CriticalChecked
        {
            get { return criticalChecked; }
            set { criticalChecked = value; OnPropertyChanged("CriticalChecked"); }
        }

        private string criticalValue;
        public string CriticalValue
        {
            get { return criticalValue; }
            set { criticalValue = value; OnPropertyChanged("CriticalValue"); }
        }

        private bool criticalEnabled;
        public bool CriticalEnabled
        {
            get { return criticalEnabled; }
            set { criticalEnabled = value; OnPropertyChanged("CriticalEnabled"); }
        }
        /// <summary>
        /// 温度单位
        /// </summary>
        private string targetUnit;
        /// <summary>
        /// Set by LoadCommand to the localized "ResUnit" text with the current temperature
        /// converter's unit appended in parentheses. Nothing else in this class writes it.
        /// </summary>
        public string TargetUnit
        {
            get { return targetUnit; }
            set { targetUnit = value; OnPropertyChanged("TargetUnit"); }
        }
        
        #endregion

        #region 方法

        /// <summary>
        /// 保存成功后
        /// </summary>
        public void SaveSuccessed()
        {
            // Closes the window with true as its result. It is not called anywhere in this class.
            view.CloseWindow(true);
        }

        /// <summary>
        /// Each read of a command property returns a new DelegateCommand. The same holds for every
        /// command below.
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand((obj) => {
                    // Binding comes before LoadData so the controller already holds this view
                    // model when loading. The unit label is built only after the data load
                    // finishes.
                    controller.BindView(this);
                    controller.LoadData();
                    TargetUnit = LanguageUtil.GetLanguageStr("ResUnit") + "(" + LocalizationManager.GetInstance().CurrentTemperatureConverter.GetTemperatureUnit() + ")";
                    });
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return new DelegateCommand((obj) => {
                    // No validation runs here. VerifyDataItem is not called by this command.
                    controller.Save(); 
                });
            }
        }

        /// <summary>
        /// Keeps the Attention value box in step with its checkbox. Checking the box enables the
        /// text box. Unchecking it clears the text and disables the box.
        /// </summary>
        public ICommand AttentionChangedCommand
        {
            get
            {
                return new DelegateCommand((obj) => {
                    if (AttentionChecked)
                    {
                        AttentionEnabled = true;
                    }
                    else
                    {
                        // Clearing before disabling means an unchecked threshold never keeps old
                        // text on screen.
                        AttentionValue = "";
                        AttentionEnabled = false;
                    }
                });
            }
        }

        /// <summary>
        /// Applies the same rule as AttentionChangedCommand to the General pair.
        /// </summary>
        public ICommand GeneralChangedCommand
        {
            get
            {
                return new DelegateCommand((obj) => {
                    if (GeneralChecked)
                    {
                        GeneralEnabled = true;
                    }
                    else
                    {
                        GeneralValue = "";
                        GeneralEnabled = false;
                    }
                });
            }
        }

        /// <summary>
        /// Applies the same rule as AttentionChangedCommand to the Critical pair.
        /// </summary>
        public ICommand CriticalChangedCommand
        {
            get
            {
                return new DelegateCommand((obj) => {
                    if (CriticalChecked)
                    {
                        CriticalEnabled = true;
                    }
                    else
                    {
                        CriticalValue = "";
                        CriticalEnabled = false;
                    }
                });
            }
        }

        /// <summary>
        /// Applies the same rule as AttentionChangedCommand to the Emergency pair.
        /// </summary>
        public ICommand EmergencyChangedCommand
        {
            get
            {
                return new DelegateCommand((obj) => {
                    if (EmergencyChecked)
                    {
                        EmergencyEnabled = true;
                    }
                    else
                    {
                        EmergencyValue = "";
                        EmergencyEnabled = false;
                    }
                });
            }
        }
        #endregion

        
        /// <summary>
        /// Passes the message straight to the view's information box.
        /// </summary>
        public void ShowInformation(string message)
        {
            view.ShowInformation(message);
        }


        /// <summary>
        /// Checks fields in a fixed order (emissivity, attention, general, critical, emergency) and
        /// returns the localized message for the first problem it finds. An empty string means
        /// every checked field passed. Unchecked fields are never examined, whatever their text.
        /// The thresholds are also not compared with one another.
        /// </summary>
        public string VerifyDataItem()
        {
            if (EmiChecked)
            {
                // A null value, or one that is only whitespace, counts as missing.
                if (String.IsNullOrEmpty(EmiValue?.Trim()))
                {
                    return LanguageUtil.GetLanguageStr("ResInputEmissivity");
                }
                else
                {
                    float fTmp;
                    if (float.TryParse(EmiValue?.Trim(), out fTmp))
                    {
                        // The accepted range is 0.01 to 1.0 inclusive. "0.95" passes, "0" or "1.2"
                        // returns ResEmissivityError, and "abc" returns ResEmissivityFormat.
                        if (fTmp < 0.01f || fTmp > 1.0f)
                        {
                            return LanguageUtil.GetLanguageStr("ResEmissivityError");
                        }
                    }
                    else
                    {
                        return LanguageUtil.GetLanguageStr("ResEmissivityFormat");
                    }
                }
            }

            if (AttentionChecked)
            {
                if (String.IsNullOrEmpty(AttentionValue?.Trim()))
                {
                    return LanguageUtil.GetLanguageStr("ResInputAttentionTemp");
                }
                else
                {
                    float fTmp;
                    if (float.TryParse(AttentionValue, out fTmp))
                    {
                        // Thresholds have only a lower bound, near absolute zero. "-273" or "1500"
                        // passes, while "-300" returns ResAttentionLessAbsZero.
                        if (fTmp < (-273.15))//判断是否小于绝对零度
                        {
                            return LanguageUtil.GetLanguageStr("ResAttentionLessAbsZero");
                        }
                    }
                    else
                    {
                        return LanguageUtil.GetLanguageStr("ResAttentionFormatError");
                    }
                }
            }
            if (GeneralChecked)
            {
                if (String.IsNullOrEmpty(GeneralValue?.Trim()))
                {
                    return LanguageUtil.GetLanguageStr("ResInputNormalTemp");
                }
                else
                {
                    float fTmp;
                    if (float.TryParse(GeneralValue, out fTmp))
                    {
                        if (fTmp < (-273.15))//判断是否小于绝对零度
                        {
                            return LanguageUtil.GetLanguageStr("ResNormalLessAbsZero");
                        }
                    }
                    else
                    {
                        return LanguageUtil.GetLanguageStr("ResNormalFormatError");
                    }
                }
            }
            // The Critical checkbox reports the Severe message keys. The Emergency checkbox below
            // reports the Critical ones.
            if (CriticalChecked)
            {
                if (String.IsNullOrEmpty(CriticalValue?.Trim()))
                {
                    return LanguageUtil.GetLanguageStr("ResInputSevereTemp");
                }
                else
                {
                    float fTmp;
                    if (float.TryParse(CriticalValue, out fTmp))
                    {
                        if (fTmp < (-273.15))//判断是否小于绝对零度
                        {
                            return LanguageUtil.GetLanguageStr("ResSevereLessAbsZero");
                        }
                    }
                    else
                    {
                        return LanguageUtil.GetLanguageStr("ResSevereFormatError");
                    }
                }
            }
            if (EmergencyChecked)
            {
                if (String.IsNullOrEmpty(EmergencyValue?.Trim()))
                {
                    return LanguageUtil.GetLanguageStr("ResInputCriticalTemp");
                }
                else
                {
                    float fTmp;
                    if (float.TryParse(EmergencyValue, out fTmp))
                    {
                        if (fTmp < (-273.15))//判断是否小于绝对零度
                        {
                            return LanguageUtil.GetLanguageStr("ResCriticalLessAbsZero");
                        }
                    }
                    else
                    {
                        return LanguageUtil.GetLanguageStr("ResCriticalFormatError");
                    }
                }
            }
            // An empty string, not null, is the success value.
            return "";
        }

        #region VO和ViewModel的绑定
        /// <summary>
        /// 获取测温数据
        /// </summary>
        /// <returns></returns>
        private PointTargetVO GetPointVO()
        {
            // Builds a new object on every call and never writes back into the bound fields.
            PointTargetVO pointTargetVO = new PointTargetVO();

            pointTargetVO.Name = TargetName;

            pointTargetVO.EmissivityEnable = this.EmiChecked;
            float fTmp;
            // Emissivity is parsed whether or not its box is checked. Text that does not parse,
            // including empty text, becomes 0.
            pointTargetVO.EmissivityValue = float.TryParse(this.EmiValue,out fTmp)?fTmp:0;

            // A new rule object is created each time. Each Enable flag copies its checkbox. A
            // threshold value is written only when its box is checked; otherwise it keeps whatever
            // a new PointTargetRuleVO holds.
            pointTargetVO.TargetRule = new PointTargetRuleVO(); //规则判断
            pointTargetVO.TargetRule.AttentionEnable = this.AttentionChecked;  //注意
            if (this.AttentionChecked)
            {
                float fTmp1;
                // A checked box whose text does not parse gives 0 here. Only VerifyDataItem
                // reports such text as an error.
                pointTargetVO.TargetRule.AttentionValue = float.TryParse(this.AttentionValue, out fTmp1) ? fTmp1 : 0;
            }
            pointTargetVO.TargetRule.GeneralEnable = this.GeneralChecked;  //一般
            if (this.GeneralChecked)
            {
                float fTmp2;
                pointTargetVO.TargetRule.GeneralValue = float.TryParse(this.GeneralValue, out fTmp2) ? fTmp2 : 0;
            }
            pointTargetVO.TargetRule.EmergencyEnable = this.EmergencyChecked;
            if (this.EmergencyChecked)
            {
                float fTmp3;
                pointTargetVO.TargetRule.EmergencyValue = float.TryParse(this.EmergencyValue, out fTmp3) ? fTmp3 : 0;
            }
            pointTargetVO.TargetRule.CriticalEnable = this.CriticalChecked;
            if (this.CriticalChecked)
            {
                float fTmp4;
                pointTargetVO.TargetRule.CriticalValue = float.TryParse(this.CriticalValue, out fTmp4) ? fTmp4 : 0;
            }

            return pointTargetVO;
        }

        /// <summary>
        /// Reads pointTargetVO.TargetRule without a null check, so the incoming object must carry a
        /// rule.
        /// </summary>
        private void SetPointVO(PointTargetVO pointTargetVO)
        {
            TargetName = pointTargetVO.Name;

            this.EmiChecked = pointTargetVO.EmissivityEnable;
            // Zero shows as an empty box, so a stored emissivity of 0 looks the same as one that
            // was never set. Other values use the default ToString formatting.
            this.EmiValue = pointTargetVO.EmissivityValue==0?"":pointTargetVO.EmissivityValue.ToString();

            this.AttentionChecked = pointTargetVO.TargetRule.AttentionEnable;
            // Enabled is set to match Checked here because setting Checked from code does not run
            // the ...Changed commands.
            this.AttentionEnabled = pointTargetVO.TargetRule.AttentionEnable;
            // Thresholds show one decimal place, so 85 becomes "85.0". A stored 0 shows blank. If
            // that box is checked, VerifyDataItem will then ask for a value.
            AttentionValue = pointTargetVO.TargetRule.AttentionValue==0?"":pointTargetVO.TargetRule.AttentionValue.ToString("F1");

            this.GeneralChecked = pointTargetVO.TargetRule.GeneralEnable;
            this.GeneralEnabled = pointTargetVO.TargetRule.GeneralEnable;
            this.GeneralValue = pointTargetVO.TargetRule.GeneralValue == 0 ? "" : pointTargetVO.TargetRule.GeneralValue.ToString("F1");

            this.EmergencyChecked = pointTargetVO.TargetRule.EmergencyEnable;
            this.EmergencyEnabled = pointTargetVO.TargetRule.EmergencyEnable;
            this.EmergencyValue = pointTargetVO.TargetRule.EmergencyValue == 0 ? "" : pointTargetVO.TargetRule.EmergencyValue.ToString("F1");

            this.CriticalChecked = pointTargetVO.TargetRule.CriticalEnable;
            this.CriticalEnabled = pointTargetVO.TargetRule.CriticalEnable;
            this.CriticalValue = pointTargetVO.TargetRule.CriticalValue == 0 ? "" : pointTargetVO.TargetRule.CriticalValue.ToString("F1");
        }
        #endregion
    }
}
