/*
 * Builds view DTOs of a device ledger's daily inspection data by loading the ledger through the
 * device ledger repository, then its daily data through the daily repository, and passing both to
 * an assembler. Both repositories are resolved from IoCHelper when the service is constructed and
 * are shared by every method. The overloads without a time window widen the query to the full
 * range from DateTime.MinValue to DateTime.MaxValue. When the ledger lookup fails, the single-item
 * queries return a failed result carrying the repository's message.
 */
using NORVAVAN.PdmIR.Application.Daily.Assembler;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using PelriBex.Navitir.Types;
using System;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Device.Service
{
    public class QueryDeviceLedgerDailyService
    {
        private readonly IDeviceLedgerRepository deviceLedgerRepository = IoCHelper.GetInstance<IDeviceLedgerRepository>();
        private readonly IDeviceLedgerDailyRepository deviceLedgerDailyRepository = IoCHelper.GetInstance<IDeviceLedgerDailyRepository>();

        public AppServiceResult<List<LedgerDailyViewDTO>> QueryList(DeviceID deviceID)
        {
            // A failed list lookup is not reported as an error: the method still returns a
            // successful result, with an empty list.
            Result<List<Domain.Ledger.Entity.Ledger>> result = deviceLedgerRepository.QueryList(deviceID);
            List<LedgerDailyViewDTO> viewDTOList = new List<LedgerDailyViewDTO>();
            if (result.IsSuccess)
            {
                result.Data.ForEach(ledger =>
                {
                    // Makes one daily-data call per ledger and uses the overload without a time
                    // window. For three ledgers this makes three repository calls and produces
                    // three DTOs, in the repository's order.
                    LedgerDailyData ledgerDailyData = deviceLedgerDailyRepository.GetLedgerDailyData(ledger, deviceID);
                    viewDTOList.Add(LedgerDailyAssembler.ToLedgerDailyViewDTO(ledger, ledgerDailyData));
                });
            }
            return AppServiceResult<List<LedgerDailyViewDTO>>.Successed(viewDTOList);
        }

        public AppServiceResult<LedgerDailyViewDTO> Query(LedgerID ledgerID, DeviceID deviceID)
        {
            // Passing the MinValue to MaxValue window lets this overload share the time-filtered
            // path instead of having a separate query.
            return Query(ledgerID,new QueryTime(DateTime.MinValue,DateTime.MaxValue), deviceID);
        }

        public AppServiceResult<LedgerDailyViewDTO> Query(LedgerID ledgerID, QueryTime queryTime, DeviceID deviceID)
        {
            Result<Domain.Ledger.Entity.Ledger> result = deviceLedgerRepository.GetLedger(ledgerID, deviceID);
            if (result.IsSuccess)
            {
                Domain.Ledger.Entity.Ledger ledger = result.Data;
                LedgerDailyData ledgerDailyData = deviceLedgerDailyRepository.GetLedgerDailyData(ledger, queryTime, deviceID);
                return AppServiceResult<LedgerDailyViewDTO>.Successed(LedgerDailyAssembler.ToLedgerDailyViewDTO(ledger, ledgerDailyData));
            }
            return AppServiceResult<LedgerDailyViewDTO>.Failed(result.Message);
        }

        public AppServiceResult<PointInspectDataViewDTO> GetPointInspectData(LedgerID ledgerID, PointID pointID, DeviceID deviceID)
        {
            return GetPointInspectData(ledgerID,pointID,new QueryTime(DateTime.MinValue,DateTime.MaxValue), deviceID);
        }

        public AppServiceResult<PointInspectDataViewDTO> GetPointInspectData(LedgerID ledgerID, PointID pointID, QueryTime queryTime, DeviceID deviceID)
        {
            Result<Domain.Ledger.Entity.Ledger> result = deviceLedgerRepository.GetLedger(ledgerID, deviceID);
            if (result.IsSuccess)
            {
                Domain.Ledger.Entity.Ledger ledger = result.Data;
                // List.Find returns null when no point's PointID string equals pointID.ID. In that
                // case the assembler receives null daily data along with the ledger's point
                // template.
                PointDailyData pointDailyData = deviceLedgerDailyRepository.GetLedgerDailyData(ledger, queryTime, deviceID).PointDailyDataList.Find(a => string.Equals(a.PointID, pointID.ID));
                return AppServiceResult<PointInspectDataViewDTO>.Successed(PointInspectDataViewAssembler.ToPointInspectDataViewDTO(ledger.GetPointTemplate(pointID), pointDailyData));
            }
            return AppServiceResult<PointInspectDataViewDTO>.Failed(result.Message);
        }

        public AppServiceResult<InspectDataDTO> GetInspectData(LedgerID ledgerID, InspectDataDTO inspectDataDTO, DeviceID deviceID)
        {
            // Locates the point's daily data by ledger and point, then picks the single inspect
            // item whose ID matches the DTO's ID.
            Result<PointDailyData> result = deviceLedgerDailyRepository.GetPointDailyData(ledgerID, new PointID(inspectDataDTO.PointID), deviceID);
            if (result.IsSuccess)
            {
                DailyInspectData dailyInspectData = result.Data.InspectDataList.Find(a => string.Equals(a.ID, inspectDataDTO.ID));
                Result<Domain.Ledger.Entity.Ledger> reuslt1 = deviceLedgerRepository.GetLedger(ledgerID, deviceID);
                // Passes the loaded ledger and the matched inspect item to the repository's
                // item-level call. Only that call's success decides the outcome.
                Result<DailyInspectData> result2 = deviceLedgerDailyRepository.GetDailyItemData(reuslt1.Data, dailyInspectData, deviceID);
                if (result2.IsSuccess)
                {
                    // Returns the DTO that the caller passed in; result2.Data is not copied into
                    // it.
                    return AppServiceResult<InspectDataDTO>.Successed(inspectDataDTO);
                }
                return AppServiceResult<InspectDataDTO>.Failed(result2.Message);
            }
            return AppServiceResult<InspectDataDTO>.Failed(result.Message);
        }
    }
}
