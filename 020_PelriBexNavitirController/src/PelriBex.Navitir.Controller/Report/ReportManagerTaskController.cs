/*
 * Generates one report per task ID with report type 1. Each output file name is derived from the
 * path selected in the view, and Explorer is then opened on each file that was generated.
 */
using NORVAVAN.PdmIR.Application.Report.Request;
using NORVAVAN.PdmIR.Application.Report.Service;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

namespace PelriBex.Navitir.Controller.Report
{
    public class ReportManagerTaskController : ReportManagerBaseController
    {
        private List<string> taskIDList;
        public ReportManagerTaskController(List<string> taskIDList) : base(1)
        {
            this.taskIDList = taskIDList;
        }
        public override void GerenateReport()
        {
            var outFileList = new List<string>();
            for (int i = 0; i < taskIDList.Count; i++)
            {
                // With one task the file is the selected path with its extension replaced by
                // .docx. With several, the index is appended to the base name and the selected
                // extension is kept; for example, C:\out\r.docx with two tasks gives
                // C:\out\r0.docx and C:\out\r1.docx.
                var outFile = Path.Combine(Path.GetDirectoryName(view.SelectedPath), Path.GetFileNameWithoutExtension(view.SelectedPath)) + ".docx";
                if (taskIDList.Count > 1)
                {
                    outFile = string.Format("{0}\\{1}{2}{3}", Path.GetDirectoryName(view.SelectedPath), Path.GetFileNameWithoutExtension(view.SelectedPath), i, Path.GetExtension(view.SelectedPath));
                }
                var request = new TaskReportRequest(view.SelectReportTemplateVO.Key, outFile, taskIDList[i]);
                // A task whose generation fails is skipped without a message, and only files that
                // were generated are opened.
                if (generateReportService.GenerateReport(request).IsSuccess)
                {
                    outFileList.Add(outFile);
                }
            }
            foreach (var file in outFileList)
            {
                try
                {
                    Process.Start("explorer.exe", file);
                }
                catch
                {

                }
            }
        }
        public override void GerenateReportOrder()
        {
        }
    }
}
