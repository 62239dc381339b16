/*
 * Lists API clients as DTOs and checks whether a client with a given key exists. A failed
 * repository query yields a failed result carrying the repository's message. On success each
 * client is copied field by field into a new list.
 */
using System.Collections.Generic;
using NORVAVAN.PdmIR.Domain.WebApi.Repository;
using NORVAVAN.PdmIR.Domain.WebApi.Entity;
using NORVAVAN.PdmIR.Application.WebApi.DTO;
using NORVAVAN.PdmIR.Domain;

namespace NORVAVAN.PdmIR.Application.WebApi.Service
{
    public class QueryAPIClientService
    {
        private readonly IAPIClientRepository apiClientRepository = IoCHelper.GetInstance<IAPIClientRepository>();

        /// <summary>
        /// Every call builds a new instance, and each instance resolves its own repository.
        /// </summary>
        public static QueryAPIClientService GetInstance()
        {
            return new QueryAPIClientService();
        }

        public AppServiceResult<List<APIClientDTO>> QueryList()
        {
            var result = this.apiClientRepository.QueryList();

            if (result.IsSuccess)
            {
                List<APIClientDTO> apiClientDTOList = new List<APIClientDTO>();

                result.Data.ForEach(c =>
                {
                    apiClientDTOList.Add(new APIClientDTO { ID = c.ID, Name = c.Name, Key = c.Key, Code = c.Code });
                });

                return AppServiceResult<List<APIClientDTO>>.Successed(apiClientDTOList);
            }
            else
            {
                return AppServiceResult<List<APIClientDTO>>.Failed(result.Message);
            }
        }

        public bool IsAPIClientExist(string key)
        {
            // A client exists when the repository's key lookup returns a non-null value.
            return this.apiClientRepository.GetClient(key) != null;
        }
    }
}
