/*
 * Serves two authenticated read-only ledger endpoints: a list of every local ledger and the detail
 * of one ledger chosen by site ID. Both delegate lookups to the local ledger service and map its
 * DTOs to web models through LedgerConverter. The detail endpoint decodes and checks the site ID,
 * then walks the converted ledger's locations, devices and inspection points. Each point that has
 * template info receives IR and DC file keys from the resource key service, looked up by the
 * point's ID.
 */
using PelriBex.Navitir.WebApi.Common;
using PelriBex.Navitir.WebApi.Converter;
using PelriBex.Navitir.WebApi.Ledger.Model;
using PelriBex.Navitir.WebApi.Result;
using NORVAVAN.PdmIR.Application.Ledger;
using System;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.WebApi.Service;
using PelriBex.Navitir.WebApi.Utils;
using System.Security.Cryptography.X509Certificates;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Resource.Service;
using NORVAVAN.PdmIR.Application.Resource.DTO;

namespace PelriBex.Navitir.WebApi.Ledger
{
    [ApiAuth]
    public class QueryLedgerListController : ApiController
    {
        private readonly QueryLocalLedgerService queryLocalLedgerService = new QueryLocalLedgerService();

        [Route("api/ledger/list")]
        [HttpGet]
        public ApiResult<PageInfo<LedgerModel>> QueryList()
        {
            ApiResult<PageInfo<LedgerModel>> result = new ApiResult<PageInfo<LedgerModel>>();

            var queryResult = queryLocalLedgerService.QueryLedger();
            // When the query does not succeed, the result goes back as constructed, with no Data
            // and with neither IsSuccess nor IsFailed called.
            if (queryResult.IsSuccess)
            {
                result.Data = new PageInfo<LedgerModel>();
                result.Data.Page = 1;
                result.Data.TotalPage = 1;
                // The whole list forms one page, so Size and Total are both the ledger count.
                // Three ledgers give Size 3, Total 3, Page 1 and TotalPage 1.
                result.Data.Size = queryResult.Data.Count();
                result.Data.Total = queryResult.Data.Count();
                result.Data.Datas = LedgerConverter.ToModel(queryResult.Data);
                result.IsSuccess();
            }

            return result;
        }
    }

    [ApiAuth]
    public class QueryLedgerDetailController : ApiController
    {
        private readonly QueryLocalLedgerService queryLocalLedgerService = new QueryLocalLedgerService();
        private readonly GenerateResourceKeyService queryFileResourceService = new GenerateResourceKeyService();
        [Route("api/ledger/detail")]
        [HttpGet]
        public ApiResult<LedgerDetailModel> GetLedgerDetail(string siteId = "") 
        {
            ApiResult<LedgerDetailModel> result = new ApiResult<LedgerDetailModel>();
            // The site ID is HTML-decoded before validation, so an encoded value such as "&amp;"
            // is checked and looked up as "&".
            siteId = HttpUtility.HtmlDecode(siteId);
            int checkSiteResult = CheckHelper.CheckSite(siteId);
            if (checkSiteResult != 0)
            {
                result.IsFailed(checkSiteResult);
                return result;
            }

            var ledgerResult = queryLocalLedgerService.GetLedger(new Navitir.Types.LedgerID(siteId));
            if (!ledgerResult.IsSuccess)
            {
                // The service's own message replaces the default text for this code, so the caller
                // sees why the lookup failed.
                result.IsFailed(ApiCode.Ledger_Not_Exist);
                result.Message = ledgerResult.Message;
                return result;
            }

            var ledger = LedgerConverter.ToModel(ledgerResult.Data);
            // The key lookups are made on the converted model, so they change only the response
            // and not the service's DTO.
            foreach (var location in ledger.Locations)
            {
                foreach (var equipment in location.DeviceList)
                {
                    foreach (var point in equipment.InspectionPoints)
                    {
                        // Points without template info get no keys and are returned unchanged.
                        if (point.TemplateInfo != null)
                        {
                            // Keys are requested per point ID, giving one lookup for each point
                            // that has a template.
                            ResourceKeyDTO resourceKeyDTO = queryFileResourceService.GetResourceKey(new ResourceKeyRequest
                            {
                                ID = point.ID
                            });
                            point.TemplateInfo.DCFileId = resourceKeyDTO.DCKey;
                            point.TemplateInfo.IRFileId = resourceKeyDTO.IRKey;
                        }
                    }
                }
            }
            result.Data = ledger;
            result.IsSuccess();
            return result;
        }

    }
}
