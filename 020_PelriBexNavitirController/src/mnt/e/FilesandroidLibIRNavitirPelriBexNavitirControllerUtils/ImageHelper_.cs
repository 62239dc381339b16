/*
 * GDI+ helpers that each draw a source image onto a new bitmap through a Graphics object and
 * return that bitmap. UniteImage layers one image over another on a canvas sized to the first,
 * Zoom stretches to a given size, and ChangePictureAlpha scales opacity with a colour matrix. The
 * caller owns and must dispose each returned image.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace PelriBex.Navitir.Controller.Utils
{
    public class ImageHelper
    {
        /// <summary>
        /// 合成图片
        /// </summary>
        /// <param name="irImg"></param>
        /// <param name="dcImg"></param>
        /// <returns></returns>
        public static Image UniteImage(Image irImg, Image dcImg)
        {
            // The output size comes from irImg alone, so any part of dcImg beyond it is clipped.
            int width = irImg.Width;
            int height = irImg.Height;
            Bitmap result = new Bitmap(width, height);//生成一张图片，大小为原始的irImage图像  
            Graphics gptr = Graphics.FromImage(result);//为合成图片创建一个Graphics  
            // A transparent background means areas that neither image covers stay see-through.
            gptr.Clear(Color.Transparent);
            // dcImg is drawn first at its own size from the origin, so irImg, drawn second, covers
            // it wherever irImg's pixels are opaque.
            gptr.DrawImage(dcImg, 0, 0, dcImg.Width, dcImg.Height);
            ImageAttributes ImgAttributes = new ImageAttributes();//创建ImageAttributes对象  
            // TileFlipXY mirrors edge pixels during sampling, which keeps semi-transparent seams
            // from appearing at the image border.
            ImgAttributes.SetWrapMode(WrapMode.TileFlipXY);
            gptr.DrawImage(irImg, new Rectangle(0, 0, irImg.Width, irImg.Height), 0, 0, irImg.Width, irImg.Height, GraphicsUnit.Pixel, ImgAttributes);
            gptr.Dispose();

            return result;
        }

        /// <summary>
        /// 缩放图片
        /// </summary>
        /// <param name="image"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Bitmap Zoom(Image image, int width, int height)
        {
            // The image is stretched to exactly width by height, so its aspect ratio is not kept.
            Bitmap result = new Bitmap(width, height);//生成一张指定大小的图片  
            Graphics gptr = Graphics.FromImage(result);//为缩放后的图片创建一个Graphics  
            gptr.InterpolationMode = InterpolationMode.High;
            gptr.CompositingQuality = CompositingQuality.HighQuality;
            gptr.SmoothingMode = SmoothingMode.AntiAlias;
            gptr.DrawImage(image, new Rectangle(0, 0, width, height));
            gptr.Dispose();
            return result;
        }

        /// <summary>
        /// 调整图片透明度
        /// </summary>
        /// <param name="img"></param>
        /// <param name="opacityvalue"></param>
        /// <returns></returns>
        public static Image ChangePictureAlpha(Image img, float opacityvalue)
        {
            //注意：不用bitmap对象加载就修改不成功！   
            Bitmap pbackimage = new Bitmap(img.Width, img.Height);
            Graphics grap = Graphics.FromImage(pbackimage);
            // A new ColorMatrix is the identity, so only Matrix33, the alpha scale, changes. With
            // opacityvalue 0.5, a pixel alpha of 255 becomes about 128, and 0 removes the image
            // entirely.
            ColorMatrix cm = new ColorMatrix();
            cm.Matrix33 = opacityvalue;
            ImageAttributes ia = new ImageAttributes();
            ia.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            // The output keeps the source size. The attributes apply the alpha scaling as each
            // pixel is drawn onto the blank bitmap.
            grap.DrawImage(img, new Rectangle(0, 0, pbackimage.Width, pbackimage.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, ia);

            grap.Dispose();
            return pbackimage;

        }
    }
}
