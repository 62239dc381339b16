/*
 * Loads a Word template with the Xceed DocX library, lists its marked bookmarks and writes edited
 * bookmark text back. Bookmarks anywhere in the document whose names contain PdmIRConsts.MarkFlag
 * are read as plain bookmarks. Table bookmarks whose names contain PdmIRConsts.MarkRowFlag are
 * grouped per table into WordTable objects. Save with lists reads both sets again, removes flagged
 * table columns, copies the caller's Context values onto the matching bookmarks, calls SetBookMark
 * on each and saves the template in place. When the template file is missing, no document is
 * loaded: the list methods return empty lists and Save() returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xceed.Words.NET;

namespace PelriBex.XCloud.Report.WordUtils
{
    /// <summary>
    /// Word 中带书签的表格
    /// </summary>
    public class WordTable
    {
        /// <summary>
        /// 表格名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 表格
        /// </summary>
        public Table Table { get; set; }
        /// <summary>
        /// Bookmarks in this table whose names contain the row flag. GetTbBookMark builds a
        /// WordTable only when this list is not empty.
        /// </summary>
        public List<WordBookMark> BookMarkList { get; set; }
    }
    /// <summary>
    /// Word 模板操作
    /// </summary>
    public class WordTemplateOption
    {
        /// <summary>
        /// Stays null when the template file did not exist at construction.
        /// </summary>
        private DocX MDocument;
        /// <summary>
        /// Both lists are replaced on each call to GetBookMark or GetTbBookMark. RefMark, ApplyMark
        /// and RemoveColumn work on these lists, not on the caller's.
        /// </summary>
        private List<WordBookMark> wordBookMarks;
        private List<WordTable> wordTables;
        /// <summary>
        /// 初始化打开 本地文件
        /// </summary>
        public WordTemplateOption(string templatePath)
        {
            if (System.IO.File.Exists(templatePath))
            {
                MDocument = DocX.Load(templatePath);
            }
        }
        /// <summary>
        /// 取得当前模板中的书签
        /// </summary>
        public List<WordBookMark> GetBookMark()
        {
            // Replaced on every call, so the list returned here is the same list that RefMark and
            // ApplyMark later edit.
            wordBookMarks = new List<WordBookMark>();
            if (MDocument == null) return wordBookMarks;
            foreach (Bookmark itembook in MDocument.Bookmarks)
            {
                try
                {
                    if (String.IsNullOrEmpty(itembook.Name)) continue;
                    // Keeps only names that contain the marker. A bookmark that throws while being
                    // read is skipped by the outer catch.
                    if (!itembook.Name.Contains(PdmIRConsts.MarkFlag)) continue;
                    WordBookMark wordkmk = new WordBookMark()
                    {
                        Name = itembook.Name,
                        BookMark = itembook,
                        Context = itembook.Paragraph.Text,
                    };
                    // Order comes from the third underscore-separated part of the name with the
                    // text "order" removed; for example, a name like a_b_order3 gives 3. A name
                    // with fewer parts or a non-numeric remainder leaves Order unset.
                    try { wordkmk.Order = Convert.ToInt32(itembook.Name.Split('_')[2].ToString().Replace("order", "")); }
                    catch { }
                    wordBookMarks.Add(wordkmk);
                }
                catch { }
            }
            return wordBookMarks;
        }
        /// <summary>
        /// 查找列表
        /// </summary>
        public List<WordTable> GetTbBookMark()
        {
            // Tables are read in document order. Only tables with at least one row-flag bookmark
            // are kept, and each is named by its CustomTableDesignName.
            wordTables = new List<WordTable>();
            if (MDocument == null) return wordTables;
            foreach (var item in MDocument.Tables)
            {
                try
                {
                    List<WordBookMark> ListBook = new List<WordBookMark>();
                    foreach (var itembook in item.GetBookmarks())
                    {
                        try
                        {
                            if (String.IsNullOrEmpty(itembook.Name)) continue;
                            if (!itembook.Name.Contains(PdmIRConsts.MarkRowFlag)) continue;
                            WordBookMark wordkmk = new WordBookMark()
                            {
                                Name = itembook.Name,
                                BookMark = itembook,
                                Context = itembook.Paragraph.Text,
                            };
                            try { wordkmk.Order = Convert.ToInt32(itembook.Name.Split('_')[2].ToString().Replace("order", "")); }
                            catch { }
                            ListBook.Add(wordkmk);
                        }
                        catch { }
                    }
                    if (ListBook.Count > 0)
                    {
                        wordTables.Add(new WordTable()
                        {
                            Name = item.CustomTableDesignName,
                            Table = item,
                            BookMarkList = ListBook,
                        });
                    }
                }
                catch { }
            }
            return wordTables;
        }
        /// <summary>
        /// 保存修改
        /// </summary>
        public bool Save()
        {
            // Saves without touching any bookmark. Returns false only when no document was loaded.
            if (MDocument == null) return false;
            MDocument.Save();
            return true;
        }
        /// <summary>
        /// 保存修改
        /// </summary>
        public bool Save(List<WordBookMark> bookMarkTemp, List<WordTable> gridBookMarkTemp)
        {
            try
            {
                // When both lists are null, nothing is saved and the method returns true.
                // Otherwise both lists are read again first, so column removal, context copying
                // and SetBookMark act on objects from the current document. Any exception,
                // including a missing document at save time, returns false.
                if (bookMarkTemp == null && gridBookMarkTemp == null) return true;
                //获取模板书签
                GetBookMark();
                //获取模板书签列表
                GetTbBookMark();
                //====================================================================
                //处理需要删除的列
                //====================================================================
                RemoveColumn(gridBookMarkTemp);
                //====================================================================
                //编辑并且清空书签 开始逻辑
                //====================================================================
                RefMark(bookMarkTemp, gridBookMarkTemp);
                // Runs only after RefMark has updated every matching entry.
                ApplyMark();
                //===========================
                //编辑并且清空书签 结束逻辑
                //===========================
                //最后保存
                MDocument.Save();
                return true;
            }
            catch { }
            return false;
        }
        /// <summary>
        /// For each caller table, removes every column that holds a bookmark flagged IsRemove.
        /// Caller table i is paired with wordTables[i] by position, so the caller's list must keep
        /// the order that GetTbBookMark returned. The column index itself is found in the caller's
        /// Table.
        /// </summary>
        private void RemoveColumn(List<WordTable> tables)
        {
            if (tables == null) return;
            if (wordTables == null) return;
            for (int i = 0; i < tables.Count; i++)
            {
                for (int j = 0; j < tables[i].BookMarkList.Count; j++)
                {
                    if (tables[i].BookMarkList[j].IsRemove)
                    {
                        //需要删除的列
                        int index = GetIndex(tables[i].Table, tables[i].BookMarkList[j].Name);
                        // A bookmark that is not found in any cell is skipped, and no column is
                        // removed for it.
                        if (index < 0) continue;
                        wordTables[i].Table.RemoveColumn(index);
                    }
                }
            }
        }
        /// <summary>
        /// Scans each column, then each row, then each paragraph in the cell. Returns the first
        /// column index whose cell holds a bookmark with exactly this name, or -1 when no cell
        /// does. A row with no cell at the current column index is skipped.
        /// </summary>
        private int GetIndex(Table table, string removeColName)
        {
            for (int i = 0; i < table.ColumnCount; i++)
            {
                for (int j = 0; j < table.RowCount; j++)
                {
                    if (table.Rows[j].Cells.Count <= i) continue;
                    foreach (var item1 in table.Rows[j].Cells[i].Paragraphs)
                    {
                        //循环段落
                        foreach (var item2 in item1.GetBookmarks())
                        {
                            if (item2.Name == removeColName)
                            {
                                //找到书签的行 索引
                                return i;
                            }

                        }
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// 刷新书签列表
        /// </summary>
        private void RefMark(List<WordBookMark> bookMarkList, List<WordTable> gridBookMarkList)
        {
            // Copies Context by exact name from the caller's bookmarks onto the ones just read. If
            // a name appears more than once in the caller's list, the last match wins. A bookmark
            // with no match keeps the text read from the template.
            if (bookMarkList != null)
            {
                for (int i = 0; i < wordBookMarks.Count; i++)
                {
                    foreach (var item in bookMarkList)
                    {
                        if (wordBookMarks[i].Name == item.Name)
                        {
                            wordBookMarks[i].Context = item.Context;
                        }
                    }
                }
            }
            // Table bookmarks are matched by name across all of the caller's tables, not only the
            // caller table at the same position.
            if (gridBookMarkList != null)
            {
                for (int i = 0; i < wordTables.Count; i++)
                {
                    for (int j = 0; j < wordTables[i].BookMarkList.Count; j++)
                    {
                        for (int a = 0; a < gridBookMarkList.Count; a++)
                        {
                            for (int b = 0; b < gridBookMarkList[a].BookMarkList.Count; b++)
                            {
                                if (wordTables[i].BookMarkList[j].Name == gridBookMarkList[a].BookMarkList[b].Name)
                                {
                                    wordTables[i].BookMarkList[j].Context = gridBookMarkList[a].BookMarkList[b].Context;
                                }
                            }
                        }

                    }
                }
            }
        }
        /// <summary>
        /// 更改书签内容
        /// </summary>
        private void ApplyMark()
        {
            // Plain bookmarks pass the document to SetBookMark; table bookmarks pass null.
            if (wordBookMarks != null)
            {
                for (int i = 0; i < wordBookMarks.Count; i++)
                {
                    wordBookMarks[i].SetBookMark(MDocument);
                }
            }
            if (wordTables != null)
            {
                for (int i = 0; i < wordTables.Count; i++)
                {
                    for (int j = 0; j < wordTables[i].BookMarkList.Count; j++)
                    {
                        wordTables[i].BookMarkList[j].SetBookMark(null);
                    }
                }
            }
        }

        /// <summary>
        /// 检测书签是否存在
        /// </summary>
        public bool IsExist(string  markName)
        {
            // A plain bookmark must match the name exactly. A table bookmark matches when its name
            // merely contains markName, so searching for ab also finds a table bookmark named abc.
            // Any exception, such as a template that was never loaded, returns false.
            try
            {
                //验证单行书签是否存在
                foreach (Bookmark itembook in MDocument.Bookmarks)
                {
                    if (String.IsNullOrEmpty(itembook.Name)) continue;
                    if (itembook.Name.Equals(markName))
                    {
                        return true;
                    }

                }
                //验证多行书签是否存在
                foreach (var item in MDocument.Tables)
                {
                    foreach (var itembook in item.GetBookmarks())
                    {
                        if (String.IsNullOrEmpty(itembook.Name)) continue;
                        if (itembook.Name.Contains(markName))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                
            }
            return false;

        }
       
    }
}
