/*
 * Packs a ledger into a password-protected zip archive. ToZipFile first regenerates ledger.dat in
 * the ledger's data directory through LedgerDatFileConverter, then archives it with the files of
 * each point that has a template, and reports the outcome as a Result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Helper;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;

namespace PelriBex.XCloud.Repository.Converter
{
    public class LedgerZipFileConverter
    {
        public static Result ToZipFile(Ledger ledger, ZipFilePath zipFilePath,string password)
        {
            // Removes any earlier archive at the path before the new one is built.
            if (System.IO.File.Exists(zipFilePath.FilePath))
            {
                System.IO.File.Delete(zipFilePath.FilePath);
            }

            var datFilePath = Path.Combine(ledger.DataDirectory, "ledger.dat");

            LedgerDatFileConverter.ToDatFile(ledger,new DatFilePath(datFilePath));
            var fileList = new List<string>();
            fileList.Add(datFilePath);
            // Points without a Template add no files, so their data files stay out of the archive
            // even though ledger.dat lists them.
            ledger.InspectionPointList.ForEach(point =>
            {
                if (point.Template != null)
                {
                    fileList.Add(point.DatFilePath);
                    fileList.Add(point.Template.IRPath);
                    fileList.Add(point.Template.DCPath);
                    fileList.Add(point.Template.ORBPath);
                }
            });

            if (ZipHelper.Zip(fileList, zipFilePath.FilePath,false,password))
            {
                return new Result(true) {};
            }

            // A failed zip returns a localized message instead of throwing.
            return new Result(false)
                {
                    Message = LanguageUtil.GetLanguageStr("ResGenerateCompressionError")
                };

        }
    }
}
