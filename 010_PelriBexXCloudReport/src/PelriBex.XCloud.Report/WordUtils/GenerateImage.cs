/*
 * Re-encodes an image file as JPEG at quality 80 by drawing it onto a new bitmap of the same size
 * and saving that bitmap to the target path. GetEncoderInfo finds the installed JPEG encoder by
 * its MIME type. Any exception is written to the console, and the method returns false.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;

namespace PelriBex.XCloud.Report.WordUtils
{
    public static class GenerateImage
    {
        /// <summary>
        /// 生成图片
        /// </summary>
        /// <param name="fromImagePath"></param>
        /// <param name="toImagePath"></param>
        public static bool Generate(string fromImagePath, string toImagePath)
        {
            try
            {
                // The source rectangle starts at (1,1), so the picture is shifted one pixel up and
                // left; the bitmap's last row and column get no source pixels.
                int x = 1;
                int y = 1;

                ImageCodecInfo ici = GetEncoderInfo("image/jpeg");
                System.Drawing.Imaging.Encoder ecd = System.Drawing.Imaging.Encoder.Quality;
                EncoderParameter p;
                EncoderParameters eps = new EncoderParameters(1);
                // Quality uses the encoder's 0 to 100 scale. The value is a long so that this
                // overload sets a long-typed parameter.
                p = new EncoderParameter(ecd, 80L);
                eps.Param[0] = p;

                // Image.FromFile keeps the source file locked until it is disposed, so saving over
                // fromImagePath inside this block fails.
                using (Image img = Image.FromFile(fromImagePath))
                {
                    using (Bitmap bitmap = new Bitmap(img.Width, img.Height))
                    {
                        using (Graphics g = Graphics.FromImage(bitmap))
                        {
                            g.DrawImage(img,
                                0,
                                0,
                                new Rectangle(x, y, img.Width, img.Height),
                                GraphicsUnit.Pixel);

                            // If no JPEG encoder was found, ici is null and Save throws, which the
                            // catch turns into a false result.
                            bitmap.Save(toImagePath, ici, eps);
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return false;
        }


        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            // Returns the first encoder whose MimeType matches exactly, or null when none matches.
            for (j = 0; j < encoders.Length; j++)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }
    }
}
