using System.Drawing;

namespace PelriBex.Navitir.IR.File.Model
{
    /// <summary>
    /// 红外图像数据帧
    /// </summary>
    public class ImageFrame
    {
        /// <summary>
        /// 红外图像
        /// </summary>
        public Image IRImage { get; set; }

        /// <summary>
        /// 红外图像大小
        /// </summary>
        public Size IRSize { get; set; }
    }
}
