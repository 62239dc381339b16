/*
 * Holds one row of a report template list for binding: a display index, key, name and
 * creation-date string, each raising a change notification when set. ReportManagerViewModel fills
 * these rows from ReportTemplateVO objects, numbering Index from 1, and builds a new
 * ReportTemplateVO from a row when that row is selected.
 */
using PelriBex.NaviTiR.Base;


namespace PelriBex.NaviTiR.ViewModel.Report.Model
{
    public class ReportTemplateModel : BaseViewModel
    {
        private int index;
        private string key;
        private string name;
        private string createDate;


        public int Index
        {
            get { return index; }
            set
            {
                index = value;
                OnPropertyChanged("Index");
            }
        }

        public string Key
        {
            get { return key; }
            set
            {
                key = value;
                OnPropertyChanged("Key");
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public string CreateDate
        {
            get { return createDate; }
            set
            {
                createDate = value;
                OnPropertyChanged("CreateDate");
            }
        }
    }
}
