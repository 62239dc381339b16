// 替代 Xceed.Words.NET 的 DocX（本处无可用的包）：只含 010 报告代码调用的成员，在 DocumentFormat.OpenXml 上实现。
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;

namespace Xceed.Words.NET
{
    /// <summary>
    /// 文档类型
    /// </summary>
    public enum DocumentTypes
    {
        Document
    }

    /// <summary>
    /// 文档中的元素（段落、书签、表格、行、单元格）
    /// </summary>
    public abstract class DocXElement<T> where T : DocumentFormat.OpenXml.OpenXmlElement
    {
        internal readonly DocX Document;
        internal readonly T Xml;

        internal DocXElement(DocX document, T xml)
        {
            Document = document;
            Xml = xml;
        }
    }

    /// <summary>
    /// Word 文档：在内存中编辑，Save 时写到创建或加载时的文件路径
    /// </summary>
    public class DocX : IDisposable
    {
        private readonly string filePath;
        private MemoryStream stream;
        private WordprocessingDocument package;
        private uint lastId;

        private DocX(string filePath, byte[] content)
        {
            this.filePath = filePath;
            Open(content);
        }

        private void Open(byte[] content)
        {
            stream = new MemoryStream();
            stream.Write(content, 0, content.Length);
            package = WordprocessingDocument.Open(stream, true);
            var document = package.MainDocumentPart.Document;
            lastId = document.Descendants<DW.DocProperties>().Select(d => d.Id.Value)
                .Concat(document.Descendants<W.BookmarkStart>().Select(b => uint.TryParse(b.Id, out uint id) ? id : 0U)).DefaultIfEmpty(0U).Max();
        }

        internal W.Body Body => package.MainDocumentPart.Document.Body;

        /// <summary>
        /// 加载已有的文档
        /// </summary>
        public static DocX Load(string filename)
        {
            return new DocX(filename, File.ReadAllBytes(filename));
        }

        /// <summary>
        /// 创建空文档，Save 时写到 filename
        /// </summary>
        public static DocX Create(string filename, DocumentTypes documentType = DocumentTypes.Document)
        {
            using (var blank = new MemoryStream())
            {
                using (var created = WordprocessingDocument.Create(blank, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
                {
                    // Unlike DocX.Create, which also adds default styles, settings and other
                    // parts, this stub's blank document holds only a main part with an empty body.
                    created.AddMainDocumentPart().Document = new W.Document(new W.Body());
                }
                return new DocX(filename, blank.ToArray());
            }
        }

        /// <summary>
        /// 应用模板：文档的内容、样式、页眉页脚都换成模板的
        /// </summary>
        public void ApplyTemplate(string templateFilePath)
        {
            package.Dispose();
            Open(File.ReadAllBytes(templateFilePath));
        }

        /// <summary>
        /// 所有书签（正文中，包括表格里的）
        /// </summary>
        public List<Bookmark> Bookmarks => Body.Descendants<W.BookmarkStart>().Select(b => new Bookmark(this, b)).ToList();

        /// <summary>
        /// 所有表格
        /// </summary>
        public List<Table> Tables => Body.Descendants<W.Table>().Select(t => new Table(this, t)).ToList();

        /// <summary>
        /// 把图片文件加入文档，返回可用于 CreatePicture 的图片
        /// </summary>
        public Image AddImage(string filename)
        {
            var content = File.ReadAllBytes(filename);
            using (var bitmap = System.Drawing.Image.FromStream(new MemoryStream(content)))
            {
                var part = package.MainDocumentPart.AddImagePart(ImagePartTypeOf(bitmap.RawFormat));
                part.FeedData(new MemoryStream(content));
                return new Image(this, package.MainDocumentPart.GetIdOfPart(part), bitmap.Width, bitmap.Height);
            }
        }

        private static ImagePartType ImagePartTypeOf(ImageFormat format)
        {
            if (format.Equals(ImageFormat.Jpeg)) return ImagePartType.Jpeg;
            if (format.Equals(ImageFormat.Gif)) return ImagePartType.Gif;
            if (format.Equals(ImageFormat.Bmp)) return ImagePartType.Bmp;
            if (format.Equals(ImageFormat.Tiff)) return ImagePartType.Tiff;
            return ImagePartType.Png;
        }

        /// <summary>
        /// 文档内未用过的编号（图片、书签）
        /// </summary>
        internal uint NextId()
        {
            return ++lastId;
        }

        /// <summary>
        /// 保存到文件（之后文档重新打开，此前取得的书签、表格等不再指向它）
        /// </summary>
        public void Save()
        {
            package.Dispose();
            var content = stream.ToArray();
            File.WriteAllBytes(filePath, content);
            Open(content);
        }

        public void Dispose()
        {
            package.Dispose();
            stream.Dispose();
        }
    }
}
