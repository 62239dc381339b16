using System.Collections.Generic;

namespace PelriBex.XCloud.Report.WordUtils
{
    /// <summary>
    /// 数据项
    /// </summary>
    public class DataItem
    {
        /// <summary>
        /// 属性名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 属性值
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// 数据项
        /// </summary>
        public List<DataItem> DataItems { get; set; }
    }
}
