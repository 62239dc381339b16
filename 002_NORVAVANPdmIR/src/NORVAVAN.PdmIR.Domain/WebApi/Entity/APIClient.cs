/*
 * Plain data holder for an API client's ID, name, key and code.
 */
namespace NORVAVAN.PdmIR.Domain.WebApi.Entity
{
    public class APIClient
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string Key { get; set; }

        public string Code { get; set; }
    }
}
