/*
 * Renders a raw temperature frame into a 32-bit ARGB bitmap using a colour bar that CreateModel
 * must set first. Each sample is mapped linearly between the bar's low and high values onto the
 * bar's colours. The pixel rows are then copied into a locked bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace PelriBex.Navitir.IR.Native.File.Libvt
{
    /// <summary>
    /// 温度图像渲染：按色标把温度数据转换为伪彩图像
    /// </summary>
    public class LibvtSDK
    {
        /// <summary>
        /// 色标：最低温、最高温（温度数据单位）及256个颜色
        /// </summary>
        private libvt_st_cbar model;

        /// <summary>
        /// 创建渲染模型
        /// </summary>
        /// <param name="cbar">色标</param>
        public void CreateModel(libvt_st_cbar cbar)
        {
            model = cbar;
        }

        /// <summary>
        /// 生成伪彩图像
        /// </summary>
        /// <param name="width">图像宽度</param>
        /// <param name="height">图像高度</param>
        /// <param name="alpha">透明度，0~255</param>
        /// <param name="frame">温度数据</param>
        /// <returns>伪彩图像</returns>
        public Image CreateImage(int width, int height, byte alpha, ushort[] frame)
        {
            // Max(1, …) prevents division by zero when the low and high values are equal.
            int span = Math.Max(1, model.vh - model.vl);
            int[] pixels = new int[width * height];
            for (int i = 0; i < pixels.Length; i++)
            {
                // Samples below vl clamp to colour 0 and samples above vh clamp to 255, so the bar
                // must hold at least 256 colours. For example, with vl 2900 and vh 3100, a sample
                // of 3000 gives 100*255/200 = 127.
                int index = Math.Min(255, Math.Max(0, (frame[i] - model.vl) * 255 / span));
                libvt_st_color color = model.b[index];
                // The same alpha applies to every pixel, packed above the red, green and blue
                // bytes in ARGB order.
                pixels[i] = alpha << 24 | color.r << 16 | color.g << 8 | color.b;
            }
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < height; y++)
            {
                // Rows are copied one at a time because the bitmap's Stride can be wider than
                // width × 4 bytes.
                Marshal.Copy(pixels, y * width, data.Scan0 + y * data.Stride, width);
            }
            bmp.UnlockBits(data);
            return bmp;
        }
    }
}
