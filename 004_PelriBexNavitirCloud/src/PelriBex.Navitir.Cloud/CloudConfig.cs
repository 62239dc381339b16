/*
 * Keeps process-wide cloud connection settings in static fields: the cloud server address is read
 * once from the app settings, while the domain server URL and API token are set at runtime.
 * FormUri builds request URIs by appending a resource path to the domain server URL, so
 * SetDomainServer has to run before any FormUri call. GetApiLang turns the stored language
 * preference into a language code.
 */
using PelriBex.Navitir.Cloud.Model;
using PelriBex.XCloud.Infrastructure.Extensions;
using PelriBex.XCloud.Infrastructure.Http;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Preference.Repository;
using NORVAVAN.PdmIR.Domain.Preference.ValObject;
using System;
using System.Configuration;

namespace PelriBex.Navitir.Cloud
{
    public class CloudConfig 
    {
        public static readonly string DOMAIN_SIGN = "8BA6185ACD3E4998A80DA384FC73548E";
        private const string URL_DOMAIN_APPLICATION = "/application";
        private static readonly string cloudServer = ConfigurationManager.AppSettings["ServerCloud"];
        private static string domainServerUrl;
        private static string apiToken;
        private static readonly string PRE_LANGUAGETYPE = "LanguageType";

        public static void SetApiToken(string token)
        {
            apiToken = token;
        }
        public static string GetApiToken()
        {
            return apiToken;
        }

        public static string GetDomainServerUrl()
        {
            return domainServerUrl;
        }

        public static void SetDomainServer(DomainInfo domain)
        {
            domainServerUrl = "http://" + domain.Host + ":" + domain.Port + "/xcloud/api";
        }

        public static string GetCloudServer()
        {
            return cloudServer;
        }

        public static HttpUri FormUri(string res)
        {
            // The base is whatever SetDomainServer last stored, so FormUri depends on that call
            // having run first.
            return new HttpUri(new Uri(GetDomainServerUrl()).Append(res).AbsoluteUri);      
        }

        public static string GetRegisterUrl()
        {
            return GetCloudServer()+ URL_DOMAIN_APPLICATION;
        }

        public static string GetApiLang()
        {                   
            IPreferenceRepository repository = IoCHelper.GetInstance<IPreferenceRepository>();
            PreferenceItem preferenceItem = repository.GetPreferenceItem(new PreferenceKey(PRE_LANGUAGETYPE));
            // A missing preference means "cn". A stored 0 also means "cn", and any other integer
            // means "en".
            if (preferenceItem == null) return "cn";           
            if (Convert.ToInt32(preferenceItem.Value) == 0)
            {
                return "cn";
            }
            else
            {
                return "en";
            }
        }                
    }
}
