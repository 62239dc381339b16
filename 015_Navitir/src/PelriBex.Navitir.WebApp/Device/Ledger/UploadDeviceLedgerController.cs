/*
 * Pushes a stored ledger to a device through the shared SynLedgerToDeviceService instance and
 * reports the outcome. While an upload is running, a new one is refused with the localized
 * 'synchronizing' message.
 */
using PelriBex.Navitir.WebApp.Device.Ledger.ViewModel;
using PelriBex.Navitir.WebApp.Result;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using System.Web.Http;

namespace PelriBex.Navitir.WebApp.Device.Ledger
{
    [ApiAuth]
    [RoutePrefix("web/device/ledger")]
    public class UploadDeviceLedgerController : ApiController
    {
        /// <summary>
        /// The flag is static, so it spans all requests to this controller. It is set before the
        /// sync starts and cleared after the result is mapped, and it is independent of the
        /// download controller's flag.
        /// </summary>
        static bool synchronizing = false;

        /// <summary>
        /// 上传台账
        /// </summary>
        /// <param name="ledgerID"></param>
        [Route("upload")]
        [HttpPost]
        public ApiResult Upload(LedgerID ledgerID)
        {
            ApiResult ret = new ApiResult();
            if (synchronizing)
            {
                ret.IsFailed(LanguageUtil.GetLanguageStr("ResSynchronizing2"));
                return ret;
            }
            synchronizing = true;
            AppServiceResult result = SynLedgerToDeviceService.GetInstance().Syn(new Types.LedgerID(ledgerID.ID), new PelriBex.Navitir.Types.DeviceID(ledgerID.SerialNumber));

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
