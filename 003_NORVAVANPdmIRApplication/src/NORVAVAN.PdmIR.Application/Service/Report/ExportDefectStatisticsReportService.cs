/*
 * Writes per test point defect statistics to an Excel file. Export builds a DataTable from the
 * column name array, adds a row of localized header texts, then one row per DTO, wraps the table
 * in a DataSet and hands it to ExcelHelper. Any exception inside the write becomes a failed result
 * with a localized message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Helper;
using NORVAVAN.PdmIR.Application.DTO;

namespace NORVAVAN.PdmIR.Application.Service.Report
{
    public class ExportDefectStatisticsReportService
    {
        /// <summary>
        /// Internal column keys; index 0, "ID", is skipped by every loop, so the table gets eight
        /// columns from "Bay" to "NormalCount".
        /// </summary>
        private static readonly string[] DEFECT_STATISTICS_REPORT_COLUMN_NAMES =
         {
            "ID",
            "Bay",
            "Devcie",
            "TestPointName",
            "EmergencyDefectCount", 
            "CriticalDefectCount",
            "GeneralDefectCount",
            "AttentionCount",
            "NormalCount"
        };

        /// <summary>
        /// Localized header texts matched to the column names by index; entry 0 is never written.
        /// </summary>
        private static readonly string[] DEFECT_STATISTICS_REPORT_COLUMN_HEADERS =
         {
            LanguageUtil.GetLanguageStr("ResInspectID"),
            LanguageUtil.GetLanguageStr("ResRegion"),
            LanguageUtil.GetLanguageStr("ResDevice"),
            LanguageUtil.GetLanguageStr("ResInspectPoint"),
            LanguageUtil.GetLanguageStr("ResEmergentCount"), 
            LanguageUtil.GetLanguageStr("ResCriticalCount"),
            LanguageUtil.GetLanguageStr("ResGeneralCount"),
            LanguageUtil.GetLanguageStr("ResAttentionCount"),
            LanguageUtil.GetLanguageStr("ResNormalCount")
        };

        public AppServiceResult Export(List<TestPointDefectDTO> testPointDefectDTOs, string filePath)
        {
            // Created outside the try block, so an exception from the FileInfo constructor reaches
            // the caller instead of becoming a failed result.
            FileInfo file = new FileInfo(filePath);

            try
            {
                DataTable dataTable = new DataTable();

                for (int i = 1; i < DEFECT_STATISTICS_REPORT_COLUMN_NAMES.Length; i++)
                {
                    dataTable.Columns.Add(DEFECT_STATISTICS_REPORT_COLUMN_NAMES[i]);
                }

                // The headers are written as an ordinary data row, so they become the first row of
                // the table.
                DataRow dr = dataTable.NewRow();

                for (int i = 1; i < DEFECT_STATISTICS_REPORT_COLUMN_NAMES.Length; i++)
                {
                    dr[DEFECT_STATISTICS_REPORT_COLUMN_NAMES[i]] = DEFECT_STATISTICS_REPORT_COLUMN_HEADERS[i];
                }
                dataTable.Rows.Add(dr);

                // An empty list yields a table with only the header row; two DTOs give three rows.
                // The integer counts are stored as text because columns added by name default to
                // string.
                testPointDefectDTOs.ForEach((tp) =>
                {
                    dr = dataTable.NewRow();

                    dr[DEFECT_STATISTICS_REPORT_COLUMN_NAMES[1]] = tp.Bay;
                    dr[DEFECT_STATISTICS_REPORT_COLUMN_NAMES[2]] = tp.Equipment;
                    dr[DEFECT_STATISTICS_REPORT_COLUMN_NAMES[3]] = tp.Part;
                    dr[DEFECT_STATISTICS_REPORT_COLUMN_NAMES[4]] = tp.EmergencyDefectCount;
                    dr[DEFECT_STATISTICS_REPORT_COLUMN_NAMES[5]] = tp.CriticalDefectCount;
                    dr[DEFECT_STATISTICS_REPORT_COLUMN_NAMES[6]] = tp.GeneralDefectCount;
                    dr[DEFECT_STATISTICS_REPORT_COLUMN_NAMES[7]] = tp.AttentionCount;
                    dr[DEFECT_STATISTICS_REPORT_COLUMN_NAMES[8]] = tp.NormalCount;
                    dataTable.Rows.Add(dr);
                });

                DataSet ds = new DataSet();
                ds.Tables.Add(dataTable);
                ExcelHelper.WriteExcel(file, ds, 1);
            }
            catch (System.Exception e)
            {
                // The exception message replaces the "{0}" placeholder in the localized error
                // text.
                return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResWriteExcelError").Replace("{0}", e.Message));
            }

            return AppServiceResult.Successed();
        }
    }
}
