/*
 * Renders text as a QR code Bitmap of the requested size with ZXing.Net, encoding the text as
 * UTF-8 so non-ASCII characters are kept and using a one-module quiet margin; the caller owns the
 * returned Bitmap.
 */
using System.Drawing;
using ZXing;
using ZXing.QrCode;

namespace PelriBex.XCloud.Infrastructure.Utils
{
    /// <summary>
    /// 二维码工具（ZXing.Net）
    /// </summary>
    public static class ZXingUtils
    {
        /// <summary>
        /// 生成文本的二维码图片
        /// </summary>
        public static Bitmap GenerateText(string text, int width, int height)
        {
            BarcodeWriter writer = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new QrCodeEncodingOptions
                {
                    CharacterSet = "UTF-8",
                    Width = width,
                    Height = height,
                    Margin = 1
                }
            };
            return writer.Write(text);
        }
    }
}
