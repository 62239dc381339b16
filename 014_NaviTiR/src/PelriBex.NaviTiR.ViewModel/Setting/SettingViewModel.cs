/*
 * Backs the settings page: it lists display languages and temperature units, shows the running
 * version and opens related windows. The constructor creates the settings controller with this
 * object, which the controller can use to set the selected indexes and report messages through
 * ShowMessage. LoadCommand fills the lists and then calls the controller's Load.
 * TemperatureCommand and LanguageCommand only call the controller's apply methods, and the other
 * commands ask the notice to open another window.
 */
using PelriBex.NaviTiR.Controller.Setting;
using PelriBex.Navitir.Controller.ViewModel;
using PelriBex.NaviTiR.ViewModel.Setting.Notice;
using PelriBex.NaviTiR.Base;
using NORVAVAN.PdmIR.Application.Settings;
using System;
using System.Collections.Generic;
using System.Windows;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using System.Windows.Forms;

namespace PelriBex.NaviTiR.ViewModel.Setting
{
    public class SettingViewModel : BaseViewModel
    {

        private SettingController controller;

        private ISettingNotice viewNotice;

        public SettingViewModel(ISettingNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            controller = new SettingController(this);
        }

        /// <summary>
        /// Forwards straight to the notice without dispatching to the UI thread.
        /// </summary>
        public void ShowMessage(string msg)
        {
            viewNotice.ShowInformation(msg);
        }

        /// <summary>
        /// This public field sits beside the property, and writing the field directly raises no
        /// change notification; LoadCommand fills the list through the field and then assigns it
        /// through the property to notify once.
        /// </summary>
        public List<string> displayLanguageList;

        public List<string> DisplayLanguageList
        {
            get { return displayLanguageList; }
            set
            {
                displayLanguageList = value;
                OnPropertyChanged("DisplayLanguageList");
            }
        }

        public List<string> temperatureUnitList;

        public List<string> TemperatureUnitList
        {
            get { return temperatureUnitList; }
            set
            {
                temperatureUnitList = value;
                OnPropertyChanged("TemperatureUnitList");
            }
        }

        private string curentVersion;

        public string CurentVersion
        {
            get { return curentVersion; }
            set
            {
                curentVersion = value;
                OnPropertyChanged("CurentVersion");
            }
        }

        private int displayLanguageSelectIndex;

        /// <summary>
        /// Index into DisplayLanguageList as filled by LoadCommand: 0 is 中文 and 1 is English.
        /// </summary>
        public int DisplayLanguageSelectIndex
        {
            get { return displayLanguageSelectIndex; }
            set
            {
                displayLanguageSelectIndex = value;
                OnPropertyChanged("DisplayLanguageSelectIndex");
            }
        }

        private int temperatureUnitSelectIndex;

        /// <summary>
        /// Index into TemperatureUnitList as filled by LoadCommand: 0 is ℃, 1 is K and 2 is F.
        /// </summary>
        public int TemperatureUnitSelectIndex
        {
            get { return temperatureUnitSelectIndex; }
            set
            {
                temperatureUnitSelectIndex = value;
                OnPropertyChanged("TemperatureUnitSelectIndex");
            }
        }


        public System.Windows.Input.ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                    {
                        // Shows the executing assembly's version, the same source the update
                        // dialog reads.
                        CurentVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        // A new list is built on each load rather than cleared, so a repeated load
                        // still leaves exactly two languages and three units.
                        displayLanguageList = new List<string>();
                        this.displayLanguageList.Add("中文");
                        this.displayLanguageList.Add("English");
                        DisplayLanguageList = displayLanguageList;

                        temperatureUnitList = new List<string>();
                        this.temperatureUnitList.Add("℃");
                        this.temperatureUnitList.Add("K");
                        this.temperatureUnitList.Add("F");
                        TemperatureUnitList = temperatureUnitList;
                        // Called last, after both lists exist, so any selected indexes the
                        // controller sets have items to point at.
                        controller.Load();
                    });
            }
        }


        public System.Windows.Input.ICommand CheckUpdateCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                    {
                        viewNotice.OpenOTAForm();
                    });
            }
        }

        public System.Windows.Input.ICommand UserManagerCommand
        {
            get { return new DelegateCommand(obj => viewNotice.OpenUserManagerForm()); }
        }

        public System.Windows.Input.ICommand CloudUserCommand
        {
            get { return new DelegateCommand(obj => viewNotice.OpenCloudUserForm()); }
        }

        public System.Windows.Input.ICommand APIServiceCommand
        {
            get { return new DelegateCommand(obj => viewNotice.OpenAPIServiceForm()); }
        }

        public System.Windows.Input.ICommand AppManageCommand
        {
            get { return new DelegateCommand(obj => viewNotice.OpenAppManageForm()); }
        }

        public System.Windows.Input.ICommand TemperatureCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    controller.ApplyTemperature();
                });
            }
        }

        public System.Windows.Input.ICommand LanguageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    controller.ApplyLanguage();
                });
            }
        }
    }
}
