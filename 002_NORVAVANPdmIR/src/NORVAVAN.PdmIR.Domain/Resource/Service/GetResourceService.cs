/*
 * Looks up the file behind a resource key and converts keys to and from an encoded string. The
 * string is the key's fields joined by '-', URL-encoded and then Base64-encoded over UTF-8;
 * GenerateKeyModel reverses this. GetValue uses the encoded string as a cache key and, on a miss,
 * asks the template, task, task attachment and daily sources in that order, caching only a
 * non-null answer.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Cache;
using NORVAVAN.PdmIR.Domain.Resource.Entity;
using System;
using System.Linq;
using System.Text;
using System.Web;

namespace NORVAVAN.PdmIR.Domain.Resource.Service
{
    public class GetResourceService
    {
        private ICacheProvider cacheProvider;
        public GetResourceService()
        {
            cacheProvider = IoCHelper.GetInstance<ICacheProvider>();
        }

        public string GenerateKeyString(BaseResourceKey key)
        {
            if (key is ResourceKey)
            {
                // A ResourceKey with type value 1 and ID p7 gives 1-p7, which URL encoding leaves
                // unchanged and Base64 turns into MS1wNw==. A key of any other type gives an empty
                // string.
                return Encode(Convert.ToInt32((key as ResourceKey).Type).ToString() + "-" + (key as ResourceKey).ID);
            }
            else if (key is ResourceAttchKey)
            {
                return Encode(Convert.ToInt32((key as ResourceAttchKey).Type).ToString() + "-" + (key as ResourceAttchKey).Md5 + "-" + (key as ResourceAttchKey).ID);
            }
            return "";
        }

        public BaseResourceKey GenerateKeyModel(string key)
        {
            var generateKey = Decode(key);
            var strs = generateKey.Split('-');
            // Two parts make a ResourceKey and three an attachment key, which re-parses the whole
            // string; an ID containing '-' changes the count, and any other count returns null.
            if (strs.Count() == 2)
            {
                int type = int.Parse(strs[0]);
                return new ResourceKey(strs[1], (FileImageType)(type));
            }
            else if (strs.Count() == 3)
            {
                return new ResourceAttchKey(generateKey);
            }

            return null;
        }

        public ResourceValue GetValue(BaseResourceKey key)
        {
            var obj = cacheProvider.Get<ResourceValue>(new CacheDataKey(GenerateKeyString(key)));
            if (obj != null) return obj;
            // A new aggregation is built on every cache miss; a null result is not cached, so the
            // same key is searched again on the next call.
            var aggregation = new AggregationResourceModel();
            aggregation.Add(new FileTemplateResource());
            aggregation.Add(new FileTaskResource());
            aggregation.Add(new FileTaskExResource());
            aggregation.Add(new FileDailyResource());
            obj = aggregation.GetValue(key);
            if (obj != null)
            {
                cacheProvider.Add(obj, new CacheDataKey(GenerateKeyString(key)));
            }
            return obj;
        }

        static string Encode(string resource)
        {

            var encode = HttpUtility.UrlEncode(resource);
            var result = Convert.ToBase64String(Encoding.UTF8.GetBytes(encode));
            return result;
        }

        static string Decode(string resourceId)
        {
            return Base64Decrypt(resourceId);
        }


        static string Base64Decrypt(string eStr)
        {
            // A string failing the Base64 shape test is returned unchanged, so plain text such as
            // 1-p7 is accepted as well.
            if (!IsBase64(eStr))
            {
                return eStr;
            }
            var output = Convert.FromBase64String(eStr);
            var writeData = Encoding.UTF8.GetString(output);
            var writeDataDecode = HttpUtility.UrlDecode(writeData);
            return writeDataDecode;
        }
        static bool IsBase64(string eStr)
        {
            if (eStr.Length % 4 != 0)
                return false;
            if (!System.Text.RegularExpressions.Regex.IsMatch(eStr, @"^[A-Z0-9/+=]*$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                return false;
            return true;
        }

    }
}
