/*
 * Exports one stored ledger as a zip file into a chosen directory. Export loads the ledger by ID
 * through the ledger repository. It then picks a file name, built from the ledger name, that does
 * not yet exist in the directory. The file repository writes the zip to that path, and its outcome
 * becomes an application result.
 */
using PelriBex.Navitir.Common;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.File;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using PelriBex.Navitir.Types;
using System.IO;

namespace NORVAVAN.PdmIR.Application.Ledger
{
    /// <summary>
    /// 导出台账领域服务
    /// </summary>
    public class ExportLedgerService
    {
        private readonly ILedgerRepository ledgerRepository;
        private readonly ILedgerFileRepository ledgerFileRepository;

        /// <summary>
        /// 导出服务构造函数
        /// </summary>
        public ExportLedgerService()
        {
            ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
            ledgerFileRepository = IoCHelper.GetInstance<ILedgerFileRepository>();
        }

        public AppServiceResult Export(Request.ExportLedgerRequest exportParam)
        {
            
            var ledgerID = exportParam.LedgerID;
            var exportDir = exportParam.ExportDir;
            var ledger = ledgerRepository.GetLedger(new LedgerID(ledgerID));
            string exportFilePath = Path.Combine(exportDir, ledger.Name + ".zip");

            /* 当文件已经存在时，在文件名后面加(i) */
            int i = 1;
            // Example: if Plant.zip exists, the loop tries Plant(1).zip, then Plant(2).zip, and
            // stops at the first name that is free.
            while (File.Exists(exportFilePath))
            {
                exportFilePath = Path.Combine(exportDir, ledger.Name + "(" + i + ")" + ".zip");
                i++;
            }
            var result = ledgerFileRepository.ToFZipFile(ledger, new ZipFilePath(exportFilePath));
            if (result.IsSuccess)
            {
                return AppServiceResult.Successed();
            }
            else
            {
                return AppServiceResult.Failed(result.Message);
            }
        }
    }
}
