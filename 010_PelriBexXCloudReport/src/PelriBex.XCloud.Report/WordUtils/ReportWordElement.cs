/*
 * Holds the description of a Word report template: its source path, a multi-page flag with a data
 * name, and lists of bookmarks and tables. It also fills single bookmarks with values through
 * DocX. ReportWordBookmark.SetBookMark turns a value into text, then takes one of two paths. If
 * the bookmark name contains PdmIRConsts.ImageFlag, the text is treated as an image file path and
 * a 350x300 picture is put into the bookmark's paragraph. Otherwise the text is written into the
 * bookmark. All exceptions are caught and ignored, so a failed fill can leave the bookmark
 * unchanged or partly changed. ReportWordTable pairs a named DocX table with a start row index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xceed.Words.NET;

namespace PelriBex.XCloud.Report.WordUtils
{
    public class ReportWordElement
    {
        public string WordSourcePath { get; set; }

        public bool IsMultPage { get; set; }

        public string MultDataName { get; set; }

        public List<ReportWordBookmark> ReportWordBookmarks { get; set; }

        public List<ReportWordTable> ReportWordTables{get;set;}

        /// <summary>
        /// Both lists start empty, so callers can add bookmarks and tables without a null check.
        /// </summary>
        public ReportWordElement()
        {
            ReportWordBookmarks = new List<ReportWordBookmark>();
            ReportWordTables = new List<ReportWordTable>();
        }
    }

    public class ReportWordBookmark
    { 
        public string Name { get; set; }

        public Bookmark BookMark { get; set; }

        public DocX MDocument { get; set; }


        /// <summary>
        /// Does nothing when BookMark is null. Type checks are exact, so only a boxed float or
        /// double gets two decimals: 2.5f gives "2.50". A boxed int goes through ToString
        /// unchanged.
        /// </summary>
        public void SetBookMark(object content)
        {
            try
            {

                if (BookMark == null)
                {
                    return;
                }
                string strContext = string.Empty;


                if (content == null)
                {
                    strContext = string.Empty;
                }
                else if (content.GetType() == typeof(Single))
                {
                    strContext = Convert.ToSingle(content).ToString("F2");
                }
                else if (content.GetType() == typeof(Double))
                {
                    strContext = Convert.ToDouble(content).ToString("F2");
                }
                else if (content.GetType() == typeof(DateTime))
                {
                    strContext = Convert.ToDateTime(content).ToString("yyyy-MM-dd HH:mm:ss");
                }
                else
                {
                    strContext = content.ToString();
                }


                // This tests the wrapper's Name, not BookMark.Name. A null Name throws here, and
                // the outer catch leaves the bookmark untouched.
                if (Name.Contains(PdmIRConsts.ImageFlag))//图片
                {
                    // The text is cleared first, so the image path empties the bookmark even when
                    // no picture is built.
                    BookMark.SetText("");
                    Picture pic = null;

                    if (strContext == BookMark.Name)
                    {
                        return;
                    }

                    // A picture is only created when the file exists and MDocument is set;
                    // otherwise pic stays null.
                    if (System.IO.File.Exists(strContext))
                    {
                        try
                        {
                            if (MDocument != null)
                            {
                                pic = MDocument.AddImage(strContext).CreatePicture();
                                pic.Width = 350;
                                pic.Height = 300;
                            }
                        }
                        catch
                        {
                        }
                    }
                    try
                    {
                        // With no picture in the paragraph, a built picture is inserted at
                        // position 0. Otherwise the first existing picture is replaced, so
                        // repeated fills swap the image rather than stacking new ones.
                        if (BookMark.Paragraph.Pictures.Count == 0)
                        {
                            if (pic != null)
                            {
                                BookMark.Paragraph.InsertPicture(pic, 0);
                            }

                        }
                        else
                        {
                            BookMark.Paragraph.ReplacePicture(BookMark.Paragraph.Pictures[0], pic);
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    BookMark.SetText(strContext);
                }
            }
            catch
            {
            }
        }

    }


    public class ReportWordTable
    {

        public string Name { get; set; }

        public int StartRowIndex { get; set; }

        public Table table { get; set; }
    }

}
