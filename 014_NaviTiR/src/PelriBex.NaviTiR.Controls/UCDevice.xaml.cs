/*
 * Renders one device tile with a model, a serial number, icons, an optional check box and a
 * loading or status image, and binds its XAML to itself through DataContext. A left press raises
 * OnClickEvent, flips IsChecked and then raises OnCheckedChangedEvent. A double click raises
 * OnDoubleClickEvent, which a containing list relays. Setting DeviceModel or SerialNumber keeps
 * the full text and derives a shortened display text plus a tooltip holding the full value. Start,
 * Stop, SetImage and HideImage switch the loading visibility and the pbStatus image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PelriBex.Navitir.BaseUIV2.Controls;
using NORVAVAN.PdmIR.Application.Device.ValObject;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using System.Windows.Media.Effects;
using System.ComponentModel;
using PelriBex.NaviTiR.Utils;

namespace PelriBex.NaviTiR.Controls
{
    /// <summary>
    /// UCDevice.xaml 的交互逻辑
    /// </summary>
    public partial class UCDevice : UserControl, INotifyPropertyChanged
    {
        Visibility deviceValidVisb = Visibility.Collapsed;
        Visibility checkBoxVisb = Visibility.Collapsed;
        ImageSource deviceIcon;
        ImageSource connectTypeIcon;
        string deviceModel;
        string deviceModelShow;
        string serialNumber;
        string serialNumberShow;
        bool isChecked;
        Visibility loadingVisibility = Visibility.Collapsed;
        public event EventHandler OnClickEvent;
        public event EventHandler OnDoubleClickEvent;
        public event EventHandler OnCheckedChangedEvent;

        public UCDevice()
        {
            InitializeComponent();
            // Any exception thrown while wiring these handlers is swallowed, which leaves the tile
            // without them.
            try
            {
                this.DataContext = this;
                this.MouseLeftButtonDown += LblModel_MouseLeftButtonDown;
                this.MouseDoubleClick += LblModel_MouseDoubleClick;
                this.PreviewMouseDoubleClick += UCDevice_PreviewMouseDoubleClick;
                cBox.DisableAutoChecked = true;
            }
            catch
            {
            }
        }

        private void UCDevice_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Order matters. OnClickEvent sees the old check state, while OnCheckedChangedEvent fires
        /// after the toggle and sees the new one. Every left press toggles the state, even while
        /// the check box is hidden.
        /// </summary>
        private void LblModel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (OnClickEvent != null)
                OnClickEvent(this, e);

            IsChecked = !IsChecked;

            if (OnCheckedChangedEvent != null)
                OnCheckedChangedEvent(this, e);
        }

        private void LblModel_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (OnDoubleClickEvent != null)
                OnDoubleClickEvent(this, e);
        }

        #region Model

        public event PropertyChangedEventHandler PropertyChanged;

        public ImageSource DeviceIcon
        {
            get
            {
                return deviceIcon;
            }
            set
            {
                deviceIcon = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DeviceIcon"));
                }
            }
        }

        public ImageSource ConnectTypeIcon
        {
            get
            {
                return connectTypeIcon;
            }
            set
            {
                connectTypeIcon = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ConnectTypeIcon"));
                }
            }
        }

        /// <summary>
        /// Boolean view of DeviceValidVisb: true maps to Visible and false to Collapsed. The setter
        /// goes through DeviceValidVisb, so bindings are notified.
        /// </summary>
        public bool DeviceValid
        {
            get
            {
                return deviceValidVisb == Visibility.Visible;
            }
            set
            {
                if (value)
                    DeviceValidVisb = Visibility.Visible;
                else
                    DeviceValidVisb = Visibility.Collapsed;
            }
        }

        public Visibility DeviceValidVisb
        {
            get
            {
                return deviceValidVisb;
            }
            set
            {
                deviceValidVisb = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DeviceValidVisb"));
                }
            }
        }

        /// <summary>
        /// Keeps the untruncated model and pushes it through DeviceModelShow, which derives the
        /// display text and the tooltip.
        /// </summary>
        public string DeviceModel
        {
            get
            {
                return deviceModel;
            }
            set
            {
                deviceModel = value;
                DeviceModelShow = value;
            }
        }

        public string DeviceModelShow
        {
            get
            {
                return deviceModelShow;
            }
            set
            {
                deviceModelShow = value;
                // Text longer than 18 characters is cut to its first 16 plus " ...". A
                // 20-character model therefore becomes 16 characters and " ...", while 18
                // characters or fewer pass unchanged.
                if (deviceModelShow.Length > 18)
                {
                    deviceModelShow = deviceModelShow.Substring(0, 16) + " ...";
                }

                // The tooltip receives the full value, not the shortened one.
                lblModel.ToolTip = value;

                // The change is announced under the name DeviceModel.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DeviceModel"));
                }
            }
        }

        public string SerialNumber
        {
            get
            {
                return serialNumber;
            }
            set
            {
                serialNumber = value;
                SerialNumberShow = value;
            }
        }

        public string SerialNumberShow
        {
            get
            {
                return serialNumberShow;
            }
            set
            {
                serialNumberShow = value;
                // The display limit is 14 characters, or 10 when the application language is
                // Vietnamese. Longer serials keep len minus 2 characters plus " ...". In the
                // default case a 16-character serial shows 12 characters and " ..."; in Vietnamese
                // a 12-character serial shows 8.
                int len = 14;
                if (AppConstant.LanguageType == SystemLanguageType.Vietnamese)
                {
                    len = 10;
                }
                if (serialNumberShow.Length > len)
                {
                    serialNumberShow = serialNumberShow.Substring(0, len - 2) + " ...";

                }

                // The full serial goes into the tooltip. SerialNumber itself also keeps the full
                // serial, and that is what UCDeviceViewList compares when it looks devices up.
                lblSerialNumber.ToolTip = value;
                // Announced as SerialNumber, not SerialNumberShow.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SerialNumber"));
                }
            }
        }

        /// <summary>
        /// Writes checkBoxVisb directly instead of going through CheckBoxVisb, so this setter
        /// raises no PropertyChanged.
        /// </summary>
        public bool CheckBoxVisible
        {
            get
            {
                return checkBoxVisb == Visibility.Visible;
            }
            set
            {
                if (value)
                    checkBoxVisb = Visibility.Visible;
                else
                    checkBoxVisb = Visibility.Collapsed;
            }
        }

        public Visibility CheckBoxVisb
        {
            get
            {
                return checkBoxVisb;
            }
            set
            {
                checkBoxVisb = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CheckBoxVisb"));
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged even when the value is unchanged; the list control sets this to
        /// clear other tiles in single-selection mode.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
                }
            }
        }

        public Visibility LoadingVisibility
        {
            get
            {
                return loadingVisibility;
            }
            set
            {
                loadingVisibility = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("LoadingVisibility"));
                }
            }
        }

        #endregion

        /// <summary>
        /// 开始加载图片
        /// </summary>
        public void Start()
        {
            // Puts the tile into its loading state: loading is visible and the status image stays
            // hidden until SetImage shows it again.
            LoadingVisibility = Visibility.Visible;
            pbStatus.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 加载图片完成
        /// </summary>
        public void Stop()
        {
            // Only collapses the loading state; pbStatus keeps whatever visibility Start or
            // SetImage left it with.
            LoadingVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 加载图片
        /// </summary>
        public void SetImage(ImageSource image = null)
        {
            // Switches from the loading picture to the status picture. With no argument the
            // previous pbStatus source stays, so the earlier image is shown again.
            pbLoading.Visibility = Visibility.Collapsed;
            pbStatus.Visibility = Visibility.Visible;
            if (image != null)
            {
                pbStatus.Source = image;
            }
        }

        public void HideImage()
        {
            // Same as Stop: the status image is not touched.
            this.Stop();
        }
    }
}
