using NORVAVAN.PdmIR.Domain.Ledger.Entity;

namespace PelriBex.Navitir.Device.Model
{
    /// <summary>
    ///     检查文件信息（包含检测点对象和目标文件）
    /// </summary>
    public class InspectFileInfo
    {
        /// <summary>
        ///     构造函数初始化
        /// </summary>
        /// <param name="inspectionPoint">检测点对象</param>
        /// <param name="filePath">文件路径</param>
        public InspectFileInfo(InspectionPoint inspectionPoint, string filePath)
        {
            this.InspectionPoint = inspectionPoint;
            this.FilePath = filePath;
        }

        /// <summary>
        ///     检测点对象
        /// </summary>
        public InspectionPoint InspectionPoint { get; set; }

        /// <summary>
        ///     目标文件
        /// </summary>
        public string FilePath { get; set; }
    }
}
