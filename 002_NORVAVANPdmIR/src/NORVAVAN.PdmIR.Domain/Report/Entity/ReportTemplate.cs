/*
 * Data holder describing a report template: an ID, a name, a creation date kept as a string, lists
 * of cover, data-section and closing template strings, a header and footer string, image entries
 * and an integer report type.
 */
using System;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Domain.Report.Entity
{
    public class ReportTemplate
    {
        public String ID { get; set; }

        public String Name { get; set; }

        public String CreateDate { get; set; }

        public List<String> CoverTemplates { get; set; }
        /// <summary>
        /// 数据列表
        /// </summary>
        public List<String> DataTemplates { get; set; }

        public List<String> LastTemplates { get; set; }
        /// <summary>
        /// 表头与表尾
        /// </summary>
        public String HearderFooter { get; set; }
        /// <summary>
        /// 图片列表
        /// </summary>
        public List<String> Images { get; set; }

        public int ReportType { get; set; }
    }
}
