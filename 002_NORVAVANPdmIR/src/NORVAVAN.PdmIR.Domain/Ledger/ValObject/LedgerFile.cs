/*
 * Names a ledger file by path and kind; the constructor is private, so the FZIP, ZIP and EXCEL
 * factory methods are the only way to build one, and only the last write time can change
 * afterwards.
 */
namespace NORVAVAN.PdmIR.Domain.Ledger.ValObject
{
    public class LedgerFile
    {
        public string FilePath { get; private set; }

        public LedgerFileType FileType { get; private set; }

        public long FileLastWriteTime { get; set; }

        private LedgerFile(string filePath, LedgerFileType fileType)
        {
            this.FilePath = filePath;
            this.FileType = fileType;
        }

        public static LedgerFile FZipFile(string filePath)
        {
            return new LedgerFile(filePath, LedgerFileType.FZIP);
        }

        public static LedgerFile ZipFile(string filePath)
        {
            return new LedgerFile(filePath, LedgerFileType.ZIP);
        }

        public static LedgerFile ExcelFile(string filePath)
        {
            return new LedgerFile(filePath, LedgerFileType.EXCEL);
        }
    }
}
