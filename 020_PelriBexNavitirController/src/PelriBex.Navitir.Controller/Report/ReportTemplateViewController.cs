/*
 * Shows one report template in a selection view. The template DTO is given at construction and the
 * view is bound with BindView; LoadData then copies the template's name and its images into the
 * view.
 */
using PelriBex.Navitir.Controller.ViewModel.Report;
using NORVAVAN.PdmIR.Application.DTO;
using System.Linq;

namespace PelriBex.Navitir.Controller.Report
{
    public class ReportTemplateViewController
    {
        private IReportTemplateSelectViewModel view;
        private ReportTemplateDTO reportTemplateDTO;
        public ReportTemplateViewController(ReportTemplateDTO reportTemplateDTO)
        {
            this.reportTemplateDTO = reportTemplateDTO;
        }

        public void BindView(IReportTemplateSelectViewModel view)
        {
            this.view = view;
        }

        public void LoadData()
        {
            view.Title = reportTemplateDTO.Name;
            view.TemplateImageList = reportTemplateDTO.Images.ToList();
        }
    }
}
