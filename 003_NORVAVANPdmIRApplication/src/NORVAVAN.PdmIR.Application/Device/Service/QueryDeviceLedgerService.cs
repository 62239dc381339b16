/*
 * Serves the device-side read queries for ledgers and their inspection point templates, using one
 * repository resolved from the IoC container. Each method calls the repository with the device ID.
 * On success it maps the domain data to DTOs through an assembler and wraps them in
 * AppServiceResult.Successed; on failure it returns the repository's message unchanged.
 * GetPointTemplate chains three steps: it loads the ledger, finds the requested inspection point
 * in it, then asks the repository for that point's template. A missing point stops the chain
 * before the template lookup.
 */
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using PelriBex.Navitir.Types;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Assembler;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using PelriBex.LanguageUtils;

namespace NORVAVAN.PdmIR.Application.Device.Service
{
    /// <summary>
    /// 设备端查询巡检计划服务
    /// </summary>
    public class QueryDeviceLedgerService
    {
        /// <summary>
        /// Shared by all four query methods; it is resolved once per service instance.
        /// </summary>
        private readonly IDeviceLedgerRepository ledgerRepository;
        /// <summary>
        /// 构造函数
        /// </summary>
        public QueryDeviceLedgerService()
        {
            // Resolution happens at construction, so the container must be able to supply
            // IDeviceLedgerRepository before this service is created.
            this.ledgerRepository = IoCHelper.GetInstance<IDeviceLedgerRepository>();
        }
        /// <summary>
        /// 获取设备的所有巡检计划信息
        /// </summary>
        /// <param name="deviceID">设备ID</param>
        /// <returns>巡检计划列表</returns>
        public AppServiceResult<List<LedgerInfoDTO>> QueryLedgerInfo(DeviceID deviceID)
        {
            // Same repository call as QueryLedger; the two methods differ only in the assembler
            // mapping applied to the result.
            var result = ledgerRepository.QueryList(deviceID);
            if (result.IsSuccess)
            {
                return AppServiceResult<List<LedgerInfoDTO>>.Successed(LedgerAssembler.ToLedgerInfoList(result.Data));
            }
            // The repository's failure message is passed through without changes.
            return AppServiceResult<List<LedgerInfoDTO>>.Failed(result.Message);
        }
        /// <summary>
        /// 获取设备的巡检计划
        /// </summary>
        /// <param name="deviceID">设备ID</param>
        /// <returns>巡检计划列表</returns>
        public AppServiceResult<List<LedgerDTO>> QueryLedger(DeviceID deviceID)
        {
            var result = ledgerRepository.QueryList(deviceID);
            if (result.IsSuccess)
            {
                return AppServiceResult<List<LedgerDTO>>.Successed(LedgerAssembler.ToLedgerList(result.Data));
            }
            return AppServiceResult<List<LedgerDTO>>.Failed(result.Message);
        }

        /// <summary>
        /// 获取设备的巡检计划
        /// </summary>
        /// <param name="ledgerID">巡检计划ID</param>
        /// <param name="deviceID">设备ID</param>
        /// <returns>巡检计划</returns>
        public AppServiceResult<LedgerDTO> GetLedger(LedgerID ledgerID, DeviceID deviceID)
        {
            // The lookup is scoped by both the ledger ID and the device ID.
            var result = ledgerRepository.GetLedger(ledgerID, deviceID);
            if (result.IsSuccess)
            {
                return AppServiceResult<LedgerDTO>.Successed(LedgerAssembler.ToLedgerDTO(result.Data));
            }
            return AppServiceResult<LedgerDTO>.Failed(result.Message);
        }
        /// <summary>
        /// 获取巡检点关联的模板
        /// </summary>
        /// <param name="request">请求body</param>
        /// <param name="deviceID">设备ID</param>
        /// <returns>巡检点模板</returns>
        public AppServiceResult<PointTemplateDTO> GetPointTemplate(PointTemplateRequest request, DeviceID deviceID)
        {
            // The raw LedgerId string from the request body is wrapped in a LedgerID before the
            // lookup.
            var result = ledgerRepository.GetLedger(new LedgerID(request.LedgerId), deviceID);
            if (result.IsSuccess)
            {
                var ledger = result.Data;
                // The static string.Equals compares ordinally and case-sensitively, and accepts
                // null on either side. Find returns the first point whose ID matches, or null when
                // none does.
                var point = ledger.InspectionPointList.Find(p => string.Equals(request.PointId, p.ID));
                if (point == null)
                {
                    // The message is looked up by resource key, so it is localized. The template
                    // query is skipped.
                    return AppServiceResult<PointTemplateDTO>.Failed(LanguageUtil.GetLanguageStr("ResInspectPointNotExist"));
                }
                // Both the loaded ledger and the matched point are passed in, so the template is
                // resolved in the context of that ledger.
                var templateResult = ledgerRepository.GetPointTemplate(ledger, point, deviceID);
                if (!templateResult.IsSuccess)
                {
                    return AppServiceResult<PointTemplateDTO>.Failed(templateResult.Message);
                }
                return AppServiceResult<PointTemplateDTO>.Successed(PointTemplateAssembler.ToPointTemplate(templateResult.Data));
            }
            // Reached only when the ledger itself could not be loaded.
            return AppServiceResult<PointTemplateDTO>.Failed(result.Message);
        }
    }
}
