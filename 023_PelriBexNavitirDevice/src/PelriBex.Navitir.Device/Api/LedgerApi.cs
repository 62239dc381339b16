/*
 * Posts a ledger as JSON to the device's /ledger/sync path with the token header and turns the
 * reply into a typed result, where a reply code of 0 means success.
 */
using PelriBex.Navitir.Device.Api.Model;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Http;
using System;
using DeviceModel = PelriBex.Navitir.Device.Model.DeviceModel;

namespace PelriBex.Navitir.Device.Api
{
    internal class LedgerApi
    {
        private static readonly string uploadLedger = "/ledger/sync";
        static String token = "123";

        public static DeviceApiResult<UploadLedgerInfo> UploadLedgerDataToDevice(LedgerModel ledger, DeviceModel deviceModel) {
            try
            {
                String RootPath = deviceModel.RootPath;
                JsonPostRequest<LedgerModel> request = new JsonPostRequest<LedgerModel>(DeviceApiConfig.FormUri(RootPath,uploadLedger), ledger);
                request.AddHeader(ApiHttpHeader.GetApiTokenHeader(token));
                var response = HttpClient.DoRequest<Response<UploadLedgerInfo>>(request);
                return ResponseVerifier.VerifyResponse(response);
            }
            catch (Exception ex){
                return new DeviceApiResult<UploadLedgerInfo>(false) { Code = -1, Message=ex.Message };
            }
        }
    }
}
