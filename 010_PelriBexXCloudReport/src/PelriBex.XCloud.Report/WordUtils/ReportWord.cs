/*
 * Turns a Word template plus data from DataExtract into one or more filled .docx files, and can
 * also merge finished files. Save first opens the template only to learn whether it is multi-page.
 * For each output it then creates a fresh document, applies the template, re-reads its markers,
 * fills plain bookmarks, expands tagged table rows and saves. The reportExtract and
 * reportWordElement fields are shared by these steps and replaced for every output file, so
 * CreateWordGetElement must run before SetDataContent. Output names get a millisecond timestamp
 * prefix from AsDateToTicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xceed.Words.NET;
using System.IO;
using System.Runtime.InteropServices;


namespace PelriBex.XCloud.Report.WordUtils
{
    public class ReportWord
    {
        private string templatePath;
        private string savePath;
        private DataExtract dataAnalysis;
        /// <summary>
        /// Replaced by CreateWordGetElement, so its bookmarks and tables point into the current
        /// output document, not into the template.
        /// </summary>
        private ReportWordElement reportWordElement;
        /// <summary>
        /// The output document being filled; AddImage, GetStartRowIndex and Save all go through it.
        /// </summary>
        private ReportExtract reportExtract;


        public ReportWord(string templatePath, string savePath, DataExtract dataAnalysis)
        {
            this.templatePath = templatePath;
            this.savePath = savePath;
            this.dataAnalysis = dataAnalysis;
        }

        /// <summary>
        /// Any exception is logged to the console and the paths written so far are returned, so an
        /// empty list means no file was produced.
        /// </summary>
        public List<string> Save()
        {
            var filePathList = new List<string>();
            #region 文件输出
            try
            {
                String dirctoryName = Path.GetDirectoryName(savePath)??"";
                var templateExtract = new ReportExtract(templatePath);
                // The template is read only for IsMultPage and MultDataName; a missing template
                // gives null here and an empty result.
                reportWordElement = templateExtract.GetBookMark();
                if (reportWordElement == null)
                {
                    return filePathList;
                }

                if (reportWordElement.IsMultPage)
                {
                    var rootDataItem = dataAnalysis.GetDataItemByName(reportWordElement.MultDataName, 0);                    
                    if (rootDataItem!=null&&rootDataItem.DataItems!=null)
                    {
                        // One file per child of the root data item, with the loop index as the
                        // page index for every lookup; a null root item or child list produces no
                        // files.
                        for (int i = 0; i < rootDataItem.DataItems.Count; i++)
                        {
                            var pagepath = GetSavePath(i + 1);
                            // Example: savePath "out/report.docx" and i = 0 give
                            // "out/report.1.docx", and the timestamp then goes before the file
                            // name.
                            pagepath = Path.Combine(Path.GetDirectoryName(pagepath), DateTime.Now.AsDateToTicks() + "_" + Path.GetFileName(pagepath));
                            this.CreateWordGetElement(pagepath, templatePath);
                            SetDataContent(i);
                            reportExtract.Save();

                            filePathList.Add(pagepath);
                        }

                    }
                }
                else
                {
                    // Single-page output keeps the original file name behind the timestamp and
                    // uses page index 0.
                    string pagepath =Path.Combine(dirctoryName, DateTime.Now.AsDateToTicks()+"_"+ Path.GetFileName(savePath));
                    CreateWordGetElement(pagepath, templatePath);
                    SetDataContent(0);
                    reportExtract.Save();
                    filePathList.Add(pagepath);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return filePathList;
            #endregion
        }


        /// <summary>
        /// Create must precede ApplyTemplate, which does nothing without a document; re-reading the
        /// bookmarks afterwards binds them to the new file.
        /// </summary>
        private void CreateWordGetElement(string createPath, string applyPath)
        {
            reportExtract = new ReportExtract();
            reportExtract.Create(createPath);
            reportExtract.ApplyTemplate(applyPath);
            reportWordElement = reportExtract.GetBookMark();
        }

        /// <summary>
        /// Splits at the first dot: "a.b.docx" with page 2 gives "a.2.b.docx". The name must
        /// contain a dot, or Substring throws and Save logs the exception.
        /// </summary>
        private string GetSavePath(int pageIndex)
        {
            string directory = Path.GetDirectoryName(savePath)??"";
            string filename = Path.GetFileName(savePath);
            string fileShortName = filename.Substring(0, filename.IndexOf("."));
            string suffix = filename.Substring(filename.IndexOf('.') + 1, filename.Length - (filename.IndexOf('.')) - 1);

            return Path.Combine(directory, string.Format("{0}.{1}.{2}", fileShortName, pageIndex, suffix));

        }

        private void SetDataContent(int pageIndex)
        {

            //设置简单标签
            if (reportWordElement.ReportWordBookmarks!=null)
            {
                foreach (var bookmark in reportWordElement.ReportWordBookmarks)
                {
                    // Each plain bookmark is looked up by its own name and the page index; names
                    // with no data keep their template text.
                    var dataItem = dataAnalysis.GetDataItemByName(bookmark.Name, pageIndex);
                    if (dataItem!=null)
                    {
                        bookmark.SetBookMark(dataItem.Value);
                    }
                }
            }



            //设置表格
            if (reportWordElement.ReportWordTables!=null)
            { 
                for (int i = 0; i < reportWordElement.ReportWordTables.Count; i++)
                {
                    var tableItem= reportWordElement.ReportWordTables[i];
                    SetTableContent(tableItem, pageIndex);
                }

            }

        }

        private void SetTableContent(ReportWordTable reportWordTable, int pageIndex)
        {
            var tbName = reportWordTable.Name;

            // The row is searched by name in the output document rather than taken from
            // StartRowIndex. A result of 0 or -1 skips the table, so a tagged first row is never
            // expanded.
            Int32 detailRowIndex = reportExtract.GetStartRowIndex( tbName);
            if ( detailRowIndex<=0)
            {
                return;
            }
            var tableDataItem = dataAnalysis.GetDataItemByName(tbName, pageIndex);
            var table = reportWordTable.table;
            // Copies go below the template row in data order: with the template at row 2 and three
            // items, rows are inserted at 3, 4 and 5, and removing row 2 leaves the data in rows 2
            // to 4.
            var rowTempIndex = 1;
            for (int i = 0; tableDataItem != null && tableDataItem.DataItems != null && i < tableDataItem.DataItems.Count; i++)
            {
                try
                {
                    // Passing true copies the template row together with its bookmarks, which the
                    // loop below then fills.
                    var tbRow = table.InsertRow(table.Rows[detailRowIndex], (detailRowIndex + rowTempIndex), true);
                  List<Paragraph> ps = GetRowCellParagraph(tbRow);
                    for (int j = 0; j < ps.Count; j++)
                    {
                        //对某个段落标签进行赋值
                        var paragrah = ps[j];

                        foreach (var bookmark in paragrah.GetBookmarks())
                        {
                            // The row-flag bookmark only marks the row and carries no field value.
                            if (!bookmark.Name.Contains(PdmIRConsts.TableRowNPageFlag)
                                && !bookmark.Name.Contains(PdmIRConsts.TableRowYPageFlag))
                            {
                                // The table name, field name, multi-page data name, page index,
                                // table item name and row number together select the i-th record's
                                // field for this copied row.
                                var dataItem = dataAnalysis.GetDataItemByName(tbName, bookmark.Name, reportWordElement.MultDataName, pageIndex, tableDataItem.Name, i);
                                if (dataItem!=null)
                                {
                                   var valueString= dataItem.Value.AsString();
                                   // Image fields hand the value to GenerateImage.Generate with a
                                   // temp path that keeps the value's extension, and the resulting
                                   // picture is sized to a fixed 350 by 300.
                                   if (bookmark.Name.Contains(PdmIRConsts.ImageFlag))//图片
                                   {
                                       Xceed.Words.NET.Picture pic = null;
                                       try
                                       {
                                           var tempPath = Path.GetTempPath() + "\\" + Guid.NewGuid().ToString() + Path.GetExtension(valueString);
                                           GenerateImage.Generate(valueString, tempPath);
                                           pic = reportExtract.AddImage(tempPath).CreatePicture();
                                           pic.Width = 350;
                                           pic.Height = 300;
                                       }
                                       catch (Exception ex)
                                       {
                                           Console.WriteLine(ex);
                                       }
                                       // An existing picture in the paragraph is replaced;
                                       // otherwise a new one is inserted at the start, but only if
                                       // it was created.
                                       if (paragrah.Pictures.Count == 0)
                                       {
                                           if (pic != null)
                                           {
                                               paragrah.InsertPicture(pic, 0);
                                           }
                                       }
                                       else
                                       {
                                           paragrah.ReplacePicture(paragrah.Pictures[0], pic);
                                       }
                                   }
                                   else
                                   {
                                       // Other fields replace the bookmark's text with the value
                                       // string.
                                       paragrah.ReplaceAtBookmark(valueString, bookmark.Name);
                                   }
                                }
                            }
                        }

                    }            

                    // Advanced only when a row completes, so the next copy after an exception is
                    // inserted at the same position.
                    rowTempIndex++;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            // Removing the template row last keeps detailRowIndex valid while copies are inserted;
            // it is removed even when no data rows were added.
            table.RemoveRow(detailRowIndex);
        }


        /// <summary>
        /// Collects only paragraphs that hold bookmarks, cell by cell, adding a paragraph once for
        /// each bookmark it holds.
        /// </summary>
        private List<Paragraph> GetRowCellParagraph(Row row)
        {
            List<Paragraph> paragraphs = new List<Paragraph>();
            for (int j = 0; j < row.Cells.Count; j++)
            {
                //找出这一行的所有单元格
                for (int c = 0; c < row.Cells[j].Paragraphs.Count; c++)
                {
                    //获取单元格的段落对象
                    var paragrah = row.Cells[j].Paragraphs[c];
                    foreach (var bookmark in paragrah.GetBookmarks())
                    {
                        paragraphs.Add(row.Cells[j].Paragraphs[c]);
                    }
                }
            }

            return paragraphs;
        }

        #region Marge


        /// <summary>
        /// Each key is a file to merge and each value a template; whether that template has
        /// PageMegerFlag sets the matching entry in the parallel flag list for
        /// WordHelperOpenXml.Merge. Any exception returns false.
        /// </summary>
        public bool MegerWord(Dictionary<string, string> dictPath, String savePath)
        {
            try
            {
                List<bool> isAddPageFlagList = new List<bool>();
                List<string> gridPaths = new List<string>();
                foreach (var kv in dictPath)
                {
                    gridPaths.Add(kv.Key);
                    var wordtemplateOption = new WordTemplateOption(kv.Value);
                    isAddPageFlagList.Add(wordtemplateOption.IsExist(PdmIRConsts.PageMegerFlag));
                }

                if (WordHelperOpenXml.Merge(gridPaths, savePath, isAddPageFlagList))
                {
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }




        #endregion
       

    }  
}
