/*
 * Turns a ledger file on disk into a Ledger, caches it and reads it back by ID, and writes a
 * ledger out as an FZip file. ConvertLedger picks the converter from the file type, stores a
 * successful result under its ID tagged "File", then loads a template for each point that has a
 * dat path. GetLedger and ClearCahce rebuild that same key, so they find only ledgers that
 * ConvertLedger cached. Conversion and export failures come back as unsuccessful results carrying
 * the exception message.
 */
using System.IO;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Repository.Converter;
using PelriBex.XCloud.Repository.Service;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Cache;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.File;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;

namespace PelriBex.XCloud.Repository.File
{
    public class LedgerFileRepositoryImpl:ILedgerFileRepository
    {
        private ICacheProvider cacheProvider;

        public LedgerFileRepositoryImpl(ICacheProvider cacheProvider)
        {
            this.cacheProvider = cacheProvider;
        }

        public Result<Ledger> ConvertLedger(LedgerFile ledgerFile)
        {
            try
            {
                // A missing file returns a localized not-found message before any converter runs.
                if (!System.IO.File.Exists(ledgerFile.FilePath))
                {
                    return new Result<Ledger>(false){ Message = LanguageUtil.GetLanguageStr("ResFileNotFound") };
                }
                Result<Ledger> result;
                // Any file type other than EXCEL goes to the FZip converter.
                if (ledgerFile.FileType == LedgerFileType.EXCEL) {
                    result = LedgerExcelFileConverter.ToLedger(ledgerFile.FilePath);
                } else {
                    result = LedgerFZipFileConverter.ToLedger(ledgerFile.FilePath);
                }
                if (result.IsSuccess) {
                    // Caching happens before templates are attached, and a failed conversion is
                    // never cached.
                    cacheProvider.Add(result.Data, new CacheDataKey(result.Data.ID, new CacheTag("File")));
                    result.Data.InspectionPointList.ForEach(point => {
                        if (!string.IsNullOrEmpty(point.DatFilePath))
                        {
                            point.Template = new LedgerTemplateService(point.DatFilePath).GetTemplate();
                        }
                    });
                }
                return result;
            }catch(System.Exception e)
            {
                return new Result<Ledger>(false) { Message = e.Message };
            }
        }

        public Result ToFZipFile(Ledger ledger,ZipFilePath zipFilePath)
        {
            try
            {
                return LedgerFZipFileConverter.ToFZipFile(ledger, zipFilePath);
            }catch(System.Exception e)
            {
                return new Result<Ledger>(false) { Message = e.Message };
            }
        }


        public Ledger GetLedger(LedgerID ledgerID)
        {
            var key = new CacheDataKey(ledgerID.ID, new CacheTag("File"));
            return cacheProvider.Get<Ledger>(key);
        }

        public void ClearCahce(Ledger ledger)
        {
            var key = new CacheDataKey(ledger.ID, new CacheTag("File"));
            cacheProvider.Remove<Ledger>(key);

            // The recursive delete removes the ledger's whole data directory, and the existence
            // check skips a ledger that has none.
            if (Directory.Exists(ledger.DataDirectory)){
                Directory.Delete(ledger.DataDirectory, true);
            }

        }
    }
}
