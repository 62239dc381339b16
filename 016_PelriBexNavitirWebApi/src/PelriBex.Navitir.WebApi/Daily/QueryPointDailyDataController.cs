/*
 * Returns one inspection point's daily records as a single page, each record carrying its IR and
 * DC file keys. The optional time range is validated first, then the point ID; the point is then
 * mapped to its ledger, and that ledger and point are passed to the daily service. Each returned
 * record is converted and given resource keys looked up by the record's ID. When a range was
 * supplied, the list is then cut to records whose shot date falls inside it.
 */
using PelriBex.Navitir.WebApi.Common;
using PelriBex.Navitir.WebApi.Converter;
using PelriBex.Navitir.WebApi.Result;
using PelriBex.Navitir.WebApi.Task.Model;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Resource.DTO;
using NORVAVAN.PdmIR.Application.Resource.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Description;

namespace PelriBex.Navitir.WebApi.Daily
{
    [ApiAuth]
    public class QueryPointDailyDataController : ApiController
    {
        private readonly GenerateResourceKeyService queryFileResourceService = new GenerateResourceKeyService();

        [Route("api/inspectionpoint/daily")]
        [HttpGet]
        public ApiResult<PageInfo<InspectionDataDto>> GetPointDailyDetail(string inspectionPointId = "", string startTime = "", string endTime = "")
        {
            ApiResult<PageInfo<InspectionDataDto>> result = new ApiResult<PageInfo<InspectionDataDto>>();

            // Set only when the time range passed CheckTime; it later decides whether the records
            // are filtered by date.
            bool flag = false;
            if (startTime != null || endTime != null)
            {
                // Validation runs when either bound is non-empty, so one bound alone still reaches
                // CheckTime; two empty strings skip it and leave the list unfiltered.
                if (startTime != "" || endTime != "")
                {
                    int checkTimeResult = CheckHelper.CheckTime(startTime, endTime);
                    if (checkTimeResult != 0)
                    {
                        result.IsFailed(checkTimeResult);
                        return result;
                    }
                    flag = true;
                }
            }

            // A failed time check returns before this, so a bad range is reported even when the
            // point ID is also invalid.
            int checkResult = CheckHelper.CheckPoint(inspectionPointId);
            if (checkResult != 0)
            {
                result.IsFailed(checkResult);
                return result;
            }

            //查询点检信息
            var ledger = new NORVAVAN.PdmIR.Application.Ledger.QueryLocalLedgerService().GetLedger(new Navitir.Types.PointID(inspectionPointId));
            // The ledger is found from the point ID alone; its ID is then needed to ask the daily
            // service for this point's data.
            if (ledger == null)
            {
                result.IsFailed(ApiCode.Ledger_Point_NotExist);
                return result;
            }

            PointInspectDataViewDTO pointInspectDataView = new NORVAVAN.PdmIR.Application.Daily.Service.QueryLocalLedgerDailyService().GetPointInspectData(new Navitir.Types.LedgerID(ledger.ID), new Navitir.Types.PointID(inspectionPointId));

            List<InspectionDataDto> dataList = new List<InspectionDataDto>();
            // When the daily service has no data for the point, the response is still a success,
            // carrying an empty page.
            if (pointInspectDataView != null)
            {
                foreach (var data in pointInspectDataView.InspectDataList)
                {
                    InspectionDataDto dailyData = DailyConvert.ToVO(data);
                    // Keys are fetched with the record's own ID, so the request makes one key
                    // lookup per record.
                    ResourceKeyDTO resourceKeyDTO = queryFileResourceService.GetResourceKey(new ResourceKeyRequest
                    {
                        ID = data.ID
                    });
                    dailyData.IRFileId = resourceKeyDTO.IRKey;
                    dailyData.DCFileId = resourceKeyDTO.DCKey;
                    dataList.Add(dailyData);
                }

                if (flag)
                {
                    // Both bounds are inclusive, and ShotDate is a string parsed on each
                    // comparison.
                    dataList = dataList.Where<InspectionDataDto>(p => Convert.ToDateTime(p.ShotDate) >= Convert.ToDateTime(startTime) && Convert.ToDateTime(p.ShotDate) <= Convert.ToDateTime(endTime)).ToList();
                }
            }

            // Everything is returned in one page: Page and TotalPage are 1, and Size equals Total.
            // With 4 matching records, both are 4.
            result.Data = new PageInfo<InspectionDataDto>();
            result.Data.Page = 1;
            result.Data.TotalPage = 1;
            result.Data.Datas = dataList;
            result.Data.Size = result.Data.Datas.Count();
            result.Data.Total = result.Data.Datas.Count();

            result.IsSuccess();
            return result;
        }
    }
}
