/*
 * Wraps a zip file path string set once through the constructor.
 */
using System;

namespace NORVAVAN.PdmIR.Domain.Ledger.ValObject
{
    public class ZipFilePath
    {
        public String FilePath { get; private set; }

        public ZipFilePath(String filePath)
        {
            this.FilePath = filePath;
        }
    }
}
