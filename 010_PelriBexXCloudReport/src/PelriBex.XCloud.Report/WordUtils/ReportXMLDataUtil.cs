/*
 * Loads the report translation table from ReportTemplateData.xml in the Consts.ReportTemplate
 * folder and returns one ReportTranslate for each child of the Root element. The Key,
 * EnglishFileName, ChineseFileName and ReportType subelements fill the matching properties. Any
 * other subelement is ignored, and a missing one leaves its property at the default. The file is
 * read again on every call.
 */
namespace PelriBex.XCloud.Report.WordUtils
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Xml;
    using PelriBex.XCloud.Report.Model;

    public static class ReportXMLDataUtil
    {
        public static List<ReportTranslate> QueryList()
        {
            List<ReportTranslate> list = new List<ReportTranslate>();
            string filename = File.ReadAllText(System.IO.Path.Combine(Consts.ReportTemplate, "ReportTemplateData.xml"));
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            doc.XmlResolver = null;
            doc.LoadXml(filename);
            // "//Root" matches the first Root element anywhere. If there is none, SelectSingleNode
            // returns null and the loop throws.
            foreach (XmlNode node in doc.SelectSingleNode("//Root").ChildNodes)
            {
                ReportTranslate reportTranslate = new ReportTranslate();
                foreach (XmlNode n in node.ChildNodes)
                {
                    if (string.Equals(n.Name, "Key"))
                    {
                        reportTranslate.Key = n.InnerText;
                        continue;
                    }
                    if (string.Equals(n.Name, "EnglishFileName"))
                    {
                        reportTranslate.English = n.InnerText;
                        continue;
                    }
                    if (string.Equals(n.Name, "ChineseFileName"))
                    {
                        reportTranslate.Chinese = n.InnerText;
                        continue;
                    }
                    if (string.Equals(n.Name, "ReportType"))
                    {
                        // Text "2" gives 2. Empty or non-numeric text throws FormatException,
                        // which aborts the whole load.
                        reportTranslate.ReportType = Convert.ToInt32(n.InnerText);
                    }
                }
                // Each child node is added, so a comment node under Root yields an entry with only
                // default values.
                list.Add(reportTranslate);
            }
            return list;
        }
    }
}
