/*
 * Keeps report templates as zip packages in the Consts.ReportTemplate folder, with one database
 * row per template through the DAO. QueryList filters rows by report type and names them from the
 * XML translation list. GetReportTemplate picks a package by UI language, extracts it through
 * UnZipService, reads its first JSON file into a ReportTemplate and rebases every listed file onto
 * the extraction folder. Import checks an uploaded package in a fresh temp folder before copying
 * it into the template folder and inserting its row.
 */
namespace PelriBex.XCloud.Report.Repository
{
    using PelriBex.XCloud.Infrastructure.Utils;
    using PelriBex.XCloud.Report.Base;
    using PelriBex.XCloud.Report.DataBase.Model;
    using PelriBex.XCloud.Report.Model;
    using PelriBex.XCloud.Report.Service;
    using PelriBex.XCloud.Report.WordUtils;
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Report.Entity;
    using NORVAVAN.PdmIR.Domain.Report.Repository;
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// 报表模板，本地文件文件系统实现
    /// </summary>
    public class ReportTemplateRepositoryImpl : IReportTemplateRepository
    {
        /// <summary>
        /// Created once in the constructor by the factory; every query and insert goes through it.
        /// </summary>
        private IDAOBase<ReportTemplateModel> ReportTemplateDAO;

        private UnZipService unZipService = new UnZipService();

        public ReportTemplateRepositoryImpl()
        {
            ReportTemplateDAO = DAOFactory<ReportTemplateModel>.CreateDAO();
        }

        /// <summary>
        /// Loads all stored rows and filters them in memory by type number; each matching row
        /// yields a ReportTemplate whose Name is the XML Key, not the row's own name.
        /// </summary>
        public List<ReportTemplate> QueryList(PelriBex.Navitir.Types.ReportType reportType)
        {
            var temps = ReportTemplateDAO.QueryList();//数据库中的数据
            var templates = new List<ReportTemplate>();
            temps.FindAll(a => a.ReportType == reportType.Type).ForEach(a =>
            {
            templates.Add(new ReportTemplate { Name = this.GetReportName(a.ReportType), CreateDate = a.ModifiedDate, ReportType = a.ReportType });//xml中的数据
            });
            return templates;
        }
        /// <summary>
        /// Takes the first XML entry with this report type, so a later entry sharing the type is
        /// never used here.
        /// </summary>
        private string GetReportName(int ReportType)
        {
            return ReportXMLDataUtil.QueryList().Find(p => p.ReportType == ReportType).Key;
        }

        public ReportTemplate GetReportTemplate(PelriBex.Navitir.Types.ReportTemplateID templateID)
        {
            ReportTemplate template = new ReportTemplate();

            var reprotTranslateList = ReportXMLDataUtil.QueryList();
            var reportTranslate = reprotTranslateList.Find(p => p.Key == templateID.Key);

            // Without the template folder the caller gets an empty template with no ReportType
            // set.
            if (!Directory.Exists(Consts.ReportTemplate))
            {
                return template;
            }
            var reportTemplateMessage = Consts.ReportTemplate;
            string reportName;
            string[] files;
            string languageType = PelriBex.LanguageUtils.LanguageUtil.GetLanguageType();
            // Only these three exact spellings select the English package; any other value,
            // including "EN-US", falls back to the Chinese one.
            if (languageType == "EN" || languageType == "en" || languageType == "en-US")
            {
                reportName = reportTranslate.English;
            }
            else
            {
                reportName = reportTranslate.Chinese;
            }
            // The localized name is a GetFiles search pattern, so wildcards in it may match
            // several files; only the first match is used.
            files = Directory.GetFiles(reportTemplateMessage, reportName);
            if (files != null && files.Length > 0)
            {
                string zipfilePath = files[0];
                // Extracts beside the zip into a folder named after it without extension, e.g.
                // Report.zip goes to folder Report.
                string unZipFilePath = Path.Combine(Consts.ReportTemplate, Path.GetFileNameWithoutExtension(zipfilePath));

                if (!this.unZipService.UnZip(zipfilePath, unZipFilePath))
                {
                    return template;
                }
                var templateJsonFiles = Directory.GetFiles(unZipFilePath, "*.json");
                if (templateJsonFiles.Length != 0)
                {
                    try
                    {
                        using (FileStream fileStream = File.OpenRead(templateJsonFiles[0]))
                        {
                            using (StreamReader streamReader = new StreamReader(fileStream))
                            {
                                template = JsonUtil.FromJson<ReportTemplate>(streamReader.ReadToEnd());
                            }
                        }
                        List<string> flist = new List<string>();
                        // Each of the four lists and the header/footer entry is rebased through
                        // CombineInFolder, so an entry such as "cover.docx" becomes that file's
                        // path inside the extraction folder.
                        for (int i = 0; i < template.Images.Count; i++)
                        {
                            flist.Add(CombineInFolder(unZipFilePath, template.Images[i]));
                        }
                        template.Images = flist;
                        flist = new List<string>();
                        for (int i = 0; i < template.CoverTemplates.Count; i++)
                        {
                            flist.Add(CombineInFolder(unZipFilePath, template.CoverTemplates[i]));
                        }
                        template.CoverTemplates= flist;
                        flist = new List<string>();
                        for (int i = 0; i < template.DataTemplates.Count; i++)
                        {
                            flist.Add(CombineInFolder(unZipFilePath, template.DataTemplates[i]));
                        }
                        template.DataTemplates= flist;
                        flist = new List<string>();
                        for (int i = 0; i < template.LastTemplates.Count; i++)
                        {
                            flist.Add(CombineInFolder(unZipFilePath, template.LastTemplates[i]));
                        }
                        template.LastTemplates = flist;
                        if (!string.IsNullOrEmpty(template.HearderFooter))
                        {
                            template.HearderFooter = CombineInFolder(unZipFilePath, template.HearderFooter);
                        }
                    }
                    catch (InvalidDataException)
                    {
                        // A listed path leading out of the extraction folder discards everything
                        // read so far and yields a fresh empty template.
                        template = new ReportTemplate();
                    }
                    catch
                    {
                    }
                }
            }
            // Set on every path past the folder check, so the XML entry's type is carried even
            // when no package matched or its contents were rejected.
            template.ReportType = reportTranslate.ReportType;
            return template;
        }

        /// <summary>
        /// Returns the joined path unchanged only when its full form lies inside baseFolder, e.g.
        /// base C:\T\pack with "img\a.png" gives C:\T\pack\img\a.png, while "..\x.docx" resolves to
        /// C:\T\x.docx and throws InvalidDataException.
        /// </summary>
        private static string CombineInFolder(string baseFolder, string relativePath)
        {
            string combined = Path.Combine(baseFolder, relativePath);
            // The trailing separator stops a sibling such as C:\T\pack2 from passing the prefix
            // test for C:\T\pack; the comparison ignores case.
            string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(combined);
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("Template file path is outside the template folder: " + relativePath);
            }
            return combined;
        }

        public Result Import(string filePath)
        {
            // Works on a copy in a new GUID-named temp folder, so a rejected package never reaches
            // the template folder.
            string tempPath = System.IO.Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(tempPath);
            string tempFile = Path.Combine(tempPath, Path.GetFileName(filePath));
            File.Copy(filePath, tempFile, true);
            string unZipPath = Path.Combine(tempPath, Path.GetFileNameWithoutExtension(filePath));

            if (!unZipService.UnZip(tempFile, unZipPath))
            {
                return new Result(false) { Message =  PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeCompressionError") };
            }
            var templateJsonFiles = Directory.GetFiles(unZipPath, "*.json");
            if (templateJsonFiles.Length == 0)
            {
                return new Result(false) { Message =  PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResFileFormatError") };
            }
            ReportTemplate template = new ReportTemplate();
            using (FileStream fileStream = File.OpenRead(templateJsonFiles[0]))
            {
                using (StreamReader streamReader = new StreamReader(fileStream))
                {
                    template = JsonUtil.FromJson<ReportTemplate>(streamReader.ReadToEnd());
                }
            }

            // A package whose JSON has no Name is refused, since Name is the key of the database
            // row.
            if (template == null || string.IsNullOrEmpty(template.Name))
            {
                return new Result(false) { Message =  PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResFileFormatError") };
            }

            var temp = ReportTemplateDAO.GetByKey(template.Name) as ReportTemplateModel;

            // An existing row with this Name blocks the import before anything is written to the
            // template folder.
            if (temp != null && !string.IsNullOrEmpty(temp.Name))
            {
                return new Result(false) { Message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResFileExist") };
            }

            string target = Path.Combine(Consts.ReportTemplate, Path.GetFileName(filePath));
            File.Copy(tempFile, target, true);
            // Stores the file name only; GetReportTemplate finds packages by the localized XML
            // names, not through this column.
            ReportTemplateDAO.Insert(new ReportTemplateModel { Name = template.Name, ReportType = template.ReportType, ModifiedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), TemplateFileName = Path.GetFileName(filePath) });

            return Result.SuccessResult();
        }
    }
}
