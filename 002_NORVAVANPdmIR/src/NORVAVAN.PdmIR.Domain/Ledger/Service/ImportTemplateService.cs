/*
 * Copies the template files of each inspection point in a ledger into a given directory and
 * records the point's ticks in the ledger repository. The directory is created if it is missing.
 * Points without a Template are skipped, and a failure on one point is caught so the rest still
 * run.
 */
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using System;
using System.IO.Compression;
using System.IO;


namespace NORVAVAN.PdmIR.Domain.Ledger.Service
{
    public class ImportTemplateService
    {

        private readonly ILedgerRepository ledgerRepository;
        public ImportTemplateService()
        {
            ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        }
        /// <summary>
        /// 导入模板
        /// </summary>
        /// <param name="importLedger"></param>
        /// <param name="saveDirectory"></param>
        /// <returns></returns>
        public void Import(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger importLedger, string saveDirectory)
        {
            //创建模板目录
            string tempDir = saveDirectory;
            if (!System.IO.Directory.Exists(tempDir))
            {
                System.IO.Directory.CreateDirectory(tempDir);
            }
            foreach (var point in importLedger.InspectionPointList)
            {
                if (point.Template != null)
                {
                    try
                    {
                        // The data, DC, IR and ORB files keep their names and are written with
                        // overwrite.
                        String datDownFilePath = System.IO.Path.Combine(tempDir, System.IO.Path.GetFileName(point.DatFilePath));
                        String dcDownFilePath = System.IO.Path.Combine(tempDir, System.IO.Path.GetFileName(point.Template.DCPath));
                        String irDownFilePath = System.IO.Path.Combine(tempDir, System.IO.Path.GetFileName(point.Template.IRPath));
                        String orbDownFilePath = System.IO.Path.Combine(tempDir, System.IO.Path.GetFileName(point.Template.ORBPath));
                        System.IO.File.Copy(point.DatFilePath, datDownFilePath, true);
                        System.IO.File.Copy(point.Template.DCPath, dcDownFilePath, true);
                        System.IO.File.Copy(point.Template.IRPath, irDownFilePath, true);
                        System.IO.File.Copy(point.Template.ORBPath, orbDownFilePath, true);

                        // Reached only when all four copies succeed, since an exception jumps
                        // straight to the empty catch and skips this update.
                        ledgerRepository.UpadtePointDatTicks(new PelriBex.Navitir.Types.LedgerID(importLedger.ID), point);
                    }
                    catch
                    { }
                }


            }

        }
    }
}
