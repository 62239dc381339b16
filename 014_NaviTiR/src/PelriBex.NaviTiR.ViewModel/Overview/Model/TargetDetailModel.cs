/*
 * Describes one inspected target within an inspection record. It holds the record's ID as a
 * string, the target's own integer ID and name, and its maximum and minimum temperatures. It also
 * holds the system and user defect levels, each as a DefectType plus display text, and the
 * environment in which the shot was taken. Each setter stores the value and raises
 * OnPropertyChanged with the literal property name.
 */
using PelriBex.Navitir.Types;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Overview.Model
{
    public class TargetDetailModel : BaseViewModel
    {
        /// <summary>
        /// InspectDataID is a string while ID below is an int; they are separate values and nothing
        /// here links them.
        /// </summary>
        private string inspectDataID;

        public string InspectDataID
        {
            get { return inspectDataID; }
            set
            {
                inspectDataID = value;
                OnPropertyChanged("InspectDataID");
            }
        }
        
        private int id;

        public int ID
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
        /// <summary>
        /// Max and Min are stored independently; no check keeps Min at or below Max.
        /// </summary>
        private float max;

        public float Max
        {
            get { return max; }
            set
            {
                max = value;
                OnPropertyChanged("Max");
            }
        }
        private float min;

        public float Min
        {
            get { return min; }
            set
            {
                min = value;
                OnPropertyChanged("Min");
            }
        }

        /// <summary>
        /// The DefectType and its text are set separately, so updating one leaves the other as it
        /// was.
        /// </summary>
        private DefectType systemDefectType;

        public DefectType SystemDefectType
        {
            get { return systemDefectType; }
            set
            {
                systemDefectType = value;
                OnPropertyChanged("SystemDefectType");
            }
        }

        private string systemDefectText;

        public string SystemDefectText
        {
            get { return systemDefectText; }
            set
            {
                systemDefectText = value;
                OnPropertyChanged("SystemDefectText");
            }
        }

        private DefectType userDefectType;

        public DefectType UserDefectType
        {
            get { return userDefectType; }
            set
            {
                userDefectType = value;
                OnPropertyChanged("UserDefectType");
            }
        }
        private string userDefectText;

        public string UserDefectText
        {
            get { return userDefectText; }
            set
            {
                userDefectText = value;
                OnPropertyChanged("UserDefectText");
            }
        }

        /// <summary>
        /// Replacing the whole environment object raises this notification; changing a field inside
        /// the current object notifies only through that object's own properties.
        /// </summary>
        private TargetEnvironmentModel targetEnvironment;

        public TargetEnvironmentModel TargetEnvironment
        {
            get { return targetEnvironment; }
            set
            {
                targetEnvironment = value;
                OnPropertyChanged("TargetEnvironment");
            }
        }
    }
}
