/*
 * Deletes the API client found by its key, passing whatever the repository lookup returns straight
 * to the repository's Delete.
 */
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.WebApi.Repository;

namespace NORVAVAN.PdmIR.Application.WebApi.Service
{
    public class DeleteAPIClientService
    {
        private readonly IAPIClientRepository apiClientRepository = IoCHelper.GetInstance<IAPIClientRepository>();

        public void Delete(string key)
        {
            this.apiClientRepository.Delete(this.apiClientRepository.GetClient(key));
        }
    }
}
