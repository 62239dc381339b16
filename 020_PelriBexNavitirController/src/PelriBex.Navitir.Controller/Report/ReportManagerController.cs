/*
 * Generates reports for one ledger and inspection point over a time range, using report type 2.
 * Both generation methods build the same request from the selected template, the output path
 * chosen in the view and the stored IDs and range. They differ only in which service call they
 * make, and on success Explorer is opened on the output path.
 */
using NORVAVAN.PdmIR.Application.Report.Request;
using NORVAVAN.PdmIR.Application.Report.Service;
using PelriBex.Navitir.Types;
using System;
using System.Diagnostics;

namespace PelriBex.Navitir.Controller.Report
{
    public class ReportManagerController: ReportManagerBaseController
    {
        private string ledgerID;
        private string pointID;
        private QueryTime queryTime;
        public ReportManagerController(string ledgerID, string pointID, QueryTime queryTime) : base(2)
        {
            this.ledgerID = ledgerID;
            this.pointID = pointID;
            this.queryTime = queryTime;
        }
        public override void GerenateReport()
        {
            // A null range is replaced by MinValue to MaxValue, so the request covers all dates.
            // The replacement is stored in the field, so later calls reuse it too.
            if (queryTime == null)
            {
                queryTime = new QueryTime(DateTime.MinValue, DateTime.MaxValue);
            }
            var request = new InspectionPointReportRequest(view.SelectReportTemplateVO.Key, view.SelectedPath, ledgerID, pointID, queryTime);
            if (generateReportService.GenerateReport(request).IsSuccess)
            {
                try
                {
                    // Any exception from starting Explorer is caught and ignored, so a report that
                    // was generated is not treated as failed.
                    Process.Start("explorer.exe", view.SelectedPath);
                }
                catch
                {

                }
            }
        }
        public override void GerenateReportOrder()
        {
            if (queryTime == null)
            {
                queryTime = new QueryTime(DateTime.MinValue, DateTime.MaxValue);
            }
            var request = new InspectionPointReportRequest(view.SelectReportTemplateVO.Key, view.SelectedPath, ledgerID, pointID, queryTime);
            if (generateReportService.GenerateReportOrder(request).IsSuccess)
            {
                try
                {
                    Process.Start("explorer.exe", view.SelectedPath);
                }
                catch
                {

                }
            }
        }
    }
}
