using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Ledger.DTO
{
    /// <summary>
    /// 检测目标DTO
    /// </summary>
    public class DetectionTargetDTO
    {
        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 发射率
        /// </summary>
        public float Emissivity { get; set; }

        /// <summary>
        /// 是否删除
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// 是否启用独立可见光拍摄
        /// </summary>
        public bool IndependentEnable { get; set; }

        /// <summary>
        /// 检测目标名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 缺陷规则
        /// </summary>
        public List<DiagnosisRuleDTO> DefectRuleList { get; set; }

        #region 检测目标区域
        /// <summary>
        /// 相对点位图左上角的X坐标[0,1]
        /// </summary>
        public float X { get; set; }

        /// <summary>
        /// 相对点位图左上角的Y坐标[0,1]
        /// </summary>
        public float Y { get; set; }

        /// <summary>
        /// 相对点位图左下角的高度[0,1]
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        /// 相对点位图左下角的宽度[0,1]
        /// </summary>
        public float Width { get; set; }
        #endregion
    }
}
