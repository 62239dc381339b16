// 替代 Xceed.Words.NET 的表格、行、单元格（本处无可用的包）：只含 010 报告代码调用的成员，在 DocumentFormat.OpenXml 上实现。
using System.Collections.Generic;
using System.Linq;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Xceed.Words.NET
{
    /// <summary>
    /// 表格
    /// </summary>
    public class Table : DocXElement<W.Table>
    {
        internal Table(DocX document, W.Table xml)
            : base(document, xml)
        {
        }

        public List<Row> Rows => Xml.Elements<W.TableRow>().Select(r => new Row(Document, r)).ToList();

        public int RowCount => Rows.Count;

        public int ColumnCount => Xml.Elements<W.TableGrid>().SelectMany(g => g.Elements<W.GridColumn>()).Count();

        /// <summary>
        /// 表格样式名
        /// </summary>
        public string CustomTableDesignName => Xml.GetFirstChild<W.TableProperties>()?.TableStyle?.Val;

        /// <summary>
        /// 复制 row 插到第 index 行（书签换新编号）；keepFormatting 为 false 时不带文字格式
        /// </summary>
        public Row InsertRow(Row row, int index, bool keepFormatting)
        {
            var copy = (W.TableRow)row.Xml.CloneNode(true);
            foreach (var start in copy.Descendants<W.BookmarkStart>())
            {
                var id = Document.NextId().ToString();
                copy.Descendants<W.BookmarkEnd>().Where(e => e.Id == start.Id).ToList().ForEach(e => e.Id = id);
                start.Id = id;
            }
            if (!keepFormatting)
            {
                copy.Descendants<W.RunProperties>().ToList().ForEach(p => p.Remove());
            }
            var rows = Xml.Elements<W.TableRow>().ToList();
            if (index < rows.Count)
            {
                rows[index].InsertBeforeSelf(copy);
            }
            else
            {
                rows[rows.Count - 1].InsertAfterSelf(copy);
            }
            return new Row(Document, copy);
        }

        public void RemoveRow(int index)
        {
            Xml.Elements<W.TableRow>().ElementAt(index).Remove();
        }

        public void RemoveColumn(int index)
        {
            foreach (var row in Xml.Elements<W.TableRow>())
            {
                row.Elements<W.TableCell>().ElementAtOrDefault(index)?.Remove();
            }
            Xml.Elements<W.TableGrid>().SelectMany(g => g.Elements<W.GridColumn>()).ElementAtOrDefault(index)?.Remove();
        }

        public IEnumerable<Bookmark> GetBookmarks()
        {
            return Xml.Descendants<W.BookmarkStart>().Select(b => new Bookmark(Document, b)).ToList();
        }
    }

    /// <summary>
    /// 表格行
    /// </summary>
    public class Row : DocXElement<W.TableRow>
    {
        internal Row(DocX document, W.TableRow xml)
            : base(document, xml)
        {
        }

        public List<Cell> Cells => Xml.Elements<W.TableCell>().Select(c => new Cell(Document, c)).ToList();

        public List<Paragraph> Paragraphs => Xml.Descendants<W.Paragraph>().Select(p => new Paragraph(Document, p)).ToList();
    }

    /// <summary>
    /// 单元格
    /// </summary>
    public class Cell : DocXElement<W.TableCell>
    {
        internal Cell(DocX document, W.TableCell xml)
            : base(document, xml)
        {
        }

        public List<Paragraph> Paragraphs => Xml.Descendants<W.Paragraph>().Select(p => new Paragraph(Document, p)).ToList();
    }
}
