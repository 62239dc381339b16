/*
 * Write-only contract through which a controller sets the title and the template image list of a
 * template selection view.
 */
using System;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Report
{
    /// <summary>
    /// 报告模板选择界面模型接口
    /// </summary>
    public interface IReportTemplateSelectViewModel
    {
        string Title { set; }

        /// <summary>
        /// 选择的模板图片列表
        /// </summary>
        List<String> TemplateImageList { set; }
    }
}
