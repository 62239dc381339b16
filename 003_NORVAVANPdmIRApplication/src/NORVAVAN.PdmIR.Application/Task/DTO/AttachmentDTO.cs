using System;

namespace NORVAVAN.PdmIR.Application.Task.DTO
{
    public class AttachmentDTO
    {
        /// <summary>
        /// Unlike the string IDs on the other task DTOs, this ID is an integer.
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 补充拍摄的红外采图文件（非原始采图文件）
        /// </summary>
        public string IRPath { get; set; }
        /// <summary>
        /// 补充拍摄的可见光图片
        /// </summary>
        public string DCPath { get; set; }
        /// <summary>
        /// 拍摄时间
        /// </summary>
        public DateTime ShotDate { get; set; }
    }
}
