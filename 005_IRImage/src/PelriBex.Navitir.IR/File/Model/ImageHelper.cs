/*
 * Extension methods on System.Drawing images for the view modes: resizing, changing opacity and
 * drawing the infrared image over the visual one. Each method draws into a new Bitmap and leaves
 * the source images unchanged. A blended view uses ChangePictureAlpha on the infrared image before
 * UniteImage, since UniteImage draws it at full strength.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace PelriBex.Navitir.IR.File.Model
{
    public static class ImageHelper
    {
        /// <summary>
        /// 图片混合
        /// </summary>
        /// <param name="irImg"></param>
        /// <param name="dcImg"></param>
        /// <returns></returns>
        public static Bitmap UniteImage(this Image irImg, Image dcImg)
        {
            // The result always has the infrared image's size; the visual image is not scaled to
            // fit.
            int width = irImg.Width;
            int height = irImg.Height;
            
            Bitmap img = new Bitmap(width, height);//创建大小为 width  和高 height 的位图
            Graphics g = Graphics.FromImage(img);
            g.Clear(Color.Transparent);//设置图片背景为透明的
            // The visual image is drawn at its own pixel size from the origin. A larger one is
            // cropped; a smaller one leaves transparent margins.
            g.DrawImage(dcImg, 0, 0, dcImg.Width, dcImg.Height);
            ImageAttributes attr = new ImageAttributes();
            // With TileFlipXY, edge pixels are sampled from mirrored copies of the image instead
            // of from outside it.
            attr.SetWrapMode(WrapMode.TileFlipXY);
            // Drawn on top, the infrared image hides the visual one except where its pixels are
            // not fully opaque.
            g.DrawImage(irImg, new Rectangle(0, 0, irImg.Width, irImg.Height), 0, 0, irImg.Width, irImg.Height,GraphicsUnit.Pixel, attr);

            g.Dispose();
            return img;
        }

        /// <summary>
        /// 调整大小
        /// </summary>
        /// <param name="image"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Bitmap Zoom(this Image image, int width, int height)
        {
            // Stretches to exactly width by height with no aspect-ratio keeping; for example,
            // 320x240 becomes 640x360 with its pixels stretched unevenly.
            Bitmap resized = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(resized))
            {
                graphics.InterpolationMode = InterpolationMode.High;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.DrawImage(image, new Rectangle(0, 0, width, height));
            }
            return resized;
        }
        /// <summary>
        /// 设置透明度
        /// </summary>
        /// <param name="img"></param>
        /// <param name="opacityvalue"></param>
        /// <returns></returns>
        public static Bitmap ChangePictureAlpha(this Image img, float opacityvalue)
        {
            Bitmap pimg = new Bitmap(img.Width, img.Height);
            Graphics graphics = Graphics.FromImage(pimg);
            ColorMatrix colorMatrix = new ColorMatrix();

            // A new ColorMatrix is the identity, so only the alpha channel is scaled. For example,
            // 0.5 turns alpha 255 into about 128, and 0 makes the image invisible.
            colorMatrix.Matrix33 = opacityvalue;
            ImageAttributes imgAttributes = new ImageAttributes();
            imgAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            graphics.DrawImage(img, new Rectangle(0, 0, pimg.Width, pimg.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imgAttributes);

            graphics.Dispose();
            return pimg;
        }
    }
}
