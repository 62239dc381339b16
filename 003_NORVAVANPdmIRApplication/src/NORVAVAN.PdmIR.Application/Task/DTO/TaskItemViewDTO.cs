namespace NORVAVAN.PdmIR.Application.Task.DTO
{
    /// <summary>
    /// 单个任务项
    /// </summary>
    public class TaskItemViewDTO
    {
        /// <summary>
        /// 任务项ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 测试点ID
        /// </summary>
        public string PointID { get; set; }

        /// <summary>
        /// 位置
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// 设备
        /// </summary>
        public string Device { get; set; }

        /// <summary>
        /// 相位
        /// </summary>
        public string Phase { get; set; }

        /// <summary>
        /// 部件
        /// </summary>
        public string Part { get; set; }

        /// <summary>
        /// 紧急缺陷数量
        /// </summary>
        public int EmergencyDefectCount { get; set; }

        /// <summary>
        /// 重要缺陷数量
        /// </summary>
        public int CriticalDefectCount { get; set; }

        /// <summary>
        /// 一般缺陷数量
        /// </summary>
        public int GeneralDefectCount { get; set; }

        /// <summary>
        /// 注意缺陷数量
        /// </summary>
        public int AttentionCount { get; set; }

        /// <summary>
        /// 正常数量
        /// </summary>
        public int NormalCount { get; set; }

        /// <summary>
        /// 当前任务项总共的点的数量
        /// </summary>
        public int TotalCount { get; set; }
    }
}
