// 替代 Xceed.Words.NET 的段落与书签（本处无可用的包）：只含 010 报告代码调用的成员，在 DocumentFormat.OpenXml 上实现。
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Xceed.Words.NET
{
    /// <summary>
    /// 段落
    /// </summary>
    public class Paragraph : DocXElement<W.Paragraph>
    {
        internal Paragraph(DocX document, W.Paragraph xml)
            : base(document, xml)
        {
        }

        /// <summary>
        /// 段落文字
        /// </summary>
        public string Text => string.Concat(Xml.Descendants<W.Text>().Select(t => t.Text));

        /// <summary>
        /// 段落中的图片
        /// </summary>
        public List<Picture> Pictures => Xml.Descendants<W.Drawing>().Select(d => new Picture(d)).ToList();

        /// <summary>
        /// 段落中的书签
        /// </summary>
        public IEnumerable<Bookmark> GetBookmarks()
        {
            return Xml.Descendants<W.BookmarkStart>().Select(b => new Bookmark(Document, b)).ToList();
        }

        /// <summary>
        /// 在第 index 个字符处插入图片
        /// </summary>
        public void InsertPicture(Picture picture, int index = 0)
        {
            // Unlike DocX, which splits the run containing index so the picture lands at that
            // character, this stub never splits a run: the picture goes before the first run
            // starting at or after index, or at the end.
            var run = new W.Run(picture.Detached());
            int offset = 0;
            foreach (var existing in Xml.Elements<W.Run>())
            {
                if (offset >= index)
                {
                    existing.InsertBeforeSelf(run);
                    return;
                }
                offset += existing.InnerText.Length;
            }
            Xml.AppendChild(run);
        }

        /// <summary>
        /// 用新图片替换段落中的图片
        /// </summary>
        public void ReplacePicture(Picture toBeReplaced, Picture replaceWith)
        {
            toBeReplaced.Drawing.InsertAfterSelf(replaceWith.Detached());
            toBeReplaced.Drawing.Remove();
        }

        /// <summary>
        /// 用文字替换书签处的内容
        /// </summary>
        public void ReplaceAtBookmark(string text, string bookmarkName)
        {
            GetBookmarks().FirstOrDefault(b => b.Name == bookmarkName)?.SetText(text);
        }

        /// <summary>
        /// 替换段落中的文字（文字可跨多个 run，替换后合并到第一个 run；不做修订标记）
        /// </summary>
        public void ReplaceText(string searchValue, string newValue, bool trackChanges = false)
        {
            var texts = Xml.Descendants<W.Text>().ToList();
            var text = string.Concat(texts.Select(t => t.Text));
            if (string.IsNullOrEmpty(searchValue) || !text.Contains(searchValue))
            {
                return;
            }
            texts[0].Text = text.Replace(searchValue, newValue);
            texts[0].Space = SpaceProcessingModeValues.Preserve;
            texts.Skip(1).ToList().ForEach(t => t.Remove());
        }
    }

    /// <summary>
    /// 书签
    /// </summary>
    public class Bookmark : DocXElement<W.BookmarkStart>
    {
        internal Bookmark(DocX document, W.BookmarkStart xml)
            : base(document, xml)
        {
        }

        public string Name => Xml.Name;

        /// <summary>
        /// 书签所在的段落（书签在段落之间时取其后的段落）
        /// </summary>
        public Paragraph Paragraph => new Paragraph(Document, Xml.Ancestors<W.Paragraph>().FirstOrDefault() ?? Xml.ElementsAfter().OfType<W.Paragraph>().FirstOrDefault());

        /// <summary>
        /// 书签起止之间（同一段落内）的文字换成 text，沿用原文字的格式
        /// </summary>
        public void SetText(string text)
        {
            W.RunProperties format = null;
            var node = Xml.NextSibling();
            while (node != null && !(node is W.BookmarkEnd end && end.Id == Xml.Id))
            {
                var next = node.NextSibling();
                if (node is W.Run run)
                {
                    format = format ?? run.RunProperties;
                    run.Remove();
                }
                node = next;
            }
            var textRun = new W.Run(new W.Text(text) { Space = SpaceProcessingModeValues.Preserve });
            if (format != null)
            {
                textRun.PrependChild(format.CloneNode(true));
            }
            Xml.InsertAfterSelf(textRun);
        }
    }
}
