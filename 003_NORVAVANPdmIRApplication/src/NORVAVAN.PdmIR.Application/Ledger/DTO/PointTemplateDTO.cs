using PelriBex.Navitir.Types;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Ledger.DTO
{
    /// <summary>
    /// 模板对象
    /// </summary>
    public class PointTemplateDTO
    {
        /// <summary>
        /// 可见光图片路径(重温台账包里的位置)
        /// </summary>
        public string DCPath { get; set; }
        /// <summary>
        /// 红外的图片路径（重温台账包里的位置）
        /// </summary>
        public string IRPath { get; set; }
        /// <summary>
        /// 模板路径（重温台账包里的位置）
        /// </summary>
        public string ORBPath { get; set; }
        /// <summary>
        /// 模板更新标志（时间戳）
        /// </summary>
        public long UpdateTicks { get; set; }
        /// <summary>
        /// 可见光图片的base64数据
        /// </summary>
        public string DCImageData { get; set; }
        /// <summary>
        /// 红外的图片的base64数据
        /// </summary>
        public string IRImageData { get; set; }
        /// <summary>
        /// 图片宽
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// 图片高
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// 图片的采图模式
        /// </summary>
        public ImageType ImageModel { get; set; }
        /// <summary>
        /// 模板状态
        /// </summary>
        public TemplateState State { get; set; }

        /// <summary>
        /// 检测目标列表
        /// </summary>
        public List<DetectionTargetDTO> DetectionTargetList { get; set; }

    }
}
