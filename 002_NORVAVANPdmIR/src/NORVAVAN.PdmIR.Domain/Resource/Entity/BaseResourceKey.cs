/*
 * Base for resource keys; every key carries a string ID.
 */
namespace NORVAVAN.PdmIR.Domain.Resource.Entity
{
    public abstract class BaseResourceKey
    {
        public string ID { get; set; }

        protected BaseResourceKey() { }

    }
}
