/*
 * Holds a storage directory string fixed at construction.
 */
namespace NORVAVAN.PdmIR.Domain.Ledger.ValObject
{
    public class SaveResult
    {
        public string StorageDirectory { get; private set; }

        public SaveResult(string directory)
        {
            this.StorageDirectory = directory;
        }
    }
}
