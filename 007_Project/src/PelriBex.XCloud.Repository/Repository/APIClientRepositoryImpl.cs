/*
 * Keeps the list of API clients in a JSON file named user.json, in a File folder under the
 * application base directory. Each client is also held in the cache provider under its Key.
 * QueryList is the only reader, and every read or change starts by reloading the whole file and
 * refreshing the cache from it. Save and Delete then rewrite the entire file from the list in
 * memory. GetClient tries the cache first and reads the file only on a miss.
 */
namespace PelriBex.XCloud.Repository.Repository
{
    using PelriBex.XCloud.Repository.Model;
    using Newtonsoft.Json;
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Cache;
    using NORVAVAN.PdmIR.Domain.WebApi.Entity;
    using NORVAVAN.PdmIR.Domain.WebApi.Repository;
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class APIClientRepositoryImpl : IAPIClientRepository
    {
        private ICacheProvider cacheProvider;

        public APIClientRepositoryImpl(ICacheProvider cacheProvider)
        {
            this.cacheProvider = cacheProvider;
        }

        public void Delete(APIClient client)
        {
            try
            {
                // If the reload fails, this list stays empty, no match is found, and the file is
                // left untouched.
                List<APIClient> appSecretList = new List<APIClient>();
                Result<List<APIClient>> clientListResult = this.QueryList();
                if (clientListResult.IsSuccess)
                {
                    appSecretList.AddRange(clientListResult.Data);
                }
                // string.Equals compares ordinally and is case-sensitive, so a client stored with
                // Key "abc" is not found by "ABC".
                APIClient apiClient = appSecretList.Find(c => string.Equals(c.Key, client.Key));
                if (apiClient != null)
                {
                    appSecretList.Remove(apiClient);
                    // The remaining list replaces the whole file. The folder is not created here
                    // because a match means the file was just read.
                    string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "File", "user.json");
                    string jsonData = JsonConvert.SerializeObject(appSecretList);
                    File.WriteAllText(path, jsonData);
                    // Only the removed key's entry is dropped; QueryList has just added the
                    // remaining clients again.
                    this.cacheProvider.Remove<APIClient>(new CacheDataKey(apiClient.Key));
                }
            }
            catch (Exception ex)
            {
                Infrastructure.Log.Logger.Error(ex.ToString());
            }
        }

        public APIClient GetClient(string key)
        {
            APIClient client = this.cacheProvider.Get<APIClient>(new CacheDataKey(key));
            if (client != null)
            {
                return client;
            }
            Result<List<APIClient>> result = this.QueryList();
            if (result.IsSuccess)
            {
                // On a cache miss, this reload also caches every client. It returns null when the
                // key is absent or the file does not exist, since a missing file gives an empty
                // list.
                return result.Data.Find(c => string.Equals(key, c.Key));
            }
            return null;
        }

        public Result<List<APIClient>> QueryList()
        {
            List<APIClient> appSecretList;
            try
            {
                // Remove is called with no key before the reload, and each client read below is
                // then added again under its own Key.
                this.cacheProvider.Remove<APIClient>();
                appSecretList = new List<APIClient>();
                string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "File", "user.json");
                // A missing file is not an error: the result is success with an empty list. The
                // same happens when deserialization yields null.
                if (File.Exists(filePath))
                {
                    // Only ID, Name, Key and Code are carried from the stored model to the
                    // APIClient.
                    List<AppSecretModel> appSecretModels = JsonConvert.DeserializeObject<List<AppSecretModel>>(File.ReadAllText(filePath));
                    if (appSecretModels != null)
                    {
                        appSecretModels.ForEach(model => {
                            APIClient cacheInfo = new APIClient
                            {
                                ID = model.ID,
                                Name = model.Name,
                                Key = model.Key,
                                Code = model.Code
                            };
                            appSecretList.Add(cacheInfo);
                            this.cacheProvider.Add<APIClient>(cacheInfo, new CacheDataKey(cacheInfo.Key));
                        });
                    }
                }
                return new Result<List<APIClient>>(true) { Data = appSecretList };
            }
            catch (Exception ex)
            {
                // Any read or parse failure becomes a failed Result carrying the exception
                // message, so callers check IsSuccess instead of catching.
                return new Result<List<APIClient>>(false) { Message = ex.Message };
            }
        }

        public void Save(APIClient client)
        {
            try
            {
                List<APIClient> appSecretList = new List<APIClient>();
                Result<List<APIClient>> clientListResult = this.QueryList();
                if (clientListResult.IsSuccess)
                {
                    appSecretList.AddRange(clientListResult.Data);
                }
                else
                {
                    // Stopping here keeps the file from being overwritten with a list that holds
                    // only the new client.
                    Infrastructure.Log.Logger.Error(clientListResult.Message);
                    return;
                }
                // There is no duplicate check, so saving a Key that already exists appends a
                // second entry with that Key.
                appSecretList.Add(client);
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "File");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                string filePath = Path.Combine(path, "user.json");
                string jsonData = JsonConvert.SerializeObject(appSecretList);
                File.WriteAllText(filePath, jsonData);
                this.cacheProvider.Add<APIClient>(client, new CacheDataKey(client.Key));
            }
            catch (Exception ex)
            {
                Infrastructure.Log.Logger.Error(ex.ToString());
            }
        }
    }
}
