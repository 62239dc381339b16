/*
 * Result of a resource lookup: the file path that was found.
 */
namespace NORVAVAN.PdmIR.Domain.Resource.Entity
{
    public class ResourceValue
    {
        public string FilePath { get; set; }

    }
}
