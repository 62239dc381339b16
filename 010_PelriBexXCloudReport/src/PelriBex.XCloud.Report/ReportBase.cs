/*
 * Wraps a DocX document for report export. The two-argument constructor stores the template and
 * output paths, creates a document at the output path, and then applies the template to it. Create
 * and ApplyTemplate log failures and return false instead of throwing. The constructor ignores
 * those results, so callers should check MDocument. If Create fails, MDocument is still null, and
 * ApplyTemplate catches and logs the resulting null reference error.
 */
using PelriBex.XCloud.Infrastructure.Log;
using System;
using Xceed.Words.NET;

namespace PelriBex.XCloud.Report
{
    /// <summary>
    /// 模板导出基类
    /// </summary>
    public class ReportBase
    {
        /// <summary>
        /// word模板路径
        /// </summary>
        private string templatePath { get; set; }
        /// <summary>
        /// word保存路径
        /// </summary>
        private string savetoPath { get; set; }

        /// <summary>
        /// word对象
        /// </summary>
        public DocX MDocument { get; set; }

        /// <summary>
        /// Leaves both private paths and MDocument unset, so the caller has to assign MDocument
        /// itself.
        /// </summary>
        public ReportBase()
        { 
        }

        /// <summary>
        /// word 初始化，创建document
        /// </summary>
        /// <param name="templatePath"></param>
        /// <param name="savetoPath"></param>
        public ReportBase(string templatePath, string savetoPath)
        {
             this.templatePath = templatePath;
             this.savetoPath = savetoPath;
            // Create has to run before ApplyTemplate, because ApplyTemplate works on the MDocument
            // that Create builds from savetoPath.
            Create();
            ApplyTemplate();
        }

        /// <summary>
        /// 创建
        /// </summary>
        /// <returns></returns>
        public bool Create()
        {
            try
            {
                //创建document  
                MDocument = DocX.Create(savetoPath, Xceed.Words.NET.DocumentTypes.Document);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("创建模板方法 Create 出错,详细错误：{0}, savetoPath={1}", ex, savetoPath));
            }
            return false;
        }

        /// <summary>
        /// 加载Word模板
        /// </summary>
        public bool ApplyTemplate()
        {
            try
            {
                MDocument.ApplyTemplate(templatePath);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("应用模板方法 ApplyTemplate 出错,详细错误：{0}, templatePath={1}", ex, templatePath));
            }
            return false;
        }
        /// <summary>
        /// 去除末尾下划线
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string TrimEndUnderline(string str)
        {
            // Returns null or empty input unchanged; this check also ends the recursion once every
            // character has been removed, so "___" ends as "".
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            // Each recursive call removes one trailing underscore, for example "a_b__" becomes
            // "a_b_" and then "a_b"; underscores inside the string are kept.
            if (str.Substring(str.Length - 1, 1) == "_")
            {
                str = str.Substring(0, str.Length - 1);
                return TrimEndUnderline(str);
            }
            return str;
        }
    }
}
