using System.Collections.Generic;
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Report.Notice {
    /// <summary>
    /// 选择报告模板窗口通知接口
    /// </summary>
    public interface IReportTemplateSelectNotice : IBaseNotice {
        /// <summary>
        /// 设置图片列表
        /// </summary>
        /// <param name="templateImageList">图片列表</param>
        void SetImageList(List<string> templateImageList);

        /// <summary>
        /// 放大
        /// </summary>
        void Enlarge();

        /// <summary>
        /// 缩小
        /// </summary>
        void Narrow();
    }
}
