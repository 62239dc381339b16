/*
 * Enforces the cap on inspection points per ledger. One overload checks whether a stored local
 * ledger has reached the cap. The other two test whether merging a device's ledger, either whole
 * or only for selected point IDs, would push the local ledger past it. The merge checks load the
 * device ledger and the local ledger, convert both to DTOs, and sort each device point into
 * already present or new by matching it against local point IDs and their relation ID lists. A
 * pass returns no data, while an over-limit failure returns the sorted lists so the caller can
 * show them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Assembler;
using PelriBex.LanguageUtils;

namespace NORVAVAN.PdmIR.Application.Ledger
{
    /// <summary>
    /// 检查测点的个数
    /// </summary>
    public class CheckInspectPointCountService
    {
        /// <summary>
        /// Cap shared by all three checks: the single-ledger check rejects a ledger that has
        /// reached the cap, while the merge checks accept a merged total equal to it.
        /// </summary>
        public static readonly int MAXINSPECTPOINTCOUNT = 1000;//测点最大值

        private readonly ILedgerRepository ledgerRepository;
        private readonly IDeviceLedgerRepository deviceLedgerRepository;

        /// <summary>
        /// Both repositories are resolved from the IoC container once, when the service is
        /// constructed.
        /// </summary>
        public CheckInspectPointCountService()
        {
            this.ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
            this.deviceLedgerRepository = IoCHelper.GetInstance<IDeviceLedgerRepository>();
        }

        /// <summary>
        /// 查询台账是否超过上限
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <returns></returns>
        public AppServiceResult Check(LedgerID ledgerID)
        {
            var checkResult = ledgerRepository.GetLedger(ledgerID);
            // A missing ledger is reported as a failure with the localized not-found text instead
            // of throwing.
            if (checkResult == null)
            {
                return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResSiteNoFound"));
            }

            // Uses >=, so a ledger holding 1000 points fails and one holding 999 passes.
            if (checkResult.InspectionPointList.Count >= MAXINSPECTPOINTCOUNT)
            {
                // The localized template's {0} placeholder is filled with the cap value.
                string msg = LanguageUtil.GetLanguageStr("ResMaxPointCreateCount").Replace("{0}", MAXINSPECTPOINTCOUNT.ToString());

                return AppServiceResult.Failed(msg);
            }
            return AppServiceResult.Successed();
        }


        /// <summary>
        /// 查询合并的台账测点是否小于限制数量
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <returns></returns>
        public AppServiceResult<InspectionPointInfoDTO> Check(LedgerID ledgerID, DeviceID deviceID)
        {
            AppServiceResult<InspectionPointInfoDTO> appServiceResult;
            var deviceLedgerResult = deviceLedgerRepository.GetLedger(ledgerID, deviceID);
            // When the device repository fails, no counting is done and the failure carries null
            // Data; an over-limit failure always carries a filled DTO, which lets callers tell the
            // two cases apart.
            if (deviceLedgerResult.IsSuccess)
            {
                //请注意 测点结构中额外字段信息名称应保证唯一 防止覆盖
                var deviceLedger = deviceLedgerResult.Data;
                // The local ledger may be null, meaning nothing exists locally yet, so every
                // device point is new.
                var localLedger = ledgerRepository.GetLedger(ledgerID);

                InspectionPointInfoDTO inspectPointsInfo = new InspectionPointInfoDTO()
                {
                    DeviceLedger = LedgerAssembler.ToLedgerDTO(deviceLedger),
                    LocalLedger = LedgerAssembler.ToLedgerDTO(localLedger)
                };

                if (localLedger == null)
                {
                    // The new list is set to the device ledger DTO's own list instead of being
                    // filled point by point.
                    inspectPointsInfo.NewInspectionPointList = inspectPointsInfo.DeviceLedger.InspectionPointList;
                }                
                else
                {
                    foreach (var deviceInspectPoint in inspectPointsInfo.DeviceLedger.InspectionPointList)
                    {
                        // A device point counts as already present when some local point has the
                        // same ID or lists that ID in its RelationIDList; local points with a null
                        // RelationIDList match only by ID.
                        if (localLedger.InspectionPointList.Exists(a => { return (string.Equals(a.ID, deviceInspectPoint.ID) || ((a.RelationIDList != null && a.RelationIDList.Contains(deviceInspectPoint.ID)))); }))
                        {
                            inspectPointsInfo.LocalExistInspectionPointList.Add(deviceInspectPoint);
                        }
                        else
                        {
                            inspectPointsInfo.NewInspectionPointList.Add(deviceInspectPoint);
                        } 
                    }
                }

                // Merged total = local count - already present + all device points, which equals
                // local count + new points. Example: 900 local points and 150 device points, 50 of
                // them already present, gives 900 - 50 + 150 = 1000 and passes; one more new
                // device point would give 1001 and fail.
                if ((localLedger == null ? 0 : localLedger.InspectionPointList.Count)
                    - inspectPointsInfo.LocalExistInspectionPointList.Count
                    + inspectPointsInfo.DeviceLedger.InspectionPointList.Count
                    <= MAXINSPECTPOINTCOUNT)
                {
                    appServiceResult = AppServiceResult<InspectionPointInfoDTO>.Successed(null);
                }
                else
                {
                    appServiceResult = AppServiceResult<InspectionPointInfoDTO>.Failed("");
                    appServiceResult.Data = inspectPointsInfo;
                }

            }
            else
            {
                appServiceResult = AppServiceResult<InspectionPointInfoDTO>.Failed("");
                appServiceResult.Data = null;
            }
            return appServiceResult;
        }

        /// <summary>
        /// 查询合并的台账测点是否小于限制数量
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <returns></returns>
        public AppServiceResult<InspectionPointInfoDTO> Check(LedgerID ledgerID, DeviceID deviceID, List<PointID> pointIDList)
        {
            var deviceLedgerResult = deviceLedgerRepository.GetLedger(ledgerID, deviceID);
            // Same flow as the two-argument check, except that only device points whose ID is in
            // pointIDList are considered; pointIDList must not be null, since Exists is called on
            // it.
            if (!deviceLedgerResult.IsSuccess)
            {
                return AppServiceResult<InspectionPointInfoDTO>.Failed("");
            }
            var deviceLedger = deviceLedgerResult.Data;

            //请注意 测点结构中额外字段信息名称应保证唯一 防止覆盖

            var localLedger = ledgerRepository.GetLedger(ledgerID);

            InspectionPointInfoDTO inspectPointsInfo = new InspectionPointInfoDTO()
            {
                DeviceLedger = LedgerAssembler.ToLedgerDTO(deviceLedger),
                LocalLedger = LedgerAssembler.ToLedgerDTO(localLedger)
            };

            if (localLedger == null)
            {
                // With no local ledger, the new list is just the selected device points;
                // unselected ones are ignored.
                inspectPointsInfo.NewInspectionPointList = inspectPointsInfo.DeviceLedger.InspectionPointList.FindAll(a =>
                pointIDList.Exists(b => string.Equals(a.ID, b.ID))
                );
            }            
            else
            {
                foreach (var deviceInspectPoint in inspectPointsInfo.DeviceLedger.InspectionPointList)
                {
                    // Device points outside the selection are counted neither as new nor as
                    // existing.
                    if (pointIDList.Exists(a => string.Equals(a.ID, deviceInspectPoint.ID)))//只对范围内的进行验证
                    {
                        if (localLedger.InspectionPointList.Exists(a => { return (string.Equals(a.ID, deviceInspectPoint.ID) || ((a.RelationIDList != null && a.RelationIDList.Contains(deviceInspectPoint.ID)))); }))
                        {
                            inspectPointsInfo.LocalExistInspectionPointList.Add(deviceInspectPoint);
                        }
                        else
                        {
                            inspectPointsInfo.NewInspectionPointList.Add(deviceInspectPoint);
                        }
                    }
                }
            }

            AppServiceResult<InspectionPointInfoDTO> appServiceResult;
            int localLedgerCnt = localLedger == null ? 0 : localLedger.InspectionPointList.Count;
            int newInspecPointCnt = inspectPointsInfo.NewInspectionPointList.Count;
            // Total = local count + new selected points. Example: 990 local points and 20
            // selected, 12 of them already present, gives 990 + 8 = 998 and passes. An empty
            // selection passes whenever the local ledger holds at most 1000 points.
            if (localLedgerCnt
                + newInspecPointCnt
                <= MAXINSPECTPOINTCOUNT)
            {
                appServiceResult = AppServiceResult<InspectionPointInfoDTO>.Successed(null);
            }
            else
            {
                appServiceResult = AppServiceResult<InspectionPointInfoDTO>.Failed("");
                appServiceResult.Data = inspectPointsInfo;
            }
            return appServiceResult;
        }
    }
}
