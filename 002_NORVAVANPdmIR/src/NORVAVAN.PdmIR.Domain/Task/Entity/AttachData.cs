using System;

namespace NORVAVAN.PdmIR.Domain.Task.Entity
{
    /// <summary>
    /// 附属属性（附加图片）数据
    /// </summary>
    public class AttachData
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 所属数据项ID
        /// </summary>
        public string TaskItemID { get; set; }
        /// <summary>
        /// 红外图像文件路径
        /// </summary>
        public string IRPath { get; set; }
        /// <summary>
        /// 数码图像文件路径
        /// </summary>
        public string DCPath { get; set; }
        /// <summary>
        /// 拍摄日期
        /// </summary>
        public DateTime ShotDate { get; set; }
    }
}
