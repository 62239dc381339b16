/*
 * Validates a login request in a fixed order and returns 0, or the code of the first check that
 * fails: missing body, null or empty appKey or appSecret, an appSecret that yields no model once
 * decrypted and deserialized, a decrypted Key that differs from appKey, and finally an appKey the
 * client registry does not know.
 */
using PelriBex.Navitir.WebApi.Authentication.Model;
using PelriBex.Navitir.WebApi.Common;
using PelriBex.Navitir.WebApi.Result;
using PelriBex.Navitir.WebApi.Utils;
using PelriBex.XCloud.Infrastructure.Utils;
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Application.WebApi.Service;
using System.Web.Http;

namespace PelriBex.Navitir.WebApi.Authentication
{
    public class VerifyLoginService
    {
        public int VerifyLogin(LoginRequestModel obj)
        {
            if (obj == null)
            {
                return 11000;
            }

            if (obj.AppKey == null)
            {
                return 11001;
            }

            // Null and empty are checked separately so each gets its own code: a null appKey gives
            // 11001 and an empty one gives 11003.
            if (obj.AppKey == string.Empty)
            {
                return 11003;
            }

            if (obj.AppSecret == null)
            {
                return 11002;
            }

            if (obj.AppSecret == string.Empty)
            {
                return 11004;
            }

            //解密key 提取appkey
            string ts = PasswordUtil.Decryption(obj.AppSecret);
            if (ts == null)
            {
                return 11006;
            }
            AppSecretModel appsecretmodel = JsonConvert.DeserializeObject<AppSecretModel>(ts);
            if (appsecretmodel == null)
            {
                return 11006;
            }

            // Binds the secret to the key, so a secret made for another appKey fails here with
            // 11005 before any registry lookup.
            if (appsecretmodel.Key != obj.AppKey)
            {
                return 11005;
            }

            var queryService = QueryAPIClientService.GetInstance();
            if (!queryService.IsAPIClientExist(obj.AppKey)) 
            {
                return 11005;
            }

            return 0;
        }
    }
}
