/*
 * Carries the file path that a resource key resolves to.
 */
namespace NORVAVAN.PdmIR.Application.Resource.DTO
{
    public class ResourceValueDTO
    {
        public string FilePath { get; set; }
    }
}
