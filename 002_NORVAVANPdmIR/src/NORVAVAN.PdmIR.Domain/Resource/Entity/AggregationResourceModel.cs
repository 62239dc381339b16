/*
 * Chains resource sources in the order they were added and answers a key with the first non-null
 * value; with no sources, or no match, it returns null.
 */
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Domain.Resource.Entity
{
    public class AggregationResourceModel
    {
        List<BaseResource> resources = new List<BaseResource>();

        public void Add(BaseResource resource)
        {
            this.resources.Add(resource);
        }

        public ResourceValue GetValue(BaseResourceKey key)
        {
            foreach (var resource in resources)
            {
                var value = resource.GetValue(key);
                if (value != null) return value;

            }
            return null;
        }
    }
}
