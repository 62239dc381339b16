namespace PelriBex.XCloud.Report.WordUtils
{
    public static class PdmIRConsts
    {
        /// <summary>
        /// 报告页标记
        /// </summary>
        public static string PageFlag = "page_";

        /// <summary>
        /// 报告表格标记
        /// </summary>
        public static string RowFlag = "tb_row_";

        /// <summary>
        /// 报告表格标记
        /// </summary>
        public static string RowIMGFlag = "tb_rowIMG_";

        /// <summary>
        /// 报告表格标记
        /// </summary>
        public static string TableRowNPageFlag = "tb_tbrow_npage_";

        /// <summary>
        /// 报告表格标记
        /// </summary>
        public static string TableRowYPageFlag = "tb_tbrow_ypage_";

        /// <summary>
        /// 报告书签图片标记
        /// </summary>
        public static string ImageFlag = "IMG_";
        
        /// <summary>
        /// 报告书签图片标记
        /// </summary>
        public static string ReportTemplateImageFlag = "ImageTemp123456789";
        /// <summary>
        /// 冗余块儿标记 
        /// </summary>
        public static string PageMegerFlag = "mearge_nopage";

        /// <summary>
        ///段落冗余块儿标记
        /// </summary>
        public static string MarkFlag ="mark_";
        /// <summary>
        ///纯文本表格块儿标记
        /// </summary>
        public static string MarkRowFlag = "marktb_";
    }
}
