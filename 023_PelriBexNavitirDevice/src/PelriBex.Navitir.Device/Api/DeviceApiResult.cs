/*
 * Result types returned by the device API calls: a success flag fixed at construction plus a code
 * and message, extended with a typed payload and, for paged replies, paging counters.
 */
using System;

namespace PelriBex.Navitir.Device.Api
{
    

    public class DeviceApiResult
    {
        /// <summary>
        /// Set only by the constructor, so a result's success cannot change after it is built.
        /// </summary>
        public bool IsSuccess { get; private set; }
        public int Code { get; set; }
        public String Message { get; set; }

        public DeviceApiResult(bool success) {
            this.IsSuccess = success;
        }
    }

    public class DeviceApiResult<T> : DeviceApiResult {
        public T Data { get; set; }

        public DeviceApiResult(bool success) : base(success)
        {
        }
    }
    public class DeviceApiPageResult<T> : DeviceApiResult<T>
    {
        public int Rows { get; set; }
        public int PageSize { get; set; }
        public int CurrentPage { get; set; }
        public int Pages { get; set; }

        public DeviceApiPageResult(bool success) : base(success)
        {
        }
    }
}
