/*
 * Named rectangle region with an emissivity. The adapter builds these from the file's rectangle
 * markers and writes name, location and emissivity back through SaveMarker and UpdateMarker.
 */
using System.Drawing;

namespace PelriBex.Navitir.IR.File.Model
{
    /// <summary>
    /// 矩形标记
    /// </summary>
    public class RetangleMarker
    {
        /// <summary>
        /// 矩形标记的文件名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 矩形标记的发射率
        /// </summary>
        public float Emissivity { get; set; }

        /// <summary>
        /// 矩形标记的位置坐标
        /// </summary>
        public Rectangle Location { get; set; }

        public RetangleMarker(string name, float emissivity, Rectangle rect) 
        {
            Name = name;
            Emissivity = emissivity;
            Location = rect;
        }

    }
}
