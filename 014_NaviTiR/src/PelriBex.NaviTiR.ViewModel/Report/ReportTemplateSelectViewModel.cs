/*
 * Drives a report-template image view. After the constructor binds the controller, LoadCommand
 * asks it to load data, and incoming values arrive through the write-only Title and
 * TemplateImageList. The title goes into the bindable TitleContent, while the image list is passed
 * straight to the view and not kept here. EnlargeCommand and NarrowCommand hold no state and just
 * call the view's Enlarge and Narrow.
 */
using PelriBex.Navitir.Controller.Report;
using PelriBex.Navitir.Controller.VO.Report;
using PelriBex.Navitir.Controller.ViewModel.Report;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Report.Model;
using PelriBex.NaviTiR.ViewModel.Report.Notice;
using System.Collections.Generic;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Report
{
    public class ReportTemplateSelectViewModel : BaseViewModel, IReportTemplateSelectViewModel
    {
        private ReportTemplateViewController controller;
        private IReportTemplateSelectNotice viewNotice;

        private string titleContent;
        public ReportTemplateSelectViewModel(ReportTemplateViewController controller, IReportTemplateSelectNotice viewNotice)
        {
            this.controller = controller;
            this.viewNotice = viewNotice;
            controller.BindView(this);
        }

        public string Title
        {
            set { this.TitleContent = value; }
        }

        /// <summary>
        /// Not stored: each assignment goes straight to the view through SetImageList.
        /// </summary>
        public List<string> TemplateImageList
        {
            set
            {
                viewNotice.SetImageList(value);
            }
        }

        public string TitleContent
        {
            get { return titleContent; }
            set
            {
                titleContent = value;
                OnPropertyChanged("TitleContent");
            }
        }

        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    controller.LoadData();
                });
            }
        }
        public ICommand EnlargeCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                   viewNotice.Enlarge();
                });
            }
        }
        public ICommand NarrowCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    viewNotice.Narrow();
                });
            }
        }

    }
}
