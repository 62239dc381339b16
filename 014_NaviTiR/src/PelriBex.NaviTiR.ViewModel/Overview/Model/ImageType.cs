namespace PelriBex.NaviTiR.ViewModel.Overview.Model {
    /// <summary>
    /// 图片类型
    /// </summary>
    public enum ImageType : int {
        /// <summary>
        /// 全景图
        /// </summary>
        Jpeg,

        /// <summary>
        /// 缩略图
        /// </summary>
        Png,

        /// <summary>
        /// 伪彩图
        /// </summary>
        Bmp,

        /// <summary>
        /// 红外图
        /// </summary>
        Gif
    }
}
