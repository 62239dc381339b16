/*
 * Maps a raw HTTP client response onto a DeviceApiResult, copying the data on success and the code
 * and message on failure. The two methods differ only in which code counts as success.
 */
using PelriBex.XCloud.Infrastructure.Http;
using Newtonsoft.Json;

namespace PelriBex.Navitir.Device.Api
{
    public class ResponseVerifier
    {
        public static DeviceApiResult<T> VerifyDownloadResponse<T>(Response<T> response)
        {
            // Download replies succeed on code 200, and the result code is reset to 0 so callers
            // see the same success code that VerifyResponse gives.
            if (response.Code == 200)
            {
                return new DeviceApiResult<T>(true)
                {
                    Code = 0,
                    Data = response.Data
                };
            }
            return new DeviceApiResult<T>(false)
            {
                Code = response.Code,
                Message = response.Message
            };
        }
        public static DeviceApiResult<T> VerifyResponse<T>(Response<T> response)
        {
            if (response.Code == 0)
            {
                return new DeviceApiResult<T>(true)
                {
                    Code = 0,
                    Data = response.Data
                };
            }
            return new DeviceApiResult<T>(false)
            {
                Code = response.Code,
                Message = response.Message
            };
        }
    }
}
