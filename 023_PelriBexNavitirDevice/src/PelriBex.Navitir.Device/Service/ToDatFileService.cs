/*
 * Writes a ledger to a .dat file through LedgerDatFileConverter, deleting any existing file at
 * that path first. An exception yields a failed result carrying the exception message, and a
 * converter returning false yields a failed result with no message.
 */
using PelriBex.Navitir.Device.Converter;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using System;

namespace PelriBex.Navitir.Device.Service
{
    class ToDatFileService
    {

        public Result ToDatFile(Ledger ledger, DatFilePath datFilePath)
        {
            try
            {
                if (System.IO.File.Exists(datFilePath.FilePath))
                {
                    System.IO.File.Delete(datFilePath.FilePath);
                }

                if (LedgerDatFileConverter.ToDatFile(ledger,datFilePath))
                {
                    return new Result(true);
                }
                else
                {
                    return new Result(false);
                }
            }
            catch (Exception ex)
            {
             
                return new Result<Ledger>(false) { Message = ex.Message };
            }
          
        }
    }
}
