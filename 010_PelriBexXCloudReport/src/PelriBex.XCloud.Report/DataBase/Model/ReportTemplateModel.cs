using PelriBex.XCloud.Report.Base;
using System;

namespace PelriBex.XCloud.Report.DataBase.Model
{
    /// <summary>
    /// 报表模板
    /// </summary>
    public class ReportTemplateModel : BaseModel
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public int ReportType { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public string ModifiedDate { get; set; }
        /// <summary>
        /// 这个模板是什么用的
        /// </summary>
        public string Domain { get; set; }
        /// <summary>
        /// 模板版本号
        /// </summary>
        public int Version { get; set; }
        /// <summary>
        /// 模板状态
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 文档类型
        /// </summary>
        public int DocumentType { get; set; }
        /// <summary>
        /// 模板文件名称
        /// </summary>
        public string TemplateFileName { get; set; }
    }
}
