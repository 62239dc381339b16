namespace PelriBex.Navitir.Controller.VO.Main
{
    /// <summary>
    /// 台账测试点
    /// </summary>
    public class LedgerTestPointVO
    {
        /// <summary>
        /// 测试点ID
        /// </summary>
        public string PointID { get; set; }

        /// <summary>
        /// 站点ID
        /// </summary>
        public string SiteID { get; set; }

        /// <summary>
        /// 站点名
        /// </summary>
        public string Site { get; set; }

        /// <summary>
        /// 间隔名
        /// </summary>
        public string Bay
        {
            get;
            set;
        }

        /// <summary>
        /// 设备名
        /// </summary>
        public string Equipment
        {
            get;
            set;
        }

        /// <summary>
        /// 测试点部位名(含相位+部位名)
        /// </summary>
        public string Part
        {
            get;
            set;
        }

        /// <summary>
        /// 紧急缺陷统计
        /// </summary>
        public int EmergencyDefectCount
        {
            get;
            set;
        }

        /// <summary>
        /// 严重缺陷统计
        /// </summary>
        public int CriticalDefectCount
        {
            get;
            set;
        }

        /// <summary>
        /// 一般缺陷统计
        /// </summary>
        public int GeneralDefectCount
        {
            get;
            set;
        }

        /// <summary>
        /// 关注缺陷统计
        /// </summary>
        public int AttentionCount
        {
            get;
            set;
        }

        /// <summary>
        /// 正常统计
        /// </summary>
        public int NormalCount
        {
            get;
            set;
        }
    }
}
