using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using PelriBex.Navitir.TypeConverter;

namespace NaviTiR.ViewModel.Device.Model
{
    /// <summary>
    /// Row model for picking ledger devices, with a selection flag, a display number, location,
    /// device and inspect-point names and a template status. Each of these raises a change
    /// notification when set; the point identifier does not.
    /// </summary>
    public class SelectLedgerDeviceModel : PelriBex.NaviTiR.Base.BaseViewModel
    {
        private bool isSelect;
        private int number;
        private string locationName;
        private string deviceNo;
        private string deviceName;
        private string inspectPointName;
        private TemplateStatus templateStatus;

        /// <summary>
        /// Notifies on every set, so a check box bound two-way to it and code that reads the
        /// selected rows see the same state.
        /// </summary>
        public bool IsSelect
        {
            get
            {
                return this.isSelect;
            }
            set
            {
                this.isSelect = value;
                this.OnPropertyChanged("IsSelect");
            }
        }

        /// <summary>
        /// A plain auto-property that raises no change notification, so a change made after binding
        /// does not reach the view.
        /// </summary>
        public string PointID { get; set; }

        /// <summary>
        /// Stored as given; nothing here derives it from the row's position in a list.
        /// </summary>
        public int Number
        {
            get
            {
                return this.number;
            }
            set
            {
                this.number = value;
                this.OnPropertyChanged("Number");
            }
        }

        public string LocationName
        {
            get
            {
                return this.locationName;
            }
            set
            {
                this.locationName = value;
                this.OnPropertyChanged("LocationName");
            }
        }

        public string DeviceNo
        {
            get
            {
                return this.deviceNo;
            }
            set
            {
                this.deviceNo = value;
                this.OnPropertyChanged("DeviceNo");
            }
        }

        public string DeviceName
        {
            get
            {
                return this.deviceName;
            }
            set
            {
                this.deviceName = value;
                this.OnPropertyChanged("DeviceName");
            }
        }

        public string InspectPointName
        {
            get
            {
                return this.inspectPointName;
            }
            set
            {
                this.inspectPointName = value;
                this.OnPropertyChanged("InspectPointName");
            }
        }

        /// <summary>
        /// Holds the enum value itself; turning it into display text or a colour is left to the
        /// binding.
        /// </summary>
        public TemplateStatus TemplateStatus
        {
            get
            {
                return this.templateStatus;
            }
            set
            {
                this.templateStatus = value;
                this.OnPropertyChanged("TemplateStatus");
            }
        }
    }
}
