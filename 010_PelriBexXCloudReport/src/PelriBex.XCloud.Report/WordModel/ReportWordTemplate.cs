/*
 * Plain holders that pair Xceed DocX objects with names: a named bookmark, a named table with a
 * starting row index, and an element whose constructor creates both lists empty, so callers can
 * add to them without null checks.
 */
using System;
using System.Collections.Generic;
using Xceed.Words.NET;

namespace PelriBex.XCloud.Report.WordModel
{
    public class ReportWordBookmark
    {
        public String Name { get; set; }
        public Bookmark BookMark { get; set; }
    }

    public class ReportWordElement
    {
        public List<ReportWordBookmark> ReportWordBookmarks { get; set; }

        public List<ReportWordTable> ReportWordTables { get; set; }
        public ReportWordElement()
        {
            ReportWordBookmarks = new List<ReportWordBookmark>();
            ReportWordTables = new List<ReportWordTable>();
        }
    }
    public class ReportWordTable
    {
        public String Name { get; set; }
        public int StartRowIndex { get; set; }
        public Table table { get; set; }
    }
}
