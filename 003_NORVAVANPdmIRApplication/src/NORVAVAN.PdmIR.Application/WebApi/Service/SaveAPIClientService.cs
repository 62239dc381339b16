/*
 * Saves an API client by copying the DTO's ID, name, code and key into a new domain APIClient and
 * passing it to the repository. Whether that inserts or replaces is decided by the repository, and
 * nothing is returned to the caller.
 */
using NORVAVAN.PdmIR.Domain.WebApi.Repository;
using NORVAVAN.PdmIR.Domain.WebApi.Entity;
using NORVAVAN.PdmIR.Application.WebApi.DTO;
using NORVAVAN.PdmIR.Domain;

namespace NORVAVAN.PdmIR.Application.WebApi.Service
{
    public class SaveAPIClientService
    {
        private readonly IAPIClientRepository apiClientRepository = IoCHelper.GetInstance<IAPIClientRepository>();

        public void Save(APIClientDTO apiClientDTO)
        {
            var apiClient = new APIClient
            {
                ID = apiClientDTO.ID,
                Name = apiClientDTO.Name,
                Code = apiClientDTO.Code,
                Key = apiClientDTO.Key
            };

            this.apiClientRepository.Save(apiClient);
        }
    }
}
