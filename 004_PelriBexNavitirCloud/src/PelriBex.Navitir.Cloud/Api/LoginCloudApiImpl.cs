/*
 * Client for the account endpoints of the cloud service. Login first resolves the user's domain on
 * the central cloud server and stores it in CloudConfig. It then posts the credentials to that
 * domain's server and keeps the returned token. Logout, GetDomainInfo and GetUserInfo build their
 * URLs from CloudConfig.GetDomainServerUrl, so they rely on the domain server a prior Login
 * stored. Each public method catches every exception and returns a failed result with code
 * EXCEPTION (400) and the exception text, so callers see failures only through the returned
 * result.
 */
using PelriBex.XCloud.Infrastructure.Extensions;
using PelriBex.XCloud.Infrastructure.Http;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.User.Cloud;
using NORVAVAN.PdmIR.Domain.User.Entity;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PelriBex.Navitir.Cloud.Model;
namespace PelriBex.Navitir.Cloud.Api
{
    public class LoginCloudApiImpl : ILoginCloudApi
    {
        //登录URL
        private const string URL_USER_LOGIN = "/user/login";
        private const string URL_USER_LOGOUT = "/user/logout";
        private const string URL_USER_CURRENT = "/user/current";
        private const string URL_DOMAIN_DOMAININFO = "/domain/get";
        /// <summary>
        /// Unlike the /domain/get path above, which is called on the domain server, this one is
        /// called on the central cloud server before any domain server is known.
        /// </summary>
        private const string URL_DOMAIN_GET = "/svc/domain/get";

        /// <summary>
        /// Looks up a domain on the central server with sign and language headers. The verifier
        /// maps a code below 10000 to success and 13002 to TOKEN_ERROR with a token-invalid event.
        /// Any other code becomes a failure carrying the server's code and message.
        /// </summary>
        private CloudApiResult<DomainInfo> GetDomain(string domain)
        {
            try
            {
                var uri = new HttpUri(new Uri(CloudConfig.GetCloudServer()).Append(URL_DOMAIN_GET).AbsoluteUri);
                uri.AddParameter("domain", domain);

                GetRequest request = new GetRequest(uri);
                request.AddHeader(ApiHttpHeader.GetApiSignHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                var response = HttpClient.DoRequest<Response<DomainInfo>>(request);

                return ResponseVerifier.VerifyResponse(response);
            }
            catch (Exception ex)
            {
                return new CloudApiResult<DomainInfo>(false)
                {
                    Code = ApiCode.EXCEPTION,
                    Message = ex.Message
                };
            }
        }

        public Result<TokenInfo> Login(CloudUser cloudUser)
        {
            try
            {
                // A cloudUser without DomainInfo throws here and ends as an EXCEPTION result. A
                // failed lookup returns its code and message unchanged, and no credentials are
                // posted.
                var retGetDomain = GetDomain(cloudUser.DomainInfo.Domain);
                if (!retGetDomain.IsSuccess)
                {
                    return new Result<TokenInfo>(false)
                    {
                        Code = retGetDomain.Code,
                        Message = retGetDomain.Message
                    };
                }

                // This must happen before the next line, because GetDomainServerUrl reads what is
                // stored here. The stored domain server is not reset if the login below fails.
                CloudConfig.SetDomainServer(retGetDomain.Data);

                var url = new Uri(CloudConfig.GetDomainServerUrl()).Append(URL_USER_LOGIN).AbsoluteUri;
                var info = new Dictionary<string, string>();
                info.Add("userCode", cloudUser.UserCode);
                info.Add("password", cloudUser.Password);
                // The client value is fixed to "pc", and the credentials travel in the JSON body
                // rather than the query string.
                info.Add("client", "pc");
                info.Add("domain", cloudUser.DomainInfo.Domain);
                var uri = new HttpUri(url);
                JsonPostRequest<Dictionary<string, string>> request = new JsonPostRequest<Dictionary<string, string>>(uri, info);
                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());

                var response = HttpClient.DoRequest<Response<ApiToken>>(request);

                var ret = ResponseVerifier.VerifyResponse(response);
                if (ret.IsSuccess)
                {
                    // The token is stored in CloudConfig as well as returned to the caller
                    // together with its expiry.
                    CloudConfig.SetApiToken(ret.Data.Token);
                    return new Result<TokenInfo>(true)
                    {
                        Data = new TokenInfo
                        {
                            Token = ret.Data.Token,
                            ExpireDate = ret.Data.ExpireDate
                        }
                    };
                }
                return new Result<TokenInfo>(false)
                {
                    Code = ret.Code,
                    Message = ret.Message
                };
            }
            catch (Exception ex)
            {
                return new Result<TokenInfo>(false)
                {
                    Code = ApiCode.EXCEPTION,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Posts an empty body to the domain server's logout path with the token header, then
        /// clears the stored token.
        /// </summary>
        public Result Logout(CloudUser user)
        {
            try
            {
                var uri = new HttpUri(new Uri(CloudConfig.GetDomainServerUrl()).Append(URL_USER_LOGOUT).AbsoluteUri);

                JsonPostRequest<string> request = new JsonPostRequest<string>(uri, null);
                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());

                var response = HttpClient.DoRequest<Response<object>>(request);
                // The token is cleared whatever the server answered. The response also bypasses
                // ResponseVerifier, so a 13002 reply raises no token-invalid event.
                CloudConfig.SetApiToken(null);
                // The result is marked successful with the server's raw code and message even when
                // that code signals an error. Only a thrown exception gives a false result.
                return new Result(true)
                {
                    Code = response.Code,
                    Message = response.Message
                };
            }

            catch (Exception ex)
            {
                return new Result(false)
                {
                    Code = ApiCode.EXCEPTION,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Fetches domain details from the domain server using the token held on the user object
        /// rather than the one in CloudConfig, and sends no language header.
        /// </summary>
        public Result<UserDomainInfo> GetDomainInfo(CloudUser user)
        {
            try
            {
                var uri = new HttpUri(new Uri(CloudConfig.GetDomainServerUrl()).Append(URL_DOMAIN_DOMAININFO).AbsoluteUri);
                uri.AddParameter("domain", user.DomainInfo.Domain);

                GetRequest request = new GetRequest(uri);
                // A user without TokenInfo throws a null reference here, which yields an EXCEPTION
                // result.
                request.AddHeader(ApiHttpHeader.HEADER_TOKEN, user.TokenInfo.Token);
                var response = HttpClient.DoRequest<Response<DomainInfo>>(request);


                var ret = ResponseVerifier.VerifyResponse(response);
                if (ret.IsSuccess)
                {
                    var domainInfo = ret.Data;
                    // Domain is copied from the request's user, not the response, and the
                    // remaining fields are copied one to one from the returned DomainInfo.
                    return new Result<UserDomainInfo>(true)
                    { 
                        Data = new UserDomainInfo()
                        {
                            Domain = user.DomainInfo.Domain,
                            CompanyName = domainInfo.CompanyName,
                            Contact = domainInfo.Contact,
                            Mail = domainInfo.Mail,
                            Phone = domainInfo.Phone,
                            Status = domainInfo.Status,
                            CreateDate = domainInfo.CreateDate,
                            Capacity = domainInfo.Capacity,
                            UsedCapacity = domainInfo.UsedCapacity,
                            ExpireDate = domainInfo.ExpireDate,
                            Host = domainInfo.Host,
                            Port = domainInfo.Port
                        } };
                }
                return new Result<UserDomainInfo>(false)
                {
                    Code = ret.Code,
                    Message = ret.Message
                };
            }
            catch (Exception ex)
            {
                return new Result<UserDomainInfo>(false)
                {
                    Code = ApiCode.EXCEPTION,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Reads the current user's profile from the domain server with the user's own token plus
        /// the language header.
        /// </summary>
        public Result<CloudUser> GetUserInfo(CloudUser user)
        {
            try
            {
                var uri = new HttpUri(new Uri(CloudConfig.GetDomainServerUrl()).Append(URL_USER_CURRENT).AbsoluteUri);
                GetRequest request = new GetRequest(uri);
                request.AddHeader(ApiHttpHeader.HEADER_TOKEN, user.TokenInfo.Token);
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());

                var response = HttpClient.DoRequest<Response<UserInfo>>(request);

                var ret = ResponseVerifier.VerifyResponse(response);
                if (ret.IsSuccess)
                {
                    // Only UserName is taken from the reply. The passed-in user object is modified
                    // in place and returned as Data, so the caller's instance changes too.
                    user.UserName = ret.Data.UserName;
                    return new Result<CloudUser>(true)
                    { Data = user };
                }
                return new Result<CloudUser>(false)
                {
                    Code = ret.Code,
                    Message = ret.Message
                };
            }
            catch (Exception ex)
            {
                return new Result<CloudUser>(false)
                {
                    Code = ApiCode.EXCEPTION,
                    Message = ex.Message
                };
            }
        }
    }

}
