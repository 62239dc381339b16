/*
 * Represents an inspection point row. ID and Name raise PropertyChanged when set, while
 * TemplateVisible and TemplateStatus are plain auto-properties, so changing them after binding
 * does not update the view.
 */
using System.Windows;
using PelriBex.NaviTiR.Base;
using PelriBex.Navitir.Controller.VO.Main;

namespace PelriBex.NaviTiR.ViewModel.Ledger.Model
{
    public class InspectPointVO : BaseViewModel
    {
        private string id;
        private string name;
 

        public string ID
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
                OnPropertyChanged("ID");
            }
        }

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
        /// No notification is raised here, so the value should be set before the row is bound.
        /// </summary>
        public Visibility TemplateVisible { get; set; }

        public TemplateStatus TemplateStatus { get; set; }
    }
}
