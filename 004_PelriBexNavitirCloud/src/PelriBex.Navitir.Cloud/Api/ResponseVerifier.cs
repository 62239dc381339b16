/*
 * Turns raw cloud responses into results. Both overloads treat any code below 10000 as success and
 * rewrite it to 200. They map 13002 to 501 after publishing a token-invalid event, and pass every
 * other code and message through unchanged.
 */
using PelriBex.XCloud.Infrastructure.Http;
using PelriBex.Navitir.Cloud.Model;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Domain.Event;
using PelriBex.EventBus;

namespace PelriBex.Navitir.Cloud.Api
{
    public static class ResponseVerifier
    {
        public static CloudApiPageResult<T> VerifyResponse<T>(this PageResponse<T> response)
        {
            // For example, codes 0, 200 or 9999 succeed and copy the paging fields and data, while
            // 10000 itself and any higher code fails.
            if (response.Code < ApiCode.OK)
            {
                return new CloudApiPageResult<T>(true)
                {
                    Code = ApiCode.SUCCESS,
                    Rows = response.Rows,
                    Pages = response.Pages,
                    CurrentPage = response.CurrentPage,
                    PageSize = response.PageSize,
                    Data = response.Data
                };
            }
            // Every verified 13002 reply publishes the event on the shared bus, and the caller
            // gets a localized message instead of the server's text.
            if (response.Code == ApiCode.TOKEN_INVALID)
            {
                //token超时，直接退出登录重新登录
                PelriBex.EventBus.EventBus.Current.Publish(DomainLoginEvent.TokenInvalid());
                return new CloudApiPageResult<T>(false)
                {
                    Code = ApiCode.TOKEN_ERROR,
                    Message = LanguageUtil.GetLanguageStr("ResUserLoginError")
                };
            }

            // Failures carry no Data or paging values.
            return new CloudApiPageResult<T>(false)
            {
                Code = response.Code,
                Message = response.Message
            };
        }

        /// <summary>
        /// Applies the same three-way mapping to single-object responses, without the paging
        /// fields.
        /// </summary>
        public static CloudApiResult<T> VerifyResponse<T>(this Response<T> response)
        {

            if (response.Code < ApiCode.OK)
            {
                return new CloudApiResult<T>(true)
                {
                    Code = ApiCode.SUCCESS,

                    Data = response.Data
                };
            }
            if (response.Code == ApiCode.TOKEN_INVALID)
            {
                //token超时，直接退出登录重新登录
                PelriBex.EventBus.EventBus.Current.Publish(DomainLoginEvent.TokenInvalid());
                return new CloudApiResult<T>(false)
                {
                    Code = ApiCode.TOKEN_ERROR,
                    Message = LanguageUtil.GetLanguageStr("ResUserLoginError")
                };
            }

            return new CloudApiResult<T>(false)
            {
                Code = response.Code,
                Message = response.Message
            };
        }
    }
   
}
