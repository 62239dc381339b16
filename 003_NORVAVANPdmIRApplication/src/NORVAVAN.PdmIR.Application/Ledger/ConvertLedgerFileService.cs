/*
 * Converts an imported ledger file into a LedgerDTO. It wraps the request's path as a ZIP or Excel
 * LedgerFile, stamps it with the request's last write time and hands it to the file repository. A
 * successful result is mapped to a DTO, and a failure passes the repository's message through
 * unchanged.
 */
using NORVAVAN.PdmIR.Domain.Ledger.Service;
using System;

using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.File;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Application.Ledger.Assembler;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
 

namespace NORVAVAN.PdmIR.Application.Ledger
{
    /// <summary>
    /// 转换台账应用服务
    /// </summary>
    public class ConvertLedgerFileService
    {
        /// <summary>
        /// Resolved from the IoC container when the service instance is created.
        /// </summary>
        private readonly ILedgerFileRepository ledgerFileRepository = IoCHelper.GetInstance<ILedgerFileRepository>(); 
         

        public AppServiceResult<LedgerDTO> Convert(ConvertLedgerFileRequest ledgerFileInfo)
        {
            LedgerFile ledgerFile;
            // Any file type other than ZIP is treated as an Excel file.
            if (ledgerFileInfo.FileType == ValObject.LedgerFileType.ZIP)
            {
                ledgerFile = LedgerFile.FZipFile(ledgerFileInfo.FilePath);
            }
            else
            {
                ledgerFile = LedgerFile.ExcelFile(ledgerFileInfo.FilePath);
            }
            ledgerFile.FileLastWriteTime = ledgerFileInfo.FileLastWriteTime;

            var result =  ledgerFileRepository.ConvertLedger(ledgerFile);
            if (result.IsSuccess)
            {
                return AppServiceResult<LedgerDTO>.Successed(LedgerAssembler.ToLedgerDTO(result.Data));
            }
            else
            {
                return AppServiceResult<LedgerDTO>.Failed(result.Message);
            }
        }
         
    }
}
