/*
 * Shows the outcome of a device import as a bindable table. The view model is filled by setting
 * DeviceImportResults. That setter turns each result record into a numbered row model with
 * localized result text and a green or red brush, shows or hides the empty-list icon, and then
 * raises change notification for DeviceDatas. Title and ColName are write-only inputs that forward
 * to TitleContent and ColNameContent, which notify the view.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using NaviTiR.ViewModel.Device.Model;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    public class DeviceResultViewModel : BaseViewModel,IDeviceImportResultViewModel
    {
        private DeviceImportResultController controller;
        private List<DeviceImportResultModel> deviceDatas;
        private Visibility iconEmptyVisibility;
        /// <summary>
        /// The defaults come from the language resources, so the header shows localized text before
        /// any Title or ColName is set.
        /// </summary>
        private string title = LanguageUtil.GetLanguageStr("ResExportLedger");
        private string colName = LanguageUtil.GetLanguageStr("ResName");

        public DeviceResultViewModel(DeviceImportResultController controller)
        {
            this.controller = controller;
            // Registers this instance with the controller, which makes the interface setters
            // below, such as DeviceImportResults, the members it can call.
            this.controller.BindView(this);
        }

        public string Title
        {
            set
            {
                TitleContent = value;
            }
        }

        public string ColName
        {
            set
            {
                ColNameContent = value;
            }
        }

        public List<DeviceImportResultModel> DeviceDatas
        {
            get
            {
                return deviceDatas;
            }
            set
            {
                deviceDatas = value;
                OnPropertyChanged("DeviceDatas");
            }
        }

        public string TitleContent
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("TitleContent");
            }
        }

        public string ColNameContent
        {
            get { return colName; }
            set
            {
                colName = value;
                OnPropertyChanged("ColNameContent");
            }
        }

        public Visibility IconEmptyVisibility
        {
            get
            {
                return iconEmptyVisibility;
            }
            set
            {
                iconEmptyVisibility = value;
                OnPropertyChanged("IconEmptyVisibility");
            }
        }

        public ICommand LoadCommand
        {
            get
            {
                // A new command object is created on each get, and every one of them runs LoadData
                // on the same controller.
                return new DelegateCommand(obj =>
                {
                    controller.LoadData();
                });
            }
        }

        public List<DeviceImportResultVO> DeviceImportResults
        {
            set
            {
                // The old list is replaced, not cleared, so rows from an earlier load never mix
                // with this one.
                deviceDatas = new List<DeviceImportResultModel>();
                // With an empty input, the empty icon is shown and DeviceDatas is set to an empty
                // list.
                if (value.Count > 0)
                {
                    IconEmptyVisibility = Visibility.Collapsed;
                    value.ForEach(a =>
                    {
                        // Index is read before the add, so rows are numbered from 1: the third
                        // result gets Index 3.
                        deviceDatas.Add(new DeviceImportResultModel()
                        {
                            Index = deviceDatas.Count + 1,
                            Name = a.Name,
                            DeviceModel = a.DeviceModel,
                            DeviceSerinumber = a.DeviceSerinumber,
                            IsSuccess = a.IsSuccess,
                            ResultContent = a.IsSuccess ? LanguageUtil.GetLanguageStr("ResSucess") : LanguageUtil.GetLanguageStr("ResFaild"),
                            ResultMessage = a.ResultMessage,
                            ResultColor = a.IsSuccess ? new SolidColorBrush(Colors.Green) : new SolidColorBrush(Colors.Red)
                        });
                    });
                }
                else
                {
                    IconEmptyVisibility = Visibility.Visible;
                }

                // Assigning through the property raises the DeviceDatas notification once, after
                // all rows are built; the field writes above raise nothing.
                DeviceDatas = deviceDatas;
            }
        }
    }
}
