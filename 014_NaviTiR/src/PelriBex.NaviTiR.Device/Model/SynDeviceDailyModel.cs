/*
 * Carries the display state of one device during a daily inspection sync: identity fields (index,
 * ID, name, serial number, model), a progress pair, start and finish flags, message texts and a
 * status brush. Every setter stores the value and raises a change notification named after the
 * property, so a bound row updates as the sync code changes it. The constructor starts the
 * progress pair at 0 of 100.
 */
using System;
using System.Windows.Media;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.Device.Model
{
    /// <summary>
    /// 设备当检实体类
    /// </summary>
    public class SynDeviceDailyModel : BaseViewModel
    {
        /// <summary>
        /// 设备当前实体类
        /// </summary>
        public SynDeviceDailyModel()
        {
            // These go through the properties, not the fields, so the starting state of 0 done out
            // of 100 raises notifications; with the default total, a completed count of 40 stands
            // for 40 of 100.
            ComplateValue = 0;
            TotalValue = 100;
        }

        private int index;

        public int Index
        {
            get { return index; }
            set
            {
                index = value;
                OnPropertyChanged("Index");
            }
        }

        private string id;

        public string ID
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("ID");
            }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        private string deviceSerialNumber;

        public string DeviceSerialNumber
        {
            get { return deviceSerialNumber; }
            set
            {
                deviceSerialNumber = value;
                OnPropertyChanged("DeviceSerialNumber");
            }
        }

        private string deviceModel;

        public string DeviceModel
        {
            get { return deviceModel; }
            set
            {
                deviceModel = value;
                OnPropertyChanged("DeviceModel");
            }
        }

        private int complateValue;

        /// <summary>
        /// Stored as given with no range check, so a value below zero or above TotalValue is kept
        /// unchanged; any limit has to be applied by the caller.
        /// </summary>
        public int ComplateValue
        {
            get { return complateValue; }
            set
            {
                complateValue = value;
                OnPropertyChanged("ComplateValue");
            }
        }

        private int totalValue;

        /// <summary>
        /// Defaults to 100 from the constructor; it is not guarded against zero, so any code that
        /// divides by it must handle that case itself.
        /// </summary>
        public int TotalValue
        {
            get { return totalValue; }
            set
            {
                totalValue = value;
                OnPropertyChanged("TotalValue");
            }
        }

        private bool isBegin;

        /// <summary>
        /// IsBegin and IsComplate are independent flags; nothing here clears one when the other is
        /// set, so both can be true at once.
        /// </summary>
        public bool IsBegin
        {
            get { return isBegin; }
            set
            {
                isBegin = value;
                OnPropertyChanged("IsBegin");
            }
        }

        private bool isComplate;

        public bool IsComplate
        {
            get { return isComplate; }
            set
            {
                isComplate = value;
                OnPropertyChanged("IsComplate");
            }
        }

        private string message;

        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                OnPropertyChanged("Message");
            }
        }

        private string tipMessage;

        public string TipMessage
        {
            get { return tipMessage; }
            set
            {
                tipMessage = value;
                OnPropertyChanged("TipMessage");
            }
        }

        private SolidColorBrush statusColor;

        /// <summary>
        /// Holds a WPF brush object rather than a colour value, so the view can bind to it
        /// directly.
        /// </summary>
        public SolidColorBrush StatusColor
        {
            get { return statusColor; }
            set
            {
                statusColor = value;
                OnPropertyChanged("StatusColor");
            }
        }

        private string processTipMessage;

        public string ProcessTipMessage
        {
            get { return processTipMessage; }
            set
            {
                processTipMessage = value;
                OnPropertyChanged("ProcessTipMessage");
            }
        }

    }
}
