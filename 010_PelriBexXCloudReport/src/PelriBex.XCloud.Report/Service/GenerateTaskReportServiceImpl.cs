/*
 * Builds a task Word report through the same steps as the point-inspection service, with
 * ReportTaskConverter producing the ReportData. Each template file is rendered into a per-run
 * ephemeral folder, the outputs are merged, the header/footer is applied and the result is copied
 * to the save path. Any failed step returns a failed Result.
 */
namespace PelriBex.XCloud.Report.Service
{
    using PelriBex.XCloud.Report.Converter;
    using PelriBex.XCloud.Report.Model;
    using PelriBex.XCloud.Report.WordUtils;
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Report.Entity;
    using NORVAVAN.PdmIR.Domain.Report.Service;
    using System;
    using System.Collections.Generic;
    using System.IO;
    /// <summary>
    /// 生成任务报表的 服务
    /// </summary>
    public class GenerateTaskReportServiceImpl : IGenerateTaskReportService
    {
        public Result GenerateReport(NORVAVAN.PdmIR.Domain.Report.Entity.TaskReport report,PelriBex.Utils.IR.TemperatureConverter temperatureConverter)
        {
            // The converter maps the task request and its temperature converter into ReportData;
            // LoadOtherData must then run before DataExtract reads the derived properties.
            var reportData = ReportTaskConverter.ToReportData(report, temperatureConverter);
            reportData.LoadOtherData();
            DataExtract dataExtract = new DataExtract(reportData);

            // A per-run folder under ephemeral storage, named from the current time.
            string tmpPath = Path.Combine(PelriBex.Navitir.Storage.DiskEphemeralStorageProvider.Instance.GetReportTemplateEphemeralStorage(), TypeConversion.AsDateToTicks(DateTime.Now));
            ReportWord reportWord = null;
            List<string> filelists = new List<string>();
            // Render order is cover, data, last, then header/footer; null groups are skipped.
            if (report.Template.CoverTemplates != null)
                filelists.AddRange(report.Template.CoverTemplates);
            if (report.Template.DataTemplates != null)
                filelists.AddRange(report.Template.DataTemplates);
            if (report.Template.LastTemplates != null)
                filelists.AddRange(report.Template.LastTemplates);
            if (report.Template.HearderFooter != null)
                filelists.Add(report.Template.HearderFooter);
            Dictionary<string, string> dictPath = new Dictionary<string, string>();
            foreach (var fileTemplate in filelists)
            {
                string outPath = Path.Combine(tmpPath, Path.GetFileName(fileTemplate));
                reportWord = new ReportWord(fileTemplate, outPath, dataExtract);
                List<string> filePaths = reportWord.Save();
                // A template that produces no file fails the whole report immediately.
                if (filePaths.Count <= 0)
                {
                    return new Result(false);
                }
                // Maps each output path to its source template; a repeated output path makes
                // Dictionary.Add throw.
                filePaths.ForEach(filePath => { dictPath.Add(filePath, fileTemplate); });
            }

            string multipleFilePath = Path.Combine(tmpPath, "合并后的Word.docx");
            // The ReportWord from the last loop pass merges all collected outputs.
            if (reportWord.MegerWord(dictPath, multipleFilePath))
            {
                try
                {
                    // Exceptions from the header/footer step or the copy are printed and end in
                    // the failed Result below.
                    WordHelperOpenXml.AddHeaderFooter(report.Template.HearderFooter, multipleFilePath);
                    File.Copy(multipleFilePath, report.SaveFilePath, true);
                    return Result.SuccessResult();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
                finally
                {
                    // Runs on success too and removes only the folder of the first output file.
                    foreach (KeyValuePair<string, string> temp in dictPath)
                    {
                        Directory.Delete(Path.GetDirectoryName(temp.Key), true);
                        break;
                    }
                }
            }

            return new Result(false);
        }
    }
}
