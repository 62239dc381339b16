/*
 * Handles a POST to web/device/task/download by synchronizing the given task with the device
 * identified by its serial number, and wraps the service result in an ApiResult. A static flag,
 * shared by every request, makes a request that arrives during a sync fail at once with a
 * localized message.
 */
using System.Net.Http;
using System.Web.Http;
using PelriBex.Navitir.WebApp.Result;
using PelriBex.LanguageUtils;
using System.Threading.Tasks;
using PelriBex.Navitir.WebApp.Device.Task.ViewModel;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Device.Service;

namespace PelriBex.Navitir.WebApp.Device.Task
{
    [ApiAuth]
    [RoutePrefix("web/device/task")]
    public class DownloadDeviceTaskController : ApiController
    {
        /// <summary>
        /// Static, so one flag serves all controller instances; it is set before the service call
        /// and cleared after it returns.
        /// </summary>
        private static bool synchronizing = false;

        [Route("download")]
        [HttpPost]
        public ApiResult Download(DeviceTaskIDModel deviceTaskID)
        {
            ApiResult apiResult = new ApiResult();
            if (synchronizing)
            {
                apiResult.IsFailed(LanguageUtil.GetLanguageStr("ResSynchronizing2"));
                return apiResult;
            }
            synchronizing = true;
            // Both IDs come straight from the posted model, and the service's failure message is
            // passed back to the caller unchanged.
            var result = new SynDeviceTaskService().Syn(new TaskID(deviceTaskID.ID), new DeviceID(deviceTaskID.SerialNumber));
            if (result.IsSuccess)
            {
                apiResult.IsSuccess();
            }
            else
            {
                apiResult.IsFailed(result.Message);
            }
            synchronizing = false;
            return apiResult;
        }
    }
}
