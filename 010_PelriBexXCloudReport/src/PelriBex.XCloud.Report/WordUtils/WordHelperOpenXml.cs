/*
 * Merges several .docx files into one and replaces a document's header and footer, working on
 * files through the Open XML SDK. Merge copies the first file to the output path. It then appends
 * each further file as an embedded altChunk part, preceded by a page break or an empty paragraph.
 * AddHeaderFooter runs PrependHeader and then PrependFooter on the same file, and each of them
 * opens and disposes the document separately. Both helpers copy one header or footer from a
 * template, rebuild its image and diagram child parts under the template's relationship ids, and
 * point every section at the new part.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace PelriBex.XCloud.Report.WordUtils
{
    /// <summary>
    ///  Word 文档的合并 ，页眉页脚的添加 操作
    /// </summary>
    public static class WordHelperOpenXml
    {
        /// <summary>
        /// 合并Word文档 
        /// </summary>
        /// <param name="IsNewPages">各文件末尾是否换页（比文件个数多一个）：例如 20.03、20.05需要换页，IsNewPages = [false,true,false,true,false]</param>
        public static bool Merge(List<string> filepaths, string savapath,List<bool> IsNewPages = null)
        {
            // An empty list returns false before the output file is created or touched.
            if (filepaths.Count <= 0) return false;
            // The first file becomes the base document as is and overwrites any file already at
            // savapath. Only files from index 1 onward are appended below it.
            File.Copy(filepaths[0], savapath, true);
            // With no flags given, every entry is true, so each appended file starts on a new
            // page.
            if (IsNewPages == null)
            {
                IsNewPages = new List<bool>();
                filepaths.ForEach(a => IsNewPages.Add(true));
            }
            using (WordprocessingDocument mergedDocument = WordprocessingDocument.Open(savapath, true))
            {
                MainDocumentPart mainPart = mergedDocument.MainDocumentPart;
                for (int i = 1; i < filepaths.Count; i++)
                {
                    // Each appended file gets its own relationship id, for example AltChunkId1 and
                    // AltChunkId2, so each altChunk element points to a separate import part.
                    string altChunkId = "AltChunkId" + i;
                    AlternativeFormatImportPart chunk = mainPart.AddAlternativeFormatImportPart(AlternativeFormatImportPartType.WordprocessingML, altChunkId);
                    // The whole source file is stored unchanged as a WordprocessingML import part;
                    // its content is not parsed here.
                    using (FileStream fileStream = File.Open(filepaths[i], FileMode.Open))
                        chunk.FeedData(fileStream);
                    AltChunk altChunk = new AltChunk();
                    altChunk.Id = altChunkId;
                    try
                    {
                        // A page break goes in when the flag before or the flag after the join is
                        // set. Example with three files and flags [false,false,true]: i=1 checks
                        // flags 0 and 1, both false, so an empty paragraph separates the files;
                        // i=2 checks flags 1 and 2, and flag 2 is true, so a page break is used. A
                        // flag index past the end of the list throws inside the try, and that file
                        // then does not appear in the body.
                        if (IsNewPages[i - 1] || IsNewPages[i])
                        {
                            mainPart.Document.Body.AppendChild(new Paragraph(new Run(new Break() { Type = BreakValues.Page })));
                            // AppendChild has just put the separator paragraph at the end of the
                            // body, so it is the last Paragraph and the altChunk lands directly
                            // after it.
                            mainPart.Document.Body.InsertAfter(altChunk, mainPart.Document.Body.Elements<Paragraph>().Last());
                        }
                        else
                        {
                            // Same placement, but an empty paragraph replaces the page break, so
                            // the next file continues on the same page.
                            mainPart.Document.Body.AppendChild(new Paragraph());
                            mainPart.Document.Body.InsertAfter(altChunk, mainPart.Document.Body.Elements<Paragraph>().Last());
                        }
                    }
                    catch { }
                }
                // Writes the added paragraphs and altChunk elements into the main part before the
                // package closes.
                mainPart.Document.Save();
                mergedDocument.Close();
            }
            return true;
        }
        /// <summary>
        /// 将word模板中的页眉页脚添加到word文件中，在原有的页眉页脚基础上添加
        /// </summary>
        /// <param name="hfTemplatePath">页眉页脚模板路径</param>
        /// <param name="savePath">word文场保存路径</param>
        public static bool AddHeaderFooter(string hfTemplatePath,string savePath)
        {
            // Any exception from either pass makes the method return false. A missing template
            // skips both passes and still returns true. The header pass is written when its
            // document is disposed, before the footer pass opens the file again.
            try
            {
                if (File.Exists(hfTemplatePath))
                    PrependHeader(hfTemplatePath, savePath);
                if (File.Exists(hfTemplatePath))
                    PrependFooter(hfTemplatePath, savePath);
                return true;
            }
            catch
            {

            }
            return false;

        }
        /// <summary>
        /// Replaces every header in documentPath with the template's first header. The existing
        /// header parts are deleted up front, so old headers are never kept. If the template has no
        /// header, the document ends up with none.
        /// </summary>
        private static void PrependHeader(string headerTemplatePath, string documentPath)
        {
            using (WordprocessingDocument doc = WordprocessingDocument.Open(documentPath, true))
            {
                MainDocumentPart mainPart = doc.MainDocumentPart;
                mainPart.DeleteParts(mainPart.HeaderParts);

                // Each section's HeaderReference will point to this relationship id at the end.
                HeaderPart newHeaderPart = mainPart.AddNewPart<HeaderPart>();
                string newHeaderId = mainPart.GetIdOfPart(newHeaderPart);

                using (WordprocessingDocument template = WordprocessingDocument.Open(headerTemplatePath, true))
                {
                    HeaderPart headerPart = template.MainDocumentPart.HeaderParts.FirstOrDefault();

                    if (headerPart != null)
                    {
                        // The template header's XML is copied unchanged, so its references to
                        // images or diagrams still use the template's relationship ids. That is
                        // why the child parts below are recreated under the same ids.
                        newHeaderPart.FeedData(headerPart.GetStream());

                        // A paragraph without explicit line spacing gets zero space after it and
                        // the style id No Spacing. Paragraphs that already set spacing are left
                        // alone.
                        foreach (var paragraph in newHeaderPart.Header.Descendants<Paragraph>())
                        {
                            if (paragraph.ParagraphProperties == null)
                                paragraph.ParagraphProperties = new ParagraphProperties();
                            if (paragraph.ParagraphProperties.SpacingBetweenLines == null)
                            {
                                paragraph.ParagraphProperties.SpacingBetweenLines = new SpacingBetweenLines() { After = "0" };
                                paragraph.ParagraphProperties.ParagraphStyleId = new ParagraphStyleId() { Val = "No Spacing" };
                            }
                        }

                        //处理图片
                        var referenceList = new List<KeyValuePair<Type, Stream>>();
                        // First pass: for each image or diagram child of the template header,
                        // create an empty part of the type chosen in that branch on the new
                        // header, under the same relationship id. The type and the source stream
                        // are recorded in the same order. Image parts are always created with the
                        // image/png content type, and other kinds of child part are skipped.
                        foreach (var idPartPair in headerPart.Parts)
                        {
                            var sourcePart = headerPart.GetPartById(idPartPair.RelationshipId);
                            if (sourcePart is ImagePart)
                            {
                                newHeaderPart.AddNewPart<ImagePart>("image/png", idPartPair.RelationshipId);
                                referenceList.Add(new KeyValuePair<Type, Stream>(typeof(ImagePart), sourcePart.GetStream()));
                            }
                            else if (sourcePart is DiagramStylePart)
                            {
                                newHeaderPart.AddNewPart<DiagramStylePart>(idPartPair.RelationshipId);
                                referenceList.Add(new KeyValuePair<Type, Stream>(typeof(DiagramStylePart), sourcePart.GetStream()));
                            }
                            else if (sourcePart is DiagramColorsPart)
                            {
                                newHeaderPart.AddNewPart<DiagramColorsPart>(idPartPair.RelationshipId);
                                referenceList.Add(new KeyValuePair<Type, Stream>(typeof(DiagramColorsPart), sourcePart.GetStream()));
                            }
                            else if (sourcePart is DiagramDataPart)
                            {
                                newHeaderPart.AddNewPart<DiagramDataPart>(idPartPair.RelationshipId);
                                referenceList.Add(new KeyValuePair<Type, Stream>(typeof(DiagramDataPart), sourcePart.GetStream()));
                            }
                            else if (sourcePart is DiagramLayoutDefinitionPart)
                            {
                                newHeaderPart.AddNewPart<DiagramStylePart>(idPartPair.RelationshipId);
                                referenceList.Add(new KeyValuePair<Type, Stream>(typeof(DiagramStylePart), sourcePart.GetStream()));
                            }
                            else if (sourcePart is DiagramPersistLayoutPart)
                            {
                                newHeaderPart.AddNewPart<DiagramPersistLayoutPart>(idPartPair.RelationshipId);
                                referenceList.Add(new KeyValuePair<Type, Stream>(typeof(DiagramPersistLayoutPart), sourcePart.GetStream()));
                            }
                        }
                        // Second pass: the new header's child parts are visited in order, and the
                        // n-th part takes the n-th recorded stream when its runtime type equals
                        // the recorded type. A part with a different type stays empty. This runs
                        // while the template is still open, because the recorded streams belong to
                        // it.
                        int index = 0;
                        foreach (var item in newHeaderPart.Parts)
                        {
                            var sourcepart = newHeaderPart.GetPartById(item.RelationshipId);
                            var type = sourcepart.GetType();
                            if (type == referenceList[index].Key)
                            {
                                sourcepart.FeedData(referenceList[index].Value);
                            }

                            index++;
                        }
                    }
                    else
                    {
                        // The template has no header. This DeleteParts also removes the empty part
                        // added above, and every section loses its header references, so the
                        // document is saved with no header.
                        mainPart.DeleteParts(mainPart.HeaderParts);
                        foreach (var sectPr in mainPart.Document.Body.Descendants<SectionProperties>())
                        {
                            sectPr.RemoveAllChildren<HeaderReference>();
                        }
                        return;
                    }
                }

                // Every section drops its old references and gets one reference to the new header.
                // The reference is prepended because header and footer references come first in
                // section properties under the WordprocessingML schema.
                foreach (var sectPr in mainPart.Document.Body.Descendants<SectionProperties>())
                {
                    sectPr.RemoveAllChildren<HeaderReference>();

                    HeaderReference headerRef = new HeaderReference();
                    headerRef.Id = newHeaderId;
                    sectPr.PrependChild<HeaderReference>(headerRef);
                }
            }
        }
        /// <summary>
        /// Footer version of PrependHeader, with the same steps and rules, except that it takes the
        /// template's last footer part instead of the first.
        /// </summary>
        private static void PrependFooter(string footerTemplatePath, string documentPath)
        {
            using (WordprocessingDocument doc = WordprocessingDocument.Open(documentPath, true))
            {
                MainDocumentPart mainPart = doc.MainDocumentPart;
                mainPart.DeleteParts(mainPart.FooterParts);

                FooterPart newFooterPart = mainPart.AddNewPart<FooterPart>();
                string newFooterId = mainPart.GetIdOfPart(newFooterPart);

                using (WordprocessingDocument template = WordprocessingDocument.Open(footerTemplatePath, true))
                {
                    FooterPart footerPart = template.MainDocumentPart.FooterParts.LastOrDefault();

                    if (footerPart != null)
                    {
                        newFooterPart.FeedData(footerPart.GetStream());

                        foreach (var paragraph in newFooterPart.Footer.Descendants<Paragraph>())
                        {
                            if (paragraph.ParagraphProperties == null)
                                paragraph.ParagraphProperties = new ParagraphProperties();
                            if (paragraph.ParagraphProperties.SpacingBetweenLines == null)
                            {
                                paragraph.ParagraphProperties.SpacingBetweenLines = new SpacingBetweenLines() { After = "0" };
                                paragraph.ParagraphProperties.ParagraphStyleId = new ParagraphStyleId() { Val = "No Spacing" };
                            }
                        }

                        //处理图片
                        var referenceList = new List<KeyValuePair<Type, Stream>>();
                        // Recreates image and diagram children under their original relationship
                        // ids, as the header pass does, so the references in the copied footer XML
                        // resolve.
                        foreach (var idPartPair in footerPart.Parts)
                        {
                            var sourcePart = footerPart.GetPartById(idPartPair.RelationshipId);
                            if (sourcePart is ImagePart)
                            {
                                newFooterPart.AddNewPart<ImagePart>("image/png", idPartPair.RelationshipId);
                                referenceList.Add(new KeyValuePair<Type, Stream>(typeof(ImagePart), sourcePart.GetStream()));
                            }
                            else if (sourcePart is DiagramStylePart)
                            {
                                newFooterPart.AddNewPart<DiagramStylePart>(idPartPair.RelationshipId);
                                referenceList.Add(new KeyValuePair<Type, Stream>(typeof(DiagramStylePart), sourcePart.GetStream()));
                            }
                            else if (sourcePart is DiagramColorsPart)
                            {
                                newFooterPart.AddNewPart<DiagramColorsPart>(idPartPair.RelationshipId);
                                referenceList.Add(new KeyValuePair<Type, Stream>(typeof(DiagramColorsPart), sourcePart.GetStream()));
                            }
                            else if (sourcePart is DiagramDataPart)
                            {
                                newFooterPart.AddNewPart<DiagramDataPart>(idPartPair.RelationshipId);
                                referenceList.Add(new KeyValuePair<Type, Stream>(typeof(DiagramDataPart), sourcePart.GetStream()));
                            }
                            else if (sourcePart is DiagramLayoutDefinitionPart)
                            {
                                newFooterPart.AddNewPart<DiagramStylePart>(idPartPair.RelationshipId);
                                referenceList.Add(new KeyValuePair<Type, Stream>(typeof(DiagramStylePart), sourcePart.GetStream()));
                            }
                            else if (sourcePart is DiagramPersistLayoutPart)
                            {
                                newFooterPart.AddNewPart<DiagramPersistLayoutPart>(idPartPair.RelationshipId);
                                referenceList.Add(new KeyValuePair<Type, Stream>(typeof(DiagramPersistLayoutPart), sourcePart.GetStream()));
                            }
                        }
                        // Fills the recreated parts by position from the recorded streams while
                        // the template is still open. A type mismatch at a position leaves that
                        // part empty.
                        int index = 0;
                        foreach (var item in newFooterPart.Parts)
                        {
                            var sourcepart = newFooterPart.GetPartById(item.RelationshipId);
                            var type = sourcepart.GetType();
                            if (type == referenceList[index].Key)
                            {
                                sourcepart.FeedData(referenceList[index].Value);
                            }

                            index++;
                        }
                    }
                    else
                    {
                        // The template has no footer, so all footer parts, including the one just
                        // added, and all footer references are removed.
                        mainPart.DeleteParts(mainPart.FooterParts);
                        foreach (var sectPr in mainPart.Document.Body.Descendants<SectionProperties>())
                        {
                            sectPr.RemoveAllChildren<FooterReference>();
                        }
                        return;
                    }
                }

                // Points every section at the single new footer. Because this runs after
                // PrependHeader, the footer reference ends up ahead of the header reference in
                // each section.
                foreach (var sectPr in mainPart.Document.Body.Descendants<SectionProperties>())
                {
                    sectPr.RemoveAllChildren<FooterReference>();

                    FooterReference footerRef = new FooterReference();
                    footerRef.Id = newFooterId;
                    sectPr.PrependChild<FooterReference>(footerRef);
                }
            }
        }
    }
}
