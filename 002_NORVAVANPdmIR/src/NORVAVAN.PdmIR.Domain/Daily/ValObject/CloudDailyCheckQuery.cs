namespace NORVAVAN.PdmIR.Domain.Daily.ValObject {
    /// <summary>
    /// 云端日常巡检对象校验查询对象
    /// </summary>
    public class CloudDailyCheckQuery {
        /// <summary>
        /// 唯一标识
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 上次同步时间
        /// </summary>
        public long updateTicks { get; set; }
    }
}
