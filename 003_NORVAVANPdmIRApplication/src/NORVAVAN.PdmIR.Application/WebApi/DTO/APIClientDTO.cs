/*
 * ID, name, key and code of one API client, copied field by field by the API client services.
 */
namespace NORVAVAN.PdmIR.Application.WebApi.DTO
{
    public class APIClientDTO
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string Key { get; set; }

        public string Code { get; set; }
    }
}
