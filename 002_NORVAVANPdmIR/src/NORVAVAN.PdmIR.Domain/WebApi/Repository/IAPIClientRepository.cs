/*
 * Stores APIClient entries: list them wrapped in a Result, save or delete one, or look one up by
 * string key.
 */
using NORVAVAN.PdmIR.Domain.WebApi.Entity;
using System.Collections.Generic;
namespace NORVAVAN.PdmIR.Domain.WebApi.Repository
{
    public interface IAPIClientRepository
    {
        Result<List<APIClient>> QueryList();

        void Save(APIClient client);

        APIClient GetClient(string key);

        void Delete(APIClient client);
    }
}
