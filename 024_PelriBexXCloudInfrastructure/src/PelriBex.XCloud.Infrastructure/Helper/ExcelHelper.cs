/*
 * Reads and writes Excel workbooks through EPPlus by mapping a header row to object properties.
 * CheckExcel and ReadExcel both open the first worksheet and call ReadHeader on the row just above
 * startRow, which builds a map from header text to column number. CheckExcel tests that every key
 * of columnMap appears in that map. ReadExcel uses the matching columns to fill one T for each
 * data row that is not blank. WriteExcel works the other way, writing each DataTable of a DataSet
 * into its own worksheet without a header row. Rows and columns are 1-based throughout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using OfficeOpenXml;

namespace PelriBex.XCloud.Infrastructure.Helper
{
    /// <summary>
    /// Excel读写（EPPlus）。行号从1开始；表头在 startRow 的上一行，数据从 startRow 开始
    /// </summary>
    public static class ExcelHelper
    {
        /// <summary>
        /// 检查第一个工作表的表头（startRow-1行）是否含有 columnMap 的全部列名
        /// </summary>
        /// <param name="path">Excel文件</param>
        /// <param name="startRow">数据开始行</param>
        /// <param name="columnMap">列名 → 属性名</param>
        public static bool CheckExcel(string path, int startRow, Dictionary<string, string> columnMap)
        {
            using (ExcelPackage package = new ExcelPackage(new FileInfo(path)))
            {
                ExcelWorksheet sheet = package.Workbook.Worksheets.FirstOrDefault();
                // Dimension is null for a worksheet with no cells. Returning here treats an empty
                // first sheet as a failed check and keeps ReadHeader from reading End.Column on
                // it.
                if (sheet == null || sheet.Dimension == null)
                {
                    return false;
                }
                // With startRow 1 the header row is 0, so ReadHeader returns an empty map and the
                // check passes only when columnMap is empty.
                Dictionary<string, int> header = ReadHeader(sheet, startRow - 1);
                return columnMap.Keys.All(header.ContainsKey);
            }
        }

        /// <summary>
        /// 读取第一个工作表 startRow 起的数据行，按 columnMap 把各列写入T的属性（空单元格的字符串属性为""）；整行为空的跳过
        /// </summary>
        public static List<T> ReadExcel<T>(string path, int startRow, Dictionary<string, string> columnMap) where T : new()
        {
            List<T> list = new List<T>();
            using (ExcelPackage package = new ExcelPackage(new FileInfo(path)))
            {
                ExcelWorksheet sheet = package.Workbook.Worksheets.FirstOrDefault();
                if (sheet == null || sheet.Dimension == null)
                {
                    return list;
                }
                Dictionary<string, int> header = ReadHeader(sheet, startRow - 1);
                // Keeps a mapping only when its header text was found and its property name exists
                // on T with a setter. Other mappings are dropped without error. For example, the
                // map {"Name"->"Name","Age"->"Years"} on a type with no Years property keeps just
                // the Name column.
                var columns = columnMap.Where(c => header.ContainsKey(c.Key))
                    .Select(c => new { Column = header[c.Key], Property = typeof(T).GetProperty(c.Value) })
                    .Where(c => c.Property != null && c.Property.CanWrite).ToList();
                // Rows are read up to the last used row of the sheet, so Dimension bounds the
                // loop.
                for (int row = startRow; row <= sheet.Dimension.End.Row; row++)
                {
                    var values = columns.Select(c => new { c.Property, Text = sheet.Cells[row, c.Column].Text?.Trim() }).ToList();
                    // A row is skipped when all of its mapped cells are blank or whitespace;
                    // unmapped columns are not looked at.
                    if (values.All(v => string.IsNullOrEmpty(v.Text)))
                    {
                        continue;
                    }
                    T item = new T();
                    // Blank cells are skipped for non-string properties, so those properties keep
                    // their defaults. String properties always receive the trimmed text, which is
                    // "" for a blank cell.
                    foreach (var v in values.Where(v => !string.IsNullOrEmpty(v.Text) || v.Property.PropertyType == typeof(string)))
                    {
                        // Unwraps Nullable<T> so that Convert.ChangeType targets the underlying
                        // type. Text that cannot be converted, such as "abc" into an int, throws a
                        // FormatException out of ReadExcel.
                        Type type = Nullable.GetUnderlyingType(v.Property.PropertyType) ?? v.Property.PropertyType;
                        v.Property.SetValue(item, Convert.ChangeType(v.Text, type));
                    }
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// DataSet 的每个表写为一个工作表，从 startRow 行第1列开始写各行（不写列名）；已有文件被覆盖
        /// </summary>
        public static void WriteExcel(FileInfo file, DataSet ds, int startRow)
        {
            // The file is deleted first so that EPPlus creates a new package instead of opening
            // the existing workbook and adding sheets to it.
            if (file.Exists)
            {
                file.Delete();
            }
            using (ExcelPackage package = new ExcelPackage(file))
            {
                foreach (DataTable table in ds.Tables)
                {
                    // An unnamed table is named "Sheet" plus the next sheet position. For example,
                    // the third worksheet added becomes "Sheet3".
                    string name = string.IsNullOrEmpty(table.TableName) ? "Sheet" + (package.Workbook.Worksheets.Count + 1) : table.TableName;
                    ExcelWorksheet sheet = package.Workbook.Worksheets.Add(name);
                    for (int r = 0; r < table.Rows.Count; r++)
                    {
                        for (int c = 0; c < table.Columns.Count; c++)
                        {
                            object value = table.Rows[r][c];
                            // DataRow r, column c is written to cell (startRow + r, c + 1). With
                            // startRow 2, the first data row fills row 2 starting at column A.
                            // DBNull becomes an empty cell.
                            sheet.Cells[startRow + r, c + 1].Value = value == DBNull.Value ? null : value;
                        }
                    }
                }
                package.Save();
            }
        }

        /// <summary>
        /// 表头：列名 → 列号
        /// </summary>
        private static Dictionary<string, int> ReadHeader(ExcelWorksheet sheet, int headerRow)
        {
            Dictionary<string, int> header = new Dictionary<string, int>();
            // A 1-based sheet has no row below 1, so an empty map is returned.
            if (headerRow < 1)
            {
                return header;
            }
            for (int col = 1; col <= sheet.Dimension.End.Column; col++)
            {
                string text = sheet.Cells[headerRow, col].Text?.Trim();
                // Blank header cells are ignored. When header text repeats, the leftmost column
                // keeps the name.
                if (!string.IsNullOrEmpty(text) && !header.ContainsKey(text))
                {
                    header.Add(text, col);
                }
            }
            return header;
        }
    }
}
