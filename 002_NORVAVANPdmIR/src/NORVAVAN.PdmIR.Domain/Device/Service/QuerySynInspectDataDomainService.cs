/*
 * Finds which daily inspection records on a device are missing or outdated locally. Query reads
 * the device's daily data for the ledger. For each point that also appears in the passed ledger,
 * it fetches that point's records from the device and compares them by ID with the local records
 * of the same point. The local records are read through the local ledger and local daily
 * repositories. Nothing is downloaded here: the caller gets the list of records to fetch, or a
 * failure with a localized message when the device has no daily data for the ledger.
 */
using System.Collections.Generic;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Device.Repository;

namespace NORVAVAN.PdmIR.Domain.Device.Service
{
    /// <summary>
    /// 查询设备中的巡检数据 与 本地数据做比较 查询出需要下载的巡检数据
    /// </summary>
    public class QuerySynInspectDataDomainService
    {
        private readonly IDeviceLedgerDailyRepository deviceLedgerDailyRepository = IoCHelper.GetInstance<IDeviceLedgerDailyRepository>();
        private readonly ILedgerRepository ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        private readonly ILedgerDailyRepository ledgerDailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();

        /// <summary>
        /// 查询需要下载的巡检数据
        /// </summary>
        /// <param name="deviceLedger"></param>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public Result<List<DailyInspectData>> Query(Ledger.Entity.Ledger deviceLedger, DeviceID deviceID)
        {
            LedgerID ledgerID = new LedgerID(deviceLedger.ID);
            var needDownloadList = new List<DailyInspectData>();

            LedgerDailyData deviceLedgerDailyData = deviceLedgerDailyRepository.GetLedgerDailyData(deviceLedger, deviceID);

            if (deviceLedgerDailyData != null)
            {
                Ledger.Entity.Ledger localLedger = ledgerRepository.GetLedger(ledgerID);

                LedgerDailyData localLedgerDailyData = ledgerDailyRepository.GetLedgerDailyData(localLedger);

                foreach (PointDailyData pointDailyView in deviceLedgerDailyData.PointDailyDataList)
                {
                    // Daily entries whose point is not in the passed ledger's point list are
                    // ignored.
                    if(deviceLedger.InspectionPointList.Exists(a=>string.Equals(a.ID, pointDailyView.PointID)))
                    {
                        
                        // Point records are fetched per point from the device; a failed fetch
                        // simply skips that point.
                        Result<PointDailyData> pointDailyDataResult = deviceLedgerDailyRepository.GetPointDailyData(ledgerID, new PointID(pointDailyView.PointID), deviceID);

                        if (pointDailyDataResult.IsSuccess)
                        {
                            // The local ledger and its daily data are dereferenced here, so both
                            // must exist once the device has daily data. The local point found by
                            // the device point ID supplies the ID used to find local daily data.
                            InspectionPoint localPoint = localLedger.GetInspectionPoint(new PointID(pointDailyView.PointID));

                            PointDailyData localPointDailyData = localLedgerDailyData.PointDailyDataList.Find(a => string.Equals(a.PointID, localPoint.ID));

                            // When local records exist, each device record is checked by ID. It is
                            // new if absent locally and outdated if the local UpdateTicks is
                            // smaller; equal or larger local ticks skip it. For example, local
                            // ticks of 100 against device ticks of 120 queue the record.
                            if (localPointDailyData != null && localPointDailyData.InspectDataList.Count > 0)
                            {
                                pointDailyDataResult.Data.InspectDataList.ForEach(data =>
                                {
                                    var localData = localPointDailyData.InspectDataList.Find(a => string.Equals(a.ID, data.ID));

                                
                                    if (localData == null)
                                    {
                                        needDownloadList.Add(data);
                                    }
                                    else if (localData.UpdateTicks < data.UpdateTicks)
                                    {
                                        // An outdated record is given the local record's
                                        // StorageDirectory before it is queued.
                                        data.StorageDirectory = localData.StorageDirectory;
                                        needDownloadList.Add(data);
                                    }
                                });
                            }
                            else if (pointDailyDataResult.Data.InspectDataList.Count > 0)
                            {
                                // No local records for the point, so every device record for it is
                                // queued.
                                needDownloadList.AddRange(pointDailyDataResult.Data.InspectDataList);
                            }
                        }
                    }
                }

                // Success is returned even when no record needs downloading.
                return new Result<List<DailyInspectData>>(true) { Data = needDownloadList };
            }
            else
            {
                return new Result<List<DailyInspectData>>(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceLedgerIsNull") };
            }
        }
    }
}
