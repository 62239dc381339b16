/*
 * Wraps one Xceed DocX document and reads the report markers out of it. The document comes from
 * Load, which opens an existing file, or from Create, which makes a new file and can be followed
 * by ApplyTemplate. The held DocX then backs every other call until Dispose clears it. GetBookMark
 * sorts bookmark names by the PdmIRConsts flags into plain bookmarks, a multi-page marker and
 * tagged table rows. GetStartRowIndex finds a tagged row again by table name. Most members do
 * nothing or return null while no document is held, but AddImage and GetStartRowIndex assume one
 * is.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xceed.Words.NET;

namespace PelriBex.XCloud.Report.WordUtils
{
    public class ReportExtract
    {
        /// <summary>
        /// Null until Load finds its file or Create runs, and null again after Dispose.
        /// </summary>
        private DocX MDocument;


        public ReportExtract()
        { }

        public ReportExtract(string docPath)
        {
            Load(docPath);
        }


        public void  Load(string docPath)
        {
            // A missing path leaves MDocument as it was, so a fresh instance stays empty and
            // GetBookMark then returns null.
            if (System.IO.File.Exists(docPath))
            {
                MDocument=DocX.Load(docPath);
            }
        }


        public void Create(string docPath) {

            // Parent folders are created first; a bare file name has an empty directory part and
            // skips this step.
            if (!string.IsNullOrEmpty(Path.GetDirectoryName(docPath)) && !Directory.Exists(Path.GetDirectoryName(docPath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(docPath));
            }

             MDocument=DocX.Create(docPath);
        }

        public void ApplyTemplate(String docPath)
        {
            // Does nothing before Load or Create, or when the template file does not exist.
            if (System.IO.File.Exists(docPath) && MDocument!=null)
            {
                MDocument.ApplyTemplate(docPath);
            }
        }

        public void Save() {
            if (MDocument!=null)
            {
                MDocument.Save();
            }
        
        }

        public Xceed.Words.NET.Image AddImage(String imagePath)
        {
            return MDocument.AddImage(imagePath);
        }

        /// <summary>
        /// Nulling the field makes later Save, ApplyTemplate and GetBookMark calls do nothing
        /// instead of touching a disposed document.
        /// </summary>
        public void Dispose() {
            if (MDocument!=null)
	        { 
                MDocument.Dispose();
                MDocument = null;
            }        
        }

        /// <summary>
        /// 获取文件中的铵
        /// </summary>
        /// <returns></returns>
        public ReportWordElement GetBookMark()
        {
            if (MDocument==null)
            {
                return null;
            }

            var reportWordElement = new ReportWordElement();


            List<string> flagList = new List<string>()
            {
                PdmIRConsts.RowFlag,
                PdmIRConsts.TableRowYPageFlag,
                PdmIRConsts.TableRowNPageFlag,
                PdmIRConsts.PageFlag,
                PdmIRConsts.MarkFlag,
                PdmIRConsts.MarkRowFlag,
            };


            reportWordElement.ReportWordBookmarks = new List<ReportWordBookmark>();
            //普通标签
            foreach (Bookmark bookmark in MDocument.Bookmarks)
            {
                try
                {
                    
                    // A name holding none of the six flags is a plain bookmark filled by value;
                    // other flagged names are not added here.
                    if (flagList.Find(a => bookmark.Name.Contains(a)) == null)
                    {
                        reportWordElement.ReportWordBookmarks.Add(new ReportWordBookmark()
                            {
                                Name = bookmark.Name,
                                BookMark = bookmark,
                                MDocument = MDocument
                            });
                    }
                    else if (bookmark.Name.Length >= PdmIRConsts.PageFlag.Length && bookmark.Name.Substring(0, PdmIRConsts.PageFlag.Length).Equals(PdmIRConsts.PageFlag))
                    {
                        reportWordElement.IsMultPage = true;
                        reportWordElement.MultDataName = bookmark.Name.Replace(PdmIRConsts.PageFlag, "");
                    }


                }
                catch
                { }
            }



            reportWordElement.ReportWordTables = new List<ReportWordTable>();
            //表格标签
            foreach (Xceed.Words.NET.Table table in MDocument.Tables)
            {
                // Each row is checked separately, so a table with two tagged rows yields two
                // entries, each with its own StartRowIndex.
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    var isHasFind = false;
                    // isHasFind ends the paragraph scan after the first tagged bookmark, so a row
                    // adds at most one entry; the break alone only leaves the while loop.
                    for (int j = 0; j < table.Rows[i].Paragraphs.Count && !isHasFind; j++)
                    {
                        var list = table.Rows[i].Paragraphs[j].GetBookmarks().GetEnumerator();
                        while (list.MoveNext())
                        {
                            var map = (Bookmark)list.Current;
                            var name = map.Name;
                            if (name.Contains(PdmIRConsts.TableRowYPageFlag) || name.Contains(PdmIRConsts.TableRowNPageFlag))
                            {
                                reportWordElement.ReportWordTables.Add(new ReportWordTable()
                                {
                                    Name = name,
                                    StartRowIndex = i,
                                    table = table
                                });
                                isHasFind = true;
                                break;
                            }
                        }
                    }
                }
            }



            return reportWordElement;
        }

        /// <summary>
        /// 获取表格起始行索引
        /// </summary>
        /// <param name="tbName"></param>
        /// <returns></returns>
        public int GetStartRowIndex(string tbName)
        {
            //表格标签
            foreach (Xceed.Words.NET.Table table in MDocument.Tables)
            {
                // Scans all tables in document order and returns the row of the first tagged
                // bookmark whose name matches tbName.
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    for (int j = 0; j < table.Rows[i].Paragraphs.Count; j++)
                    {
                        var list = table.Rows[i].Paragraphs[j].GetBookmarks().GetEnumerator();
                        while (list.MoveNext())
                        {
                            var map = (Bookmark)list.Current;
                            if (map.Name.Contains(PdmIRConsts.TableRowYPageFlag) || map.Name.Contains(PdmIRConsts.TableRowNPageFlag))
                            {
                                // A name matches as it stands, or after removing the Y or N row
                                // flag, so tbName may be given with or without the flag.
                                if (map.Name == tbName || map.Name.Replace(PdmIRConsts.TableRowYPageFlag, "") == tbName || map.Name.Replace(PdmIRConsts.TableRowNPageFlag, "") == tbName)
                                {
                                    return i;
                                }
                            }
                        }
                    }
                }
            }


            // -1 when no tagged row in any table matches.
            return -1;
        }






    }



}
