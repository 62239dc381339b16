using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Ledger.DTO
{
    /// <summary>
    /// 点位DTO
    /// </summary>
    public class InspectionPointDTO
    {
        /// <summary>
        /// ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 位置ID
        /// </summary>
        public string LocationID { get; set; }

        /// <summary>
        /// 设备ID
        /// </summary>
        public string DeviceID { get; set; }

        /// <summary>
        /// 位置名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 是否重点检测
        /// </summary>
        public bool Important { get; set; }

        /// <summary>
        /// dat路径
        /// </summary>
        public string DatFilePath { get; set; }

        /// <summary>
        /// dc路径
        /// </summary>
        public string DCFilePath { get; set; }

        /// <summary>
        /// 图片缩略图路径
        /// </summary>
        public string IRFilePath { get; set; }

        /// <summary>
        /// 标定状态
        /// </summary>
        public int TemplateState { get; set; }

        /// <summary>
        /// 检测目标列表
        /// </summary>
        public List<DetectionTargetDTO> InspectionTargetList { get; set; }

        /// <summary>
        /// 发射率
        /// </summary>
        public float Emissivity { get; set; }
    }
}
