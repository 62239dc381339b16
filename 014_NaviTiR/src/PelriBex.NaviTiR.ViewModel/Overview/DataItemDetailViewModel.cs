/*
 * Backs a detail window for one inspection data item. A controller pushes an item in through
 * TaskDataItem and the write-only settings, and the view model turns it into bindable display
 * strings, one row per measurement target, and visibility flags. Reading TaskDataItem writes the
 * user's defect choices from those rows back into the same item object. LoadCommand must run
 * before IRFileMode is set, because it creates the IR mode list that setter searches. Commands
 * forward to the controller, and some pick their behaviour by testing the controller's concrete
 * type; messages, dialogs and closing go through the notice interface.
 */
using PelriBex.Navitir.Controller;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.ViewModel.IR;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller.Daily;
using PelriBex.NaviTiR.Converter;
using PelriBex.NaviTiR.ViewModel.Ledger.Model;

using PelriBex.NaviTiR.ViewModel.Overview.Model;
using PelriBex.NaviTiR.ViewModel.Overview.Notice;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Localization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;

using System.Windows;
using System.Windows.Input;

using IRTHotColdMode = PelriBex.Navitir.Controller.VO.IR.IRMode;


namespace PelriBex.NaviTiR.ViewModel.Overview
{
    /// <summary>
    /// Implements both the detail and the edit view-model interfaces; the IDataItemEditViewModel
    /// region below holds the closing, asking, saving and message callbacks.
    /// </summary>
    public class DataItemDetailViewModel : BaseViewModel, IDataItemEditViewModel, IDataItemDetaillViewModel
    {
        /// <summary>
        /// Bound to this view model and to the IR view in the constructor; its runtime type decides
        /// what TemplateCommand and ExportCommand do.
        /// </summary>
        private DataItemDetailController controller;
        private IDataItemDetailNotice view;
        /// <summary>
        /// The item last passed to SetDataItem; GetDataItem copies edited defect values into this
        /// same instance and returns it.
        /// </summary>
        private TaskDataItemVO taskDataItem;

        /// <summary>
        /// Copied from the item in SetDataItem and passed to ViewTemplate by TemplateCommand.
        /// </summary>
        private String pointID;
        #region 属性
        /// <summary>
        /// Write-only switch: true hides the editing controls and false shows them, through
        /// LoadReadOnly.
        /// </summary>
        public bool ReadOnly
        {
            set { LoadReadOnly(value); }
        }
        /// <summary>
        /// Writes the same TemplateEditOnly visibility that ReadOnly sets, so whichever of the two
        /// is assigned last decides it.
        /// </summary>
        public bool TemplateEdit
        {
            set
            {
                if(value)
                { this.TemplateEditOnly = Visibility.Visible; }
                else
                {
                    this.TemplateEditOnly = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// The getter has a side effect: before returning the stored item, it writes each row's
        /// user defect and text back into it.
        /// </summary>
        public TaskDataItemVO TaskDataItem
        {
            get { return GetDataItem(); }
            set { SetDataItem(value); }
        }
        /// <summary>
        /// Write-only: true shows the detail diagnosis button; false collapses it, which is also
        /// the initial state.
        /// </summary>
        public bool DetailDiagnosisVisble
        {
            set
            {
                DiagnosisVisibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Sets the window title, but LoadCommand also assigns TitleName, so whichever runs later
        /// decides what is shown.
        /// </summary>
        public String TaskName
        {
            set
            {
                TitleName = value;
            }
        }


        /// <summary>
        /// Selects the IRModelList entry whose Mode matches. IRModelList stays null until
        /// LoadCommand runs, so this must be set after that. A mode missing from the list leaves
        /// SelectIRMode null.
        /// </summary>
        public IRTHotColdMode IRFileMode
        {
            set { SelectIRMode = IRModelList.Find(p=>p.Mode == value); }
        }

        /// <summary>
        /// Feeds TemplateStatus, which TemplateCommand checks for NoTemplate before opening a
        /// template editor.
        /// </summary>
        public TemplateStatus TemplateState
        {
            set { TemplateStatus = value; }
        }

        #endregion

        #region ViewModel绑定属性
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
        /// In read-only mode this is Hidden rather than Collapsed, so bound elements keep their
        /// layout space while invisible.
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

        private Visibility diagnosisVisibility = Visibility.Collapsed;
        /// <summary>
        /// 细节诊断按钮是否可见
        /// </summary>
        public Visibility DiagnosisVisibility
        {
            get { return diagnosisVisibility; }
            set
            {
                diagnosisVisibility = value;
                OnPropertyChanged("DiagnosisVisibility");
            }
        }

        private Visibility templateEditOnly;
        public Visibility TemplateEditOnly
        {
            get { return templateEditOnly; }
            set
            {
                templateEditOnly = value;
                OnPropertyChanged("TemplateEditOnly");
            }
        }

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

        private string inspectDate;
        public string InspectDate
        {
            get { return inspectDate; }
            set
            {
                inspectDate = value;
                OnPropertyChanged("InspectDate");
            }
        }
        private string updateDate;
        public string UpdateDate
        {
            get { return updateDate; }
            set
            {
                updateDate = value;
                OnPropertyChanged("UpdateDate");
            }
        }


        private IRViewModeItemVO selectIRMode;
        /// <summary>
        /// 当前选择
        /// </summary>
        public IRViewModeItemVO SelectIRMode
        {
            get { return selectIRMode; }
            set
            {
                selectIRMode = value;
                OnPropertyChanged("SelectIRMode");
            }
        }

        private List<IRViewModeItemVO> irModelList;
        /// <summary>
        /// 红外视图模式
        /// </summary>
        public List<IRViewModeItemVO> IRModelList
        {
            get { return irModelList; }
            set
            {
                irModelList = value;
                OnPropertyChanged("IRModelList");
            }
        }


        private List<string> defectList;
        /// <summary>
        /// 缺陷等级列表
        /// </summary>
        public List<string> DefectList
        {
            get { return defectList; }
            set
            {
                defectList = value;
                OnPropertyChanged("DefectList");
            }
        }


        private ObservableCollection<DataItemTargetVO> targetList;
        /// <summary>
        /// 显示温度的集合
        /// </summary>
        public ObservableCollection<DataItemTargetVO> TargetList
        {
            get { return targetList; }
            set
            {
                targetList = value;
                OnPropertyChanged("TargetList");
            }
        }


        private TemplateStatus templateStatus;
        /// <summary>
        /// 检测点类型
        /// </summary>
        public TemplateStatus TemplateStatus
        {
            get { return templateStatus; }
            set
            {
                templateStatus = value;
                OnPropertyChanged("TemplateStatus");
            }
        }


        /// <summary>
        /// True when the item can be edited; LoadReadOnly sets it to the opposite of the read-only
        /// flag.
        /// </summary>
        private bool readEnabled;
        /// <summary>
        /// 可写
        /// </summary>
        public bool ReadEnabled
        {
            get { return readEnabled; }
            set
            {
                readEnabled = value;
                OnPropertyChanged("ReadEnabled");
            }
        }

        #endregion

        #region 构造
        /// <summary>
        /// Binds the controller to this view model and to the IR view control before any command
        /// can reach it.
        /// </summary>
        public DataItemDetailViewModel(IDataItemDetailNotice view, DataItemDetailController controller,
            IIRViewControlViewModel iIRView)
        {
            this.view = view;
            this.controller = controller;
            controller.BindView(this);
            controller.BindIRView(iIRView);
        }
        #endregion

        #region 绑定的事件（ViewModel）
        /// <summary>
        /// 界面加事件
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Builds the mode and defect choice lists first and only then asks the
                    // controller to load data.
                    TitleName = LanguageUtil.GetLanguageStr("ResTestData");

                    // Offers three modes in this order: IR, Mix and DC. IRFileMode later selects
                    // one of these instances by its Mode.
                    IRModelList = new List<IRViewModeItemVO>();
                    IRModelList.Add(new IRViewModeItemVO() { Name = LanguageUtil.GetLanguageStr("ResIR"), Mode = Navitir.Controller.VO.IR.IRMode.IR });
                    IRModelList.Add(new IRViewModeItemVO() { Name = LanguageUtil.GetLanguageStr("ResMIX"), Mode = Navitir.Controller.VO.IR.IRMode.Mix });
                    IRModelList.Add(new IRViewModeItemVO() { Name = LanguageUtil.GetLanguageStr("ResDC"), Mode = Navitir.Controller.VO.IR.IRMode.DC});


                    // Six localized defect levels. A row stores the chosen string, and GetDataItem
                    // turns it back into a DefectType through DefectTypeConvert.
                    DefectList = new List<string>();
                    DefectList.Add(LanguageUtil.GetLanguageStr("ResUnknow"));
                    DefectList.Add(LanguageUtil.GetLanguageStr("ResNormal"));
                    DefectList.Add(LanguageUtil.GetLanguageStr("ResAttention"));
                    DefectList.Add(LanguageUtil.GetLanguageStr("ResGeneralDefect"));
                    DefectList.Add(LanguageUtil.GetLanguageStr("ResSevere"));
                    DefectList.Add(LanguageUtil.GetLanguageStr("ResCritical"));
                    controller.LoadData();
                    
                });
            }
        }
        /// <summary>
        /// 选择模版事件
        /// </summary>
        public ICommand TemplateCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Ledger-daily controllers open the template by point ID, and device-daily
                    // controllers need an existing template. For any other controller type the
                    // command does nothing.
                    LedgerDailyDataItemEditController CareController = controller as LedgerDailyDataItemEditController;
                    if (CareController != null)
                    {
                        CareController.ViewTemplate(pointID);
                    }
                    else
                    {
                        DeviceDailyRecordDetailController deviceDailyRecordDetailController = controller as DeviceDailyRecordDetailController;
                        if (deviceDailyRecordDetailController != null)
                        {
                            // Without a template, only an information message is shown and no
                            // editor form opens.
                            if (templateStatus == TemplateStatus.NoTemplate)
                            {
                                view.ShowInformation(LanguageUtil.GetLanguageStr("ResDeviceNoTemplate") );
                                return;
                            }
                            PointTemplateController ctl = deviceDailyRecordDetailController.CreatePointTemplateController();
                            view.ShowEditTemplateForm(ctl);
                        }
                    }
                });
            }
        }
        /// <summary>
        /// 切换模式
        /// </summary>
        public ICommand IRModeSelectionChangedCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Passes the mode of the current selection to the controller.
                    controller.SetViewModel(selectIRMode.Mode);
                    
                });
            }
        }

        /// <summary>
        /// 保存点数据
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    controller.Save();
                });
            }
        }
        /// <summary>
        /// 生成PC报告
        /// </summary>
        public ICommand ExportCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Only ledger-daily controllers export; for any other controller the command
                    // does nothing.
                    LedgerDailyDataItemEditController CareController = controller as LedgerDailyDataItemEditController;
                    if (CareController != null)
                    {
                        CareController.Export();
                    }
                });
            }
        }
        #endregion


        #region IDataItemEditViewModel
        public void DataItemDetailForm_Closing(object sender, CancelEventArgs e)
        {
            // The controller decides whether closing goes ahead; a true result keeps the window
            // open.
            e.Cancel = this.controller.CancelClose();
        }
        public EnumAsk AskOKCancel(string message)
        {
            return this.view.AskOKCancel(message);
        }

        public void CloseForm()
        {
            this.view.CloseWindow();
        }

        public void OnSaveFailed(string message)
        {
            // The localized failure text is joined directly to the controller's message with no
            // separator.
            this.view.ShowError(LanguageUtil.GetLanguageStr("ResSaveFail") + message);
        }

        public void OnSaveSuccessed()
        {
            // Shows the success message, then closes the window passing true; any exception from
            // either call is discarded.
            try
            {
                this.view.ShowInformation(LanguageUtil.GetLanguageStr("ResSaveSuccess")) ;
                this.view.CloseWindow(true);
            }
            catch {}
        }

        public void ShowMessage(string message)
        {
            this.view.ShowInformation(message);
        }

        public string VerifyDataItem()
        {
            return "";
        }

        #endregion

        #region Private Method
        /// <summary>
        /// Sets the template-edit visibility through its backing field, then IsReadOnly and
        /// ReadEnabled through their properties. For example, readOnly true gives Collapsed, Hidden
        /// and false.
        /// </summary>
        private void LoadReadOnly(bool readOnly)
        {
            if(readOnly)
            {
                templateEditOnly = Visibility.Collapsed;
            }
            else
            {
                templateEditOnly = Visibility.Visible;
            }
            IsReadOnly = readOnly ? Visibility.Hidden : Visibility.Visible;
            ReadEnabled = !readOnly;
        }

        private TaskDataItemVO GetDataItem()
        {
            // Matches each row to a target by Name, and First throws if no target has that name.
            // If several targets share a name, every row with that name writes into the first of
            // them.
            foreach (DataItemTargetVO item in this.targetList)
            {
                TaskDataItemTargetVO target = this.taskDataItem.TargetDatas.First(p => p.Name == item.Name);
                // UserDefect holds a display string from DefectList, which is converted back to a
                // DefectType here.
                target.UserDefectType = Navitir.TypeConverter.DefectTypeConvert.GetDefectType(item.UserDefect);
                target.UserDefectText = item.UserDefectText;
            }

            return taskDataItem;
        }

        /// <summary>
        /// The item must not be null. All display fields are replaced and TargetList is rebuilt
        /// from scratch, so rows from a previous item are dropped.
        /// </summary>
        private void SetDataItem(TaskDataItemVO value)
        {
            taskDataItem = value;
            this.BayName = value.LocationName;
            this.DeviceName = value.DevcieName;


            this.pointID = value.PointID;
            
            this.InspectPointName = value.PointName;


            // Both timestamps use a 24-hour year-month-day pattern with seconds.
            this.InspectDate = value.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss");

            //前端显示时间为自定义修改时间
            this.UpdateDate= value.ModifiedDateTime.ToString("yyyy-MM-dd HH:mm:ss");            

            // The controller is asked to open the IR image only when the file exists at that path;
            // otherwise no open call is made.
            if(File.Exists(value.IRImagePath))
            {
                this.controller.OpenFile(value.IRImagePath);
            }

            this.TargetList = new ObservableCollection<DataItemTargetVO>();
            foreach (TaskDataItemTargetVO target in value.TargetDatas)
            {
                var newVO = new DataItemTargetVO();
                newVO.Name = target.Name;
                // Target temperatures are stored in Kelvin. The current localization converter
                // maps them to the user's unit, formats them with one decimal and appends a space
                // and the unit text; for example, a converted 36.24 shows as 36.2.
                newVO.MaxTemperature = LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(target.MaxTemperature).ToString("F1") + " " +
                    LocalizationManager.GetInstance().CurrentTemperatureConverter.GetTemperatureUnit();

                newVO.SysDefect = Navitir.TypeConverter.DefectTypeConvert.GetDefectDescribe(target.SystemDefectType);

                newVO.UserDefect = Navitir.TypeConverter.DefectTypeConvert.GetDefectDescribe(target.UserDefectType);

                newVO.SystemDefectType = target.SystemDefectType;
                newVO.UserDefectType = target.UserDefectType;
                newVO.UserDefectText = target.UserDefectText;

                // A user-assigned level overrides the system level unless it is Unknown: with user
                // Unknown and system X, the result is X. The result text and its color both use
                // that level.
                DefectType finalDefectType = target.UserDefectType == DefectType.Unknown ? target.SystemDefectType : target.UserDefectType;
                newVO.DefectResult = Navitir.TypeConverter.DefectTypeConvert.GetDefectDescribe(finalDefectType);
                newVO.DefectResultColor = ColorConverter.GetDefectColor(finalDefectType);

                this.TargetList.Add(newVO);
            }
        }

        /// <summary>
        /// Returns the view's result from showing the template editor for the given controller.
        /// </summary>
        public bool ShowEditTemplateForm(PointTemplateController controller)
        {
            return view.ShowEditTemplateForm(controller);
        }

        public void ShowInfoMessage(string message)
        {
            this.view.ShowInformation(message);
        }
        #endregion
    }
}
