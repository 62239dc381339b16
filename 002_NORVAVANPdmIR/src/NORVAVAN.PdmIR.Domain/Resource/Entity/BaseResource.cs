/*
 * Base for sources that map a resource key to a value.
 */
namespace NORVAVAN.PdmIR.Domain.Resource.Entity
{
    public abstract class BaseResource
    {
        protected BaseResource() { }

        public abstract ResourceValue GetValue(BaseResourceKey key);
    }
}
