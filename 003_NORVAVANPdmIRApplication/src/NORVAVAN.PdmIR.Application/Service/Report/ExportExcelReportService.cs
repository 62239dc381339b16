/*
 * Writes a list of objects to an Excel file. Each public property of T becomes a DataTable column
 * and each item becomes a row. The table is placed in a DataSet and passed to the Excel helper.
 * Write errors come back as a failed result that carries a localized message containing the
 * exception text.
 */
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Helper;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace NORVAVAN.PdmIR.Application.Service.Report
{
    public class ExportExcelReportService
    {
        /// <summary>
        ///     数据库中数据导出EXCLE报表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="LedgerTaskItemList"></param>
        /// <param name="exportPath"></param>
        /// <returns></returns>
        public AppServiceResult Export<T>
        (List<T> LedgerTaskItemList, string exportPath)
        {
            FileInfo file = new FileInfo(exportPath);
            // Conversion runs outside the try, so reflection errors here propagate to the caller
            // instead of becoming a failed result.
            DataTable DataFromDB = ListToDataTable(LedgerTaskItemList);
            try
            {
                DataSet ds = new DataSet();
                ds.Tables.Add(DataFromDB);
                ExcelHelper.WriteExcel(file, ds, 1);
                return AppServiceResult.Successed();
            }
            catch (System.Exception e)
            {
                // The localized template's {0} placeholder is replaced with the exception message,
                // so the user sees the underlying write error.
                return AppServiceResult.Failed(LanguageUtil.
                                                    GetLanguageStr("ResWriteExcelError").
                                                    Replace("{0}",e.Message)
                                                );
            }
        }

        /// <summary>
        ///     将list数据转化为DataTable
        /// </summary>
        /// <param name="collection"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        private DataTable ListToDataTable<T>(IEnumerable<T> collection)
        {
            var properties = typeof(T).GetProperties();
            var table = new DataTable();
            // Nullable property types are unwrapped because DataColumn does not accept
            // Nullable<T>. For example, an int? property yields an Int32 column.
            table.Columns.AddRange(properties.Select(p => new DataColumn(p.Name, System.Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType)).ToArray());
            // For an empty collection no rows are added, and the returned table holds only the
            // columns.
            if (collection.Count() > 0)
            {
                for (var i = 0; i < collection.Count(); i++)
                {
                    var array = new System.Collections.ArrayList();
                    // Values are collected in the same order as the properties array, which
                    // matches the column order built above.
                    foreach (var p in properties)
                    {
                        var t = p.GetValue(collection.ElementAt(i), null);
                        array.Add(t);
                    }
                    var v = array.ToArray();
                    // With fAcceptChanges true and no primary key on the table, each call appends
                    // a new row and marks it unchanged.
                    table.LoadDataRow(v, true);
                }
            }
            return table;
        }
    }
}
