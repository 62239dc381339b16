using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System.Collections.Generic;
using System.Drawing;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Application.Ledger.Request
{
    /// <summary>
    /// 保存点位模板请求
    /// </summary>
    public class SavePointTemplateRequest
    {
        /// <summary>
        /// dc文件路径
        /// </summary>
        public string DCFilePath { get; set; }
        /// <summary>
        /// 红外缩略图
        /// </summary>
        public string IRFilePath { get; set; }
        /// <summary>
        /// 红外缩略图尺寸
        /// </summary>
        public Size IRSize { get; set; }
        /// <summary>
        /// 检测目标
        /// </summary>
        public List<DetectionTargetDTO> InspectionTargetList { get; set; }
        /// <summary>
        /// 标定状态
        /// </summary>
        public TemplateState TemplateState { get; set; }
    }
}
