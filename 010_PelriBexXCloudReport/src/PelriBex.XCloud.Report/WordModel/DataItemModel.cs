/*
 * A recursive name/value node: each item holds any value and an optional list of child items, so
 * items form a tree.
 */
using System;
using System.Collections.Generic;

namespace PelriBex.XCloud.Report.WordModel
{
    /// <summary>
    /// Json格式的报表数据，作为报表模板的数据源
    /// </summary>
    public class DataItemModel
    {
        public String Name { get; set; }
        public Object Value { get; set; }
        public List<DataItemModel> DataItems { get; set; }
    }
}
