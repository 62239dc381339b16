/*
 * Pushes local daily inspection records to the cloud. Both Upload methods gather the ledger's
 * records across all its points and ask the cloud repository's CheckUploadInspectData which ones
 * need sending. The LedgerDailyData overload then uploads them in batches of 10 and reports
 * success only if every batch went through. The listener overload hands the whole list to the
 * repository's listener-based UploadInspectData.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Domain.Daily.Service {
    /// <summary>
    /// 上传日常巡检数据领域服务
    /// </summary>
    public class UploadInspectDataDomainService {
        private readonly ICloudLedgerDailyRepository cloudLedgerDailyRepository = IoCHelper.GetInstance<ICloudLedgerDailyRepository>();
        private readonly ILedgerRepository ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        private readonly ILedgerDailyRepository ledgerDailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();

        /// <summary>
        /// 上传
        /// </summary>
        public Result Upload(LedgerDailyData ledgerDailyData) {
            List<DailyInspectData> allDailyInspectDatas = new List<DailyInspectData>();
            // Records are flattened in point order, then in each point's list order.
            ledgerDailyData.PointDailyDataList.ForEach(a => allDailyInspectDatas.AddRange(a.InspectDataList));
            Result<List<DailyInspectData>> result = cloudLedgerDailyRepository.CheckUploadInspectData(
                allDailyInspectDatas);
            // If the check fails, its message is returned and nothing is uploaded.
            if (!result.IsSuccess) {
                return new Result(false) { Message = result.Message };
            }
            List<DailyInspectData> reUploadList = result.Data;
            int reUploadCount = reUploadList.Count;
            int uploadCount = 0;
            int completeCount = 0;
            string message = "";
            while (uploadCount < reUploadCount) {
                List<DailyInspectData> curUploadList = new List<DailyInspectData>();
                int tempCount = reUploadList.Count;
                // Batches hold at most 10 records: 25 records upload as 10, 10 and 5. An empty
                // list skips the loop, and 0 == 0 then reports success.
                if (reUploadList.Count > uploadCount + 10) {
                    tempCount = 10;
                }
                else {
                    tempCount = reUploadList.Count - uploadCount;
                }
                curUploadList.AddRange(reUploadList.GetRange(uploadCount, tempCount));
                uploadCount += curUploadList.Count;
                // A failed batch does not stop the loop. Its message replaces any earlier one, so
                // only the last failure's message is returned.
                Result res = cloudLedgerDailyRepository.UploadInspectData(curUploadList, ledgerDailyData);
                if (res.IsSuccess) {
                    completeCount += curUploadList.Count;
                }
                else {
                    message = res.Message;
                }
            }
            if (completeCount == reUploadCount) {
                return new Result(true);
            }
            else {
                return new Result(false) { Message = message };
            }
        }
        /// <summary>
        /// 上传
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="synDailyListener"></param>
        public void Upload(LedgerID ledgerID, ISynDailyListener synDailyListener) {
            // OnBegin is raised first. Every later path either reports here through OnFailed or
            // OnComplate, or passes the listener to the repository.
            synDailyListener.OnBegin(ledgerID);
            //查询台账日常巡检数据
            Result<List<DailyInspectData>> queryDailyResult = FindLedgerDaily(ledgerID);
            if (queryDailyResult.IsSuccess) {
                //查询需要上传数据
                Result<List<DailyInspectData>> checkResult = cloudLedgerDailyRepository.CheckUploadInspectData(queryDailyResult.Data);
                // A failed check whose message equals the localized "ResCloudNotFoundDailyData"
                // text is not reported as a failure. A null Data then becomes an empty list, which
                // leads to OnComplate with two empty ID lists.
                if (!checkResult.IsSuccess && checkResult.Message != PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResCloudNotFoundDailyData")) {
                    synDailyListener.OnFailed(ledgerID, checkResult.Message);
                    return;
                }
                List<DailyInspectData> reUploadList = checkResult.Data ?? new List<DailyInspectData>();
                //上传数据
                if (reUploadList.Count > 0) {
                    cloudLedgerDailyRepository.UploadInspectData(ledgerID, reUploadList, synDailyListener);
                }
                else {
                    synDailyListener.OnComplate(ledgerID, new List<InspectDataID>(), new List<InspectDataID>());
                }
            }
            else {
                synDailyListener.OnFailed(ledgerID, queryDailyResult.Message);
            }
        }

        /// <summary>
        /// 查询台账日常巡检数据
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <returns></returns>
        private Result<List<DailyInspectData>> FindLedgerDaily(LedgerID ledgerID) {
            // FindLedgerDaily always reports success and returns every local record of the ledger,
            // across all of its points.
            var localLedger = ledgerRepository.GetLedger(ledgerID);
            LedgerDailyData localLedgerDailyData =
                ledgerDailyRepository.GetLedgerDailyData(localLedger);
            List<DailyInspectData> dailyInspectDataList = new List<DailyInspectData>();
            localLedgerDailyData.PointDailyDataList.ForEach(a => dailyInspectDataList.AddRange(a.InspectDataList));
            return new Result<List<DailyInspectData>>(true) { Data = dailyInspectDataList };
        }

        private List<DailyInspectData> FindNeedUploadInspectPoint(List<DailyInspectData> dailyInspectDataList) {
            // A failed check is turned into an empty list here instead of being reported.
            Result<List<DailyInspectData>> result = cloudLedgerDailyRepository.CheckUploadInspectData(dailyInspectDataList);
            if (result.IsSuccess) {
                return result.Data;
            }
            else {
                return new List<DailyInspectData>();
            }
        }
    }
}
