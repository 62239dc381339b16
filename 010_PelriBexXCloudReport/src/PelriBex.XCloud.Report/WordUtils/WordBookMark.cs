/*
 * Holds one Word bookmark with its replacement text and writes that text into the document.
 * SetBookMark picks its action from the bookmark name. Names containing "Image_" get a picture
 * loaded from the file path in Context, and names containing "RPC" have their whole paragraph text
 * replaced. All other names have their bookmark text set. CaptureImage re-encodes an image file to
 * PNG through GDI+ so that the copy can be added to the document, and errors are logged to the
 * console rather than thrown.
 */
using System;
using System.Linq;
using Xceed.Words.NET;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace PelriBex.XCloud.Report.WordUtils
{
    /// <summary>
    /// word标签
    /// </summary>
    public class WordBookMark
    {
        /// <summary>
        /// 标签索引号
        /// </summary>
        public int Order { get; set; }        

        /// <summary>
        /// 标签名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 替换内容
        /// </summary>
        public string Context { get; set; }

        /// <summary>
        /// The live bookmark; SetBookMark does nothing while it is null.
        /// </summary>
        public Bookmark BookMark { get; set; }

        /// <summary>
        /// 是否删除
        /// </summary>
        public bool IsRemove { get; set; }


        /// <summary>
        /// MDocument is used only by image bookmarks; without it an image bookmark is cleared but
        /// gets no new picture.
        /// </summary>
        public void SetBookMark(DocX MDocument = null)
        {

            // Bookmarks flagged for removal are left untouched.
            if (IsRemove) return;
            string Content = Context;
            try
            {

                if (BookMark == null)
                {
                    return;
                }
                string strContext = string.Empty;


                if (Content == null)
                {
                    strContext = string.Empty;
                }
                else if (Content.GetType() == typeof(Single))
                {
                    strContext = Convert.ToSingle(Content).ToString("F2");
                }
                else if (Content.GetType() == typeof(Double))
                {
                    strContext = Convert.ToDouble(Content).ToString("F2");
                }
                else if (Content.GetType() == typeof(DateTime))
                {
                    strContext = Convert.ToDateTime(Content).ToString("yyyy-MM-dd HH:mm:ss");
                }
                else
                {
                    // strContext drives only the image branch; the RPC and plain branches write
                    // Context directly.
                    strContext = Content.ToString();
                }

                #region 逻辑处理

                if (BookMark.Name.Contains("Image_"))//图片
                {
                    // Cleared before the picture is handled, so an image bookmark loses its text
                    // even when no picture results.
                    BookMark.SetText("");
                    Picture pic = null;
                    bool valid = true;

                    // Content equal to the bookmark name counts as unfilled, and only the clearing
                    // above applies.
                    if (strContext == BookMark.Name)
                    {
                        return;
                    }

                    if (System.IO.File.Exists(strContext))
                    {
                        try
                        {
                            if (MDocument != null)
                            {

                                var tempPath = Path.GetTempPath() + "\\" + System.Guid.NewGuid().ToString() + Path.GetExtension(strContext);
                                // Copies the source into a temp PNG, shifted by one pixel, before
                                // it is added to the document.
                                this.CaptureImage(strContext, 1, 1, tempPath);
                                pic = MDocument.AddImage(tempPath).CreatePicture();
                                // Fixed 350 by 300 size, whatever the source proportions.
                                pic.Width = 350;
                                pic.Height = 300;
                            }
                        }
                        catch
                        {
                            valid = false;
                        }
                    }
                    // With no picture in the paragraph, a new one is inserted at its start;
                    // otherwise the first picture is replaced unless loading failed.
                    if (BookMark.Paragraph.Pictures.Count == 0)
                    {
                        if (pic != null)
                        {
                            BookMark.Paragraph.InsertPicture(pic, 0);
                        }

                    }
                    else
                    {
                        if (valid)
                        {
                            BookMark.Paragraph.ReplacePicture(BookMark.Paragraph.Pictures[0], pic);
                        }
                    }


                }
                else if (BookMark.Name.Contains("RPC"))
                {
                    // Replaces the paragraph's full current text, not only the bookmark range,
                    // with Context.
                    BookMark.Paragraph.ReplaceText(BookMark.Paragraph.Text, Context, false);
                }
                else
                {
                    BookMark.SetText(Context);
                }

                #endregion


            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }


        /// <summary>
        /// Releases the GDI bitmap handle made by GetHbitmap, which the garbage collector does not
        /// free.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// 图片裁剪 20130929
        /// </summary>
        /// <param name="fromImagePath">来源上传图片地址</param>
        /// <param name="offsetX">裁剪的坐标x</param>
        /// <param name="offsetY">裁剪的坐标y</param>
        /// <param name="toImagePath">裁剪后生成的图片地址</param>
        public bool CaptureImage(string fromImagePath, int offsetX, int offsetY, string toImagePath)
        {
            try
            {
                System.Drawing.Image fromImage = System.Drawing.Image.FromFile(fromImagePath);

                Bitmap image = new Bitmap(fromImage.Width, fromImage.Height);

                Graphics g = Graphics.FromImage(image);

                // The source rectangle starts at the offset but keeps the full size, so the
                // content moves up and left by the offset and the strip at the right and bottom
                // edges is not drawn; with offsets 1 and 1 that strip is one pixel wide.
                g.DrawImage(fromImage, 0, 0, new Rectangle(offsetX, offsetY, fromImage.Width, fromImage.Height), GraphicsUnit.Pixel);

                IntPtr hBitmap = image.GetHbitmap();
                // FromHbitmap builds a separate Bitmap from the handle, so the handle can be
                // deleted right after.
                Bitmap b = System.Drawing.Image.FromHbitmap(hBitmap);
                DeleteObject(hBitmap);

                // Always written as PNG, whatever extension toImagePath has.
                b.Save(toImagePath, ImageFormat.Png);

                b.Dispose();
                g.Dispose();
                image.Dispose();
                fromImage.Dispose();

                return true;

            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
            // False after a logged exception.
            return false;


        }
    }
}
