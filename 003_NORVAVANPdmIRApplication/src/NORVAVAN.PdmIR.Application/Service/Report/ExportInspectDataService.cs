/*
 * Writes a list of inspection defect records to an Excel file through ExcelHelper as a single
 * table. The first row holds localized column titles and each following row holds one record.
 * Problems are reported as AppServiceResult failures with localized messages rather than thrown.
 */
using NORVAVAN.PdmIR.Application.DTO;
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.XCloud.Infrastructure.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace NORVAVAN.PdmIR.Application.Service.Report
{
    /// <summary>
    /// 导出巡检数据的服务程序
    /// </summary>
    public class ExportInspectDataService
    {
        /// <summary>
        /// Internal DataTable column names; position i matches position i of the header key array
        /// below, and the per-record assignments index into this array by position.
        /// </summary>
        private static readonly string[] DEFECT_STATISTICS_REPORT_COLUMN_NAMES = new string[] { "Index", "InspectDate", "UpdateDate", "DefectResult", "UserDefect", "SystemDefect" };

        private static readonly string[] DEFECT_STATISTICS_REPORT_COLUMN_HEADER_KEYS = new string[] { "ResIndex", "ResInspectTime", "ResUpdateTime", "ResDiagnosisResult", "ResUserDiagnosis", "ResSystemDiagnosis" };

        /// <summary>
        /// 导出巡检数据
        /// </summary>
        /// <param name="testPointDefectDTOs"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public AppServiceResult Export(List<InspectDataDefectDTO> testPointDefectDTOs, string filePath)
        {
            // Stops before building anything when FileUtil reports the target file as opened; the
            // message puts only the file name, not the full path, in place of {0}.
            if (FileUtil.IsFileOpened(filePath))
            {
                return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResExistFile").Replace("{0}", Path.GetFileName(filePath)));
            }
            FileInfo fileInfo = new FileInfo(filePath);

            try
            {
                // Columns are added without a type, so DataTable makes them string columns and
                // every cell is stored as text.
                DataTable dataTable = new DataTable();
                for (int i = 0; i < DEFECT_STATISTICS_REPORT_COLUMN_NAMES.Length; i++)
                    dataTable.Columns.Add(DEFECT_STATISTICS_REPORT_COLUMN_NAMES[i]);

                // The titles go into an ordinary data row, so the sheet's first row is the
                // translated header, e.g. the Index column holds the text looked up for ResIndex.
                DataRow dr = dataTable.NewRow();
                for (int i = 0; i < DEFECT_STATISTICS_REPORT_COLUMN_NAMES.Length; i++)
                    dr[DEFECT_STATISTICS_REPORT_COLUMN_NAMES[i]] = LanguageUtil.GetLanguageStr(DEFECT_STATISTICS_REPORT_COLUMN_HEADER_KEYS[i]);
                dataTable.Rows.Add(dr);
                // dr is reassigned for each record, and each row is added before the next one is
                // created; a null record list throws here and is caught below.
                testPointDefectDTOs.ForEach(tp =>
                {
                    dr = dataTable.NewRow();
                    dr[DEFECT_STATISTICS_REPORT_COLUMN_NAMES[0]] = tp.Index;
                    dr[DEFECT_STATISTICS_REPORT_COLUMN_NAMES[1]] = tp.InspectDate;
                    dr[DEFECT_STATISTICS_REPORT_COLUMN_NAMES[2]] = tp.UpdateDate;
                    dr[DEFECT_STATISTICS_REPORT_COLUMN_NAMES[3]] = tp.DefectResult;
                    dr[DEFECT_STATISTICS_REPORT_COLUMN_NAMES[4]] = tp.UserDefect;
                    dr[DEFECT_STATISTICS_REPORT_COLUMN_NAMES[5]] = tp.SystemDefect;
                    dataTable.Rows.Add(dr);
                });

                DataSet dataSet = new DataSet();
                dataSet.Tables.Add(dataTable);
                ExcelHelper.WriteExcel(fileInfo, dataSet, 1);
            }
            catch (Exception e)
            {
                // Any exception from building the table or writing the file returns the
                // ResWriteExcelError text with the exception message in place of {0}.
                return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResWriteExcelError").Replace("{0}", e.Message));
            }
            return AppServiceResult.Successed();
        }

    }

}
