/*
 * Wraps a data file path string, set once through the constructor.
 */
using System;

namespace NORVAVAN.PdmIR.Domain.Ledger.ValObject
{
    public class DatFilePath
    {
        public String FilePath { get; private set; }

        public DatFilePath(String filePath)
        {
            this.FilePath = filePath;
        }
    }
}
