/*
 * Bindable row describing how the import of one device turned out: identifying fields, a success
 * flag, result texts and a brush for colouring the result. Each setter stores the value and raises
 * a property-change notification under the property's own name, so bound cells refresh.
 */
using System;
using System.Windows.Media;

namespace NaviTiR.ViewModel.Device.Model
{
    public class DeviceImportResultModel : PelriBex.NaviTiR.Base.BaseViewModel
    {
        private int index;
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
                // The string passed must equal the property name exactly, or bindings on that
                // property go stale. The notification is raised on every set, even when the value
                // has not changed.
                OnPropertyChanged("Index");
            }
        }

        private string deviceModel;
        public string DeviceModel
        {
            get
            {
                return deviceModel;
            }
            set
            {
                deviceModel = value;
                OnPropertyChanged("DeviceModel");
            }
        }

        private string deviceSerinumber;
        public string DeviceSerinumber
        {
            get
            {
                return deviceSerinumber;
            }
            set
            {
                deviceSerinumber = value;
                OnPropertyChanged("DeviceSerinumber");
            }
        }

        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Set separately from ResultColor; nothing in this class keeps the flag and the brush in
        /// agreement.
        /// </summary>
        bool isSuccess;
        public bool IsSuccess
        {
            get
            {
                return isSuccess;
            }
            set
            {
                isSuccess = value;
                OnPropertyChanged("IsSuccess");
            }
        }

        private string resultContent;
        public string ResultContent
        {
            get
            {
                return resultContent;
            }
            set
            {
                resultContent = value;
                OnPropertyChanged("ResultContent");
            }
        }

        private string resultMessage;
        public string ResultMessage
        {
            get
            {
                return resultMessage;
            }
            set
            {
                resultMessage = value;
                OnPropertyChanged("ResultMessage");
            }
        }

        /// <summary>
        /// A ready brush rather than a colour, so a binding can use it as a foreground or
        /// background without a converter.
        /// </summary>
        private SolidColorBrush resultColor;
        public SolidColorBrush ResultColor
        {
            get { return resultColor; }
            set 
            { 
                resultColor = value;
                OnPropertyChanged("ResultColor");
            }
        }
    }
}
