/*
 * Holds one row of an import preview: number, point name, device name, location, import status and
 * two visibility flags. Each of these raises PropertyChanged with its property name so that
 * bindings refresh, while PointID is a plain auto-property that raises nothing.
 */
using System.Windows;
using PelriBex.NaviTiR.Base;
using PelriBex.Navitir.Types;

namespace PelriBex.NaviTiR.ViewModel.Ledger.Model
{
    public class DeviceImportVO : BaseViewModel
    {
        private int num;
        private string name;
        private string deviceName;
        private string location;
        private ImportType state;
        private Visibility addVisibility;
        private Visibility updateVisibility;

        public int Number
        {
            get { return num; }
            set
            {
                this.num = value;
                // The string passed to OnPropertyChanged must match the property name, not the
                // field name, or the binding will not refresh.
                OnPropertyChanged("Number");
            }
        }

        public string PointName
        {
            get { return name; }
            set
            {
                this.name = value;
                OnPropertyChanged("PointName");
            }
        }

        public string DeviceName
        {
            get { return deviceName; }
            set
            {
                this.deviceName = value;
                OnPropertyChanged("DeviceName");
            }
        }

        public string LocationName
        {
            get { return location; }
            set
            {
                this.location = value;
                OnPropertyChanged("LocationName");
            }
        }
        /// <summary>
        /// The status is kept in the field named state.
        /// </summary>
        public ImportType Status
        {
            get { return state; }
            set
            {
                this.state = value;
                OnPropertyChanged("Status");
            }
        }
        public Visibility AddVisibility
        {
            get { return addVisibility; }
            set
            {
                this.addVisibility = value;
                OnPropertyChanged("AddVisibility");
            }
        }
        public Visibility UpdateVisibility
        {
            get { return updateVisibility; }
            set
            {
                this.updateVisibility = value;
                OnPropertyChanged("UpdateVisibility");
            }
        }

        /// <summary>
        /// Changes made after binding raise no notification, so the view does not see them.
        /// </summary>
        public string PointID { get; set; }
    }
}
