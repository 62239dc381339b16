/*
 * Builds a point-inspection Word report: converts the request into ReportData, loads its derived
 * data, and renders each template file into output files under a fresh ephemeral folder. The
 * outputs are merged into one document, the header/footer template is applied, and the result is
 * copied to the requested save path. Any failed step returns a failed Result.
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
    /// 生成点检报表的 服务
    /// </summary>
    public class GeneratePointInspectionReportServcieImpl : IGeneratePointInspectionReportServcie
    {
        public Result GenerateReport(InspectionPointReport report,PelriBex.Utils.IR.TemperatureConverter temperatureConverter)
        {
            var reportData = ReportInspectDataConverter.ToReportData(report, temperatureConverter);
            reportData.LoadOtherData();
            DataExtract dataExtract = new DataExtract(reportData);

            // 创建临时目录
            string tmpPath = Path.Combine(PelriBex.Navitir.Storage.DiskEphemeralStorageProvider.Instance.GetReportTemplateEphemeralStorage(), TypeConversion.AsDateToTicks(DateTime.Now));
            // Holds the last ReportWord built in the loop, which later performs the merge.
            ReportWord reportWord = null;

            // 获取这次生成报表所需要的所有报表模板
            List<string> filelists = new List<string>();
            ReportTemplate temps = report.Template;
            // Templates are rendered in the order cover, data, last, then header/footer; null
            // groups are skipped.
            if (temps.CoverTemplates != null)
                filelists.AddRange(temps.CoverTemplates);
            if (temps.DataTemplates != null)
                filelists.AddRange(temps.DataTemplates);
            if (temps.LastTemplates != null)
                filelists.AddRange(temps.LastTemplates);
            if (temps.HearderFooter != null)
                filelists.Add(temps.HearderFooter);

            // 遍历每个报表模板生成Word文档
            Dictionary<string, string> dictPath = new Dictionary<string, string>();
            foreach (var fileTemplate in filelists)
            {
                string outPath = Path.Combine(tmpPath, Path.GetFileName(fileTemplate));
                reportWord = new ReportWord(fileTemplate, outPath, dataExtract);
                List<string> filePaths = reportWord.Save();
                // A template that yields no output file ends the whole report at once with a
                // failed Result.
                if (filePaths.Count <= 0)
                {
                    return new Result(false);
                }
                // Keys are output paths and values their source template; Dictionary.Add throws if
                // two templates produce the same output path.
                filePaths.ForEach(filePath => { dictPath.Add(filePath, fileTemplate); });
            }

            // 合并报表模板
            string multipleFilePath = Path.Combine(tmpPath, "合并后的Word.docx");
            // Merges every file collected in dictPath into one document at multipleFilePath.
            if (reportWord.MegerWord(dictPath, multipleFilePath))
            {
                try
                {
                    WordHelperOpenXml.AddHeaderFooter(temps.HearderFooter, multipleFilePath);
                    File.Copy(multipleFilePath, report.SaveFilePath, true);
                    return Result.SuccessResult();
                }
                catch (Exception e)
                {
                    // Exceptions from the header/footer step or the copy are only written to the
                    // console and end in the failed Result below.
                    Console.WriteLine(e);
                }
                finally
                {
                    // Runs on success as well, before the return completes; it deletes only the
                    // folder of the first dictionary entry.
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
