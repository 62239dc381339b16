namespace PelriBex.Navitir.IR.File.Model
{
    /// <summary>
    /// 图像模式
    /// </summary>
    public enum IRViewMode
    {
        /// <summary>
        /// 纯红外模式
        /// </summary>
        IR = 0,
        /// <summary>
        /// 混合模式
        /// </summary>
        Mix = 1,
        /// <summary>
        /// 纯近景，就是可见光
        /// </summary>
        DC = 2
    }
}
