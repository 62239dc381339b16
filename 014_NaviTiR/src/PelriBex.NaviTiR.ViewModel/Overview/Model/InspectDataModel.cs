/*
 * Describes one inspection record row for a bindable list. It carries the row's position, an
 * identifier, inspection and update dates, and the defect result. It also holds the user and
 * system defect levels, each paired with a brush, and whether a delete control shows. Every
 * property stores its field and then raises OnPropertyChanged with a literal name, so each
 * assignment refreshes its binding.
 */
using PelriBex.NaviTiR.Base;
using System;
using System.Windows;
using System.Windows.Media;

namespace PelriBex.NaviTiR.ViewModel.Overview.Model
{
    public class InspectDataModel : BaseViewModel
    {
        /// <summary>
        /// Index is a display position kept apart from ID; nothing here renumbers rows when others
        /// are removed.
        /// </summary>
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

        /// <summary>
        /// Dates are held as preformatted text; this class neither parses nor validates them, so
        /// the view shows whatever string was assigned.
        /// </summary>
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

        private string defectResult;

        public string DefectResult
        {
            get { return defectResult; }
            set
            {
                defectResult = value;
                OnPropertyChanged("DefectResult");
            }
        }

        /// <summary>
        /// Each defect string has its own brush, and setting the text does not change the color, so
        /// both must be assigned for a row's text and color to agree.
        /// </summary>
        private SolidColorBrush defectResultColor;

        public SolidColorBrush DefectResultColor
        {
            get { return defectResultColor; }
            set
            {
                defectResultColor = value;
                OnPropertyChanged("DefectResultColor");
            }
        }

        private string userdefect;

        public string UserDefect
        {
            get { return userdefect; }
            set
            {
                userdefect = value;
                OnPropertyChanged("UserDefect");
            }
        }

        private SolidColorBrush userdefectColor;

        public SolidColorBrush UserDefectColor
        {
            get { return userdefectColor; }
            set
            {
                userdefectColor = value;
                OnPropertyChanged("UserDefectColor");
            }
        }

        private string systemDefect;

        public string SystemDefect
        {
            get { return systemDefect; }
            set
            {
                systemDefect = value;
                OnPropertyChanged("SystemDefect");
            }
        }

        private SolidColorBrush systemDefectColor;

        public SolidColorBrush SystemDefectColor
        {
            get { return systemDefectColor; }
            set
            {
                systemDefectColor = value;
                OnPropertyChanged("SystemDefectColor");
            }
        }

        /// <summary>
        /// Until set, this is Visibility.Visible, the enum's zero value, so the delete control
        /// shows for a freshly created row.
        /// </summary>
        private Visibility deleteVisibility;

        public Visibility DeleteVisibility
        {
            get { return deleteVisibility; }
            set
            {
                deleteVisibility = value;
                OnPropertyChanged("DeleteVisibility");
            }
        }
    }

}
