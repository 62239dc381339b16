/*
 * Exposes two authenticated POST endpoints over the device list that DetectDeviceService returns.
 * One returns every device as a view model, and the other answers whether a given serial number is
 * among them. Both fetch the full list through the service's shared instance on each call and keep
 * no cache of their own.
 */
using PelriBex.Navitir.WebApp.Device.Device.Converter;
using PelriBex.Navitir.WebApp.Device.Device.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using System.Collections.Generic;
using System.Web.Http;

namespace PelriBex.Navitir.WebApp.Device.Device
{
    /// <summary>
    /// 查询设备
    /// </summary>
    [ApiAuth]
    [RoutePrefix("web/device")]
    public class QueryDeviceController : ApiController
    {
        /// <summary>
        /// 查询设备列表
        /// </summary>
        /// <returns></returns>
        [Route("list")]
        [HttpPost]
        public ApiResult<List<DeviceInfoModel>> QueryDeviceList()
        {
            var ret = new ApiResult<List<DeviceInfoModel>>();
            var deviceList = DetectDeviceService.GetInstance().QueryDeviceList();
            ret.IsSuccess(DeviceConvert.ToDeviceInfoModel(deviceList));
            return ret;
        }

        /// <summary>
        /// 判断设备是否存在
        /// </summary>
        /// <param name="deviceSerialNumber">设备序列号</param>
        /// <returns></returns>
        [Route("exist")]
        [HttpPost]
        public ApiResult<bool> ExistDevice(DeviceSerialNumberModel deviceSerialNumber)
        {
            var ret = new ApiResult<bool>();
            List<DeviceDTO> deviceList = DetectDeviceService.GetInstance().QueryDeviceList();
            // The match uses string.Equals, so it is ordinal and case-sensitive: a requested
            // serial "abc" does not match a stored "ABC".
            if (deviceList == null || deviceList.Exists(device => string.Equals(device.SerialNumber, deviceSerialNumber.SerialNumber)))
            {
                ret.IsSuccess(true);
            }
            else
            {
                ret.IsSuccess(false);
            }
            return ret;
        }
    }
}
