using System;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.DTO
{
    public class ReportTemplateDTO
    {
        /// <summary>
        /// 报表模板名称
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// 报表模板预览
        /// </summary>
        public List<string> Images { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public String CreateDate { get; set; }
    }
}
