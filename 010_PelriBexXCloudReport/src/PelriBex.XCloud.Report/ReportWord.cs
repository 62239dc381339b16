/*
 * Fills a Word template through the Xceed API held in MDocument from ReportBase. The constructor
 * indexes the template once: plain bookmarks go into ReportWordElement.ReportWordBookmarks, and
 * each table row carrying a "tb_row_" marker bookmark goes into ReportWordTables. Save then runs
 * SetContent, which walks the DataItemModel list. Items without DataItems fill every matching
 * plain bookmark through SetFieldContent. Items with DataItems fill a table: SetTableContent
 * clones its template row once per entry, and SetRowCellContent fills the cells. Both paths format
 * values the same way, and text carrying the image flag is inserted as a picture instead of text.
 */
using PelriBex.XCloud.Infrastructure.Log;
using PelriBex.XCloud.Report.Model;
using PelriBex.XCloud.Report.WordModel;
using Xceed.Words.NET;

using System;
using System.Collections.Generic;

using System.Linq;

namespace PelriBex.XCloud.Report
{
    public class ReportWord : ReportBase
    {
        /// <summary>
        /// 数据项
        /// </summary>
        List<DataItemModel> dataItems { get; set; }

        /// <summary>
        /// 报告书签元素
        /// </summary>
        ReportWordElement ReportWordElement { get; set; } 
          
        /// <summary>
        /// Word模板导出
        /// </summary>
        /// <param name="templatePath"></param>
        /// <param name="savetoPath"></param>
        /// <param name="dataItems"></param>
        public ReportWord(string templatePath, string savetoPath, List<DataItemModel> dataItems)
            : base(templatePath, savetoPath)
        { 
            // ReportWordElement has to exist before GetBookMark runs, because GetBookMark assigns
            // its bookmark and table lists.
            ReportWordElement = new ReportWordElement();
            this.dataItems = dataItems;
            // 获取书签
            GetBookMark();
        }

        /// <summary>
        /// 写保存
        /// </summary>
        public bool Save()
        {
            try
            {
                // With neither plain bookmarks nor table markers in the template there is nothing
                // to fill, so the document is not saved and false is returned.
                if (ReportWordElement.ReportWordBookmarks.Count <= 0 &&
                  ReportWordElement.ReportWordTables.Count <= 0)
                {
                    return false;
                }

                #region 插入字段内容
                // Content is written into MDocument first and then persisted by Save; an exception
                // from either step is logged below and turned into false.
                SetContent();
                //保存word文档格式
                MDocument.Save();
                return true;
                #endregion

            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("保存模板方法 Save 出错,详细错误：{0}", ex)); 
            }
            return false;
        }


        /// <summary> 
        /// 获取模板书签
        /// </summary>
        private void GetBookMark()
        {
            ////获取Word模板的书签。  
            ReportWordElement.ReportWordBookmarks = new List<ReportWordBookmark>();
            // Bookmarks whose name contains "tb_row_" belong to table rows, which the table scan
            // below and SetRowCellContent handle, so they are kept out of the plain list.
            foreach (var item in MDocument.Bookmarks)
            {
                try
                {
                    if (item.Name.Contains("tb_row_"))
                    {
                        continue;
                    }

                    // The Bookmark object itself is stored so SetFieldContent can write into it
                    // later without another lookup; an exception while reading one bookmark skips
                    // only that bookmark.
                    ReportWordElement.ReportWordBookmarks.Add(new ReportWordBookmark()
                    {
                        Name = item.Name,
                        BookMark = item
                    });
                }
                catch
                {
                    // ignored
                }
            }

            //获取Word模板的表格。
            ReportWordElement.ReportWordTables = new List<ReportWordTable>();
            // Every row of every table is searched. TableFlag stops the search within a row at its
            // first qualifying bookmark, so each row adds at most one entry, and StartRowIndex
            // records that row as the template row.
            foreach (var t in MDocument.Tables)
            {
                for (int i = 0; i < t.Rows.Count; i++)
                {
                    bool TableFlag = false;
                    for (int j = 0; j < t.Rows[i].Paragraphs.Count && !TableFlag; j++)//列
                    {
                        var bk = t.Rows[i].Paragraphs[j].GetBookmarks();
                        var bkEnumerator = bk.GetEnumerator();
                        while (bkEnumerator.MoveNext())
                        {
                            var tempbook = (Bookmark)bkEnumerator.Current;
                            if (tempbook.Name.Contains("tb_row_"))
                            {
                                // Exactly two underscores marks a table marker rather than a cell:
                                // "tb_row_Items" has two and registers table Items, while
                                // "tb_row_Items_Temp" has three and is a cell bookmark filled per
                                // row.
                                if (tempbook.Name.Count(a => a == '_') == 2)
                                {
                                    ReportWordElement.ReportWordTables.Add(new ReportWordTable
                                    {
                                        Name = tempbook.Name,
                                        StartRowIndex = i,
                                        table = t
                                    });
                                    TableFlag = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 写WORD字段内容
        /// </summary>
        private bool SetContent()
        {
            // With a null list the template is left untouched, but Save still saves it.
            if (dataItems == null)
            {
                return false;
            }
            foreach (var item in dataItems)
            {
                if (item.DataItems == null)//1、纯文本
                {
                    // FindAll returns every bookmark whose name, passed through TrimEndUnderline,
                    // equals the item name, so one value can fill several places in the document.
                    var setFieldContentList = ReportWordElement.ReportWordBookmarks?.FindAll(a => TrimEndUnderline(a.Name) == item.Name);
                    if (setFieldContentList != null && setFieldContentList.Count > 0)
                    {
                        foreach (var reportWordBookmark in setFieldContentList)
                        {
                            // 设置文本
                            SetFieldContent(reportWordBookmark.BookMark, item.Value);
                        }
                    }

                }
                else //2、列表
                {
                    // A table matches either on its full marker name or on the name with "tb_row_"
                    // removed, so item name "Items" finds marker "tb_row_Items".
                    var reportWordTable = ReportWordElement.ReportWordTables?.Find(a => a.Name ==  item.Name|| a.Name.Replace("tb_row_","") == item.Name);
                    // The start row is looked up again in MDocument rather than read from the
                    // cached entry, and the result overwrites StartRowIndex before filling.
                    int StartRowIndex = GetStartRowIndex(item.Name);
                    // Both -1 (no marker found) and 0 (marker in the first row) skip the item. A
                    // template row therefore has to come after at least one other row, such as a
                    // header.
                    if (StartRowIndex <= 0)//3、没找到
                    {
                        continue;
                    }
                    reportWordTable.StartRowIndex = StartRowIndex;

                    // 设置表格
                    SetTableContent(reportWordTable, item.DataItems, item.Name);
                }
            }
            return true;
        }

        /// <summary>
        /// 文本写入
        /// </summary>
        /// <param name="bookmark"></param>
        /// <param name="content"></param>
        private void SetFieldContent(Xceed.Words.NET.Bookmark bookmark, object content)
        {
            // Any exception is swallowed here, so one bad value does not stop the remaining items.
            try
            {
                if (bookmark == null)
                {
                    return;
                }
                string text = string.Empty;

                if (content == null)
                {
                    text = string.Empty;
                }
                else if (content.GetType() == typeof(float))
                {
                    // Only values whose exact runtime type is float or double get two decimals;
                    // for example, 36.456 becomes "36.46". DateTime uses the yyyy-MM-dd HH:mm:ss
                    // pattern, and every other type, decimal and int included, uses ToString().
                    text = Convert.ToSingle(content).ToString("F2");
                }
                else if (content.GetType() == typeof(double))
                {
                    text = Convert.ToDouble(content).ToString("F2");
                }
                else if (content.GetType() == typeof(DateTime))
                {
                    text = Convert.ToDateTime(content).ToString("yyyy-MM-dd HH:mm:ss");
                }
                else
                {
                    text = content.ToString();
                }
                // Text containing the image flag is handed to MDocument.AddImage as an image path.
                // The bookmark text is cleared, and the picture, sized 350 by 300, is inserted
                // into the bookmark's paragraph, or replaces that paragraph's first picture if it
                // already has one.
                if (text.Contains(Consts.ReportTemplateImageFlag))
                {
                    bookmark.SetText("");
                    Xceed.Words.NET.Picture picture = null;

                    // Errors from AddImage or CreatePicture are swallowed here, which leaves
                    // picture null.
                    try
                    {//打开内容为图片的Word会报错
                        picture = MDocument.AddImage(text).CreatePicture();

                        picture.Width = 350;
                        picture.Height = 300;
                    }
                    catch { }

                    if (bookmark.Paragraph.Pictures.Count == 0)
                    {
                        bookmark.Paragraph.InsertPicture(picture);
                    }
                    else
                    {
                        bookmark.Paragraph.ReplacePicture(bookmark.Paragraph.Pictures[0], picture);
                    }
                }
                else
                {
                    bookmark.SetText(text);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// 表格插入
        /// </summary>
        /// <param name="reportWordTable"></param>
        /// <param name="dataItems"></param>
        /// <param name="tbName">表格书签名</param>
        private void SetTableContent(ReportWordTable reportWordTable, List<DataItemModel> dataItems, string tbName)
        {
            if (reportWordTable == null || reportWordTable.table == null)
            {
                return;
            }
            var table = reportWordTable.table;

            // rowIndex starts at 1 so the first copy lands just below the template row, and it
            // advances only after a successful insert, so a failed entry leaves no gap. Example: a
            // template at row 2 with three entries gives copies at rows 3, 4 and 5. Removing the
            // template row afterwards moves them up to rows 2, 3 and 4.
            int rowIndex = 1;
            foreach (DataItemModel item in dataItems)
            {
                try
                {
                    // Each entry's DataItems are that row's cell values, and each one is matched
                    // against every bookmark in the new row.
                    var row = table.InsertRow(table.Rows[reportWordTable.StartRowIndex], reportWordTable.StartRowIndex + rowIndex, true);
                    if (item.DataItems != null)
                    {
                        foreach (var dataItem in item.DataItems)
                        {
                            SetRowCellContent(row, dataItem, tbName);
                        }
                    }
                    rowIndex++;
                }
                catch
                {
                }
            }
            //删除表格模板行
            table.RemoveRow(reportWordTable.StartRowIndex);
        }

        /// <summary>
        /// 行 数据
        /// </summary>
        /// <param name="row"></param>
        /// <param name="dataItem"></param>
        private void SetRowCellContent(Xceed.Words.NET.Row row, DataItemModel dataItem, string tbName)
        {
            try
            { 
                // Values are formatted by the same rules as in SetFieldContent.
                object content = dataItem.Value;
                string text = string.Empty; 

                if (content == null)
                {
                    text = string.Empty;
                }
                else if (content.GetType() == typeof(float))
                {
                    text = Convert.ToSingle(content).ToString("F2");
                }
                else if (content.GetType() == typeof(double))
                {
                    text = Convert.ToDouble(content).ToString("F2");
                }
                else if (content.GetType() == typeof(DateTime))
                {
                    text = Convert.ToDateTime(content).ToString("yyyy-MM-dd HH:mm:ss");
                } 
                else
                {
                    text = content.ToString();
                }

                for (int i = 0; i < row.Cells.Count; i++)
                {
                    for (int j = 0; j < row.Cells[i].Paragraphs.Count; j++)
                    {
                        foreach (Bookmark b in row.Cells[i].Paragraphs[j].GetBookmarks())
                        {
                            // A cell bookmark matches either the plain item name or "tb_row_" +
                            // table name + "_" + item name; table "Items" and item "Temp" give
                            // "tb_row_Items_Temp".
                            string combName = "tb_row_" + tbName + "_" + dataItem.Name;
                            if (b.Name == dataItem.Name || b.Name == combName)
                            {
                                // Images are handled as in SetFieldContent, except that the
                                // bookmark text is not cleared and the picture goes into the
                                // cell's paragraph.
                                if (text.Contains(Consts.ReportTemplateImageFlag))
                                {
                                    Xceed.Words.NET.Picture picture = null;

                                    try
                                    {//打开内容为图片的Word会报错
                                        picture = MDocument.AddImage(text).CreatePicture();

                                        picture.Width = 350;
                                        picture.Height = 300;
                                    }
                                    catch { }

                                    if (row.Cells[i].Paragraphs[j].Pictures.Count == 0)
                                    {
                                        row.Cells[i].Paragraphs[j].InsertPicture(picture);
                                    }
                                    else
                                    {
                                        row.Cells[i].Paragraphs[j].ReplacePicture(row.Cells[i].Paragraphs[j].Pictures[0], picture);
                                    }
                                }
                                else
                                { 
                                    // ReplaceAtBookmark puts the text in place of the named
                                    // bookmark within this paragraph.
                                    row.Cells[i].Paragraphs[j].ReplaceAtBookmark(text, b.Name);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 找到表格里的开始行
        /// </summary>
        /// <param name="tbName"></param>
        /// <returns></returns>
        private int GetStartRowIndex(string tbName)
        {
            // Uses the same two-underscore marker rule as GetBookMark and returns the row index of
            // the first match, searching tables in the order MDocument.Tables lists them.
            foreach (var t in MDocument.Tables)
            {
                for (int i = 0; i < t.Rows.Count; i++)
                {
                    for (int j = 0; j < t.Rows[i].Paragraphs.Count; j++)//列
                    {
                        var bk = t.Rows[i].Paragraphs[j].GetBookmarks();
                        var bkEnumerator = bk.GetEnumerator();
                        while (bkEnumerator.MoveNext())
                        {
                            var tempbook = (Bookmark)bkEnumerator.Current;
                            if (tempbook.Name.Contains("tb_row_"))
                            {
                                if (tempbook.Name.Count(a => a == '_') == 2)
                                {
                                    if( tempbook.Name == tbName || tempbook.Name.Replace("tb_row_", "") ==tbName)
                                    {
                                        return i;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // -1 means no table has a marker for tbName.
            return -1;

        }

    }
}
