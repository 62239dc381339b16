using System.Drawing;

namespace PelriBex.Navitir.IR.File.Model
{
    /// <summary>
    /// 调色板信息
    /// </summary>
    public class PaletteData
    {
        /// <summary>
        /// 调色板图片
        /// </summary>
        public Image PaletteImage { get; set; }

        /// <summary>
        /// 温度标尺信息
        /// </summary>
        public ScaleModel ScaleInfo { get; set; }
    }
}
