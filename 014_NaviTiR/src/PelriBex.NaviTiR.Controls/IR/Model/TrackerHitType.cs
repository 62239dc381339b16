namespace PelriBex.NaviTiR.Controls.IR.Model {
    /// <summary>
    /// 鼠标所有可能点击到的内容
    /// </summary>
    public enum TrackerHitType {
        /// <summary>
        /// 未包含
        /// </summary>
        hitNothing = -1,
        /// <summary>
        /// 左上
        /// </summary>
        hitTopLeft = 0,
        /// <summary>
        /// 右上
        /// </summary>
        hitTopRight = 1,
        /// <summary>
        /// 右下
        /// </summary>
        hitBottomRight = 2,
        /// <summary>
        /// 左下
        /// </summary>
        hitBottomLeft = 3,
        /// <summary>
        /// 上
        /// </summary>
        hitTop = 4,
        /// <summary>
        /// 右
        /// </summary>
        hitRight = 5,
        /// <summary>
        /// 下
        /// </summary>
        hitBottom = 6,
        /// <summary>
        /// 左
        /// </summary>
        hitLeft = 7,
        /// <summary>
        /// 中
        /// </summary>
        hitMiddle = 8,
        /// <summary>
        /// 轮廓
        /// </summary>
        hitEdge = 9,
        /// <summary>
        /// 直线起始点
        /// </summary>
        hitStart = 10,
        /// <summary>
        /// 直线终点
        /// </summary>
        hitEnd = 11 
    }
}
