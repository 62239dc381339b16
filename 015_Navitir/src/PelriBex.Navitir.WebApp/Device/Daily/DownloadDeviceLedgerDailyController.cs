/*
 * Exposes a POST endpoint that runs the daily-report sync for one ledger on one device and wraps
 * the outcome in an ApiResult. A static flag turns away a new request while an earlier one is
 * still marked as running.
 */
using PelriBex.Navitir.WebApp.Device.Ledger.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device.Service;
using System.Web.Http;

namespace PelriBex.Navitir.WebApp.Device.Daily
{
    [ApiAuth]
    [RoutePrefix("web/device/daily")]
    public class DownloadDeviceLedgerDailyController : ApiController
    {
        /// <summary>
        /// Static, so one flag is shared by every request in this process rather than held per
        /// controller instance.
        /// </summary>
        static bool synchronizing = false;

        /// <summary>
        /// 下载设备台账日报
        /// </summary>
        /// <returns></returns>
        [Route("download")]
        [HttpPost]
        public ApiResult Download(LedgerID ledgerID)
        {

            ApiResult ret = new ApiResult();
            // While another sync is marked as running, the caller gets a localized failure and no
            // sync starts.
            if (synchronizing)
            {
                ret.IsFailed(LanguageUtil.GetLanguageStr("ResSynchronizing2"));
                return ret;
            }
            synchronizing = true;
            // The ledger ID and serial number from the body are wrapped into the service's typed
            // IDs. The call is synchronous, so the flag stays set until it returns.
            AppServiceResult result = new SynDeviceLedgerDailyService().Syn(new Types.LedgerID(ledgerID.ID), new PelriBex.Navitir.Types.DeviceID(ledgerID.SerialNumber));
            if (result.IsSuccess)
            {
                ret.IsSuccess();
            }
            else
            {
                ret.IsFailed(result.Message);
            }
            synchronizing = false;
            return ret;
        }

    }
}
