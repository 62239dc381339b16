/*
 * Pulls a ledger from the cloud side into local storage, then fetches the inspection point
 * templates that need it. Both Download overloads first run ImportLedgerChecker, whose Data is the
 * matching local ledger or null, and that choice decides between inserting and updating. The first
 * overload takes a ledger already in hand, saves it through the entity and hands template copying
 * to DownloadTemplateService. The second fetches by ID, reports progress to an ISynLedgerListener
 * and wraps the save in the shared unit of work, committing once the save and any template sync
 * have run.
 */
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Domain.Ledger.Service
{
    public class DownloadLedgerDomainService : SynLedgerDomainBaseService
    {

        /// <summary>
        /// Cloud-side repository, used both to fetch a ledger by ID and to download point
        /// templates.
        /// </summary>
        private readonly ICloudLedgerRepository cloudLedgerRepository;

        /// <summary>
        /// Resolved once per service instance, so every call to the second Download on the same
        /// instance begins, commits or rolls back through this one unit of work.
        /// </summary>
        private IUnitOfWork unitWork = IoCHelper.GetInstance<IUnitOfWork>();

        public DownloadLedgerDomainService()
        {
            cloudLedgerRepository = IoCHelper.GetInstance<ICloudLedgerRepository>();
        }

        /// <summary>
        /// 下载设备
        /// </summary>
        /// <param name="cloudLedger"></param>
        /// <returns></returns>
        public Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger> Download(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger cloudLedger)
        {
            ImportLedgerChecker checker = new ImportLedgerChecker();
            // On success, Data holds the local ledger matching cloudLedger, or null when none
            // exists; the branch below treats null as a new ledger.
            Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger> chechResult = checker.Check(cloudLedger);
            if (chechResult.IsSuccess)
            {
                var localLedger = chechResult.Data;
                Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger> saveResult;
                NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger oldLedger = null;
                if (localLedger == null)
                {
                    //新增设备
                    saveResult = cloudLedger.Save();
                }
                else
                {
                    //更新设备
                    oldLedger = JsonUtil.FromJson<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger>(JsonUtil.ToJson(localLedger, false));
                    // oldLedger, built just above by a JSON round trip, is a separate object
                    // holding the local state from before Import, so the template step compares
                    // points against what was stored rather than the merged result.
                    localLedger.Import(cloudLedger);
                    saveResult = localLedger.Save();
                }

                if (saveResult.IsSuccess)
                {
                    DownloadTemplateService downloadTemplateService = new DownloadTemplateService();
                    // Runs only after a successful save; oldLedger is null for a new ledger, in
                    // which case every point with a valid template is fetched.
                    downloadTemplateService.Download(cloudLedger, oldLedger);
                    // A fresh success result carrying only the saved ledger, not saveResult's
                    // other content.
                    return new Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger>(true) { Data = saveResult.Data };
                }
                else
                {
                    return saveResult;
                }
            }
            else
            {
                return chechResult;
            }
        }




        /// <summary>
        /// 下载设备
        /// </summary>
        /// <param name="synLedgerListener"></param>
        /// <param name="ledgerID"></param>
        /// <returns></returns>
        public Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger> Download(PelriBex.Navitir.Types.LedgerID ledgerID,
            PelriBex.Navitir.Types.ISynLedgerListener synLedgerListener)
        {

            // The listener hears OnBegin first and then one OnFailed or OnComplate from this
            // method, except when templates are synced, where the listener is handed to
            // DownloadTemplate instead.
            synLedgerListener.OnBegin(ledgerID);

            var ledgerResult = FindLedger(ledgerID);
            if (ledgerResult.IsSuccess)
            {
                var cloudLedgerEntity = ledgerResult.Data;


                ImportLedgerChecker checker = new ImportLedgerChecker();
                Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger> chechResult = checker.Check(cloudLedgerEntity);
                if (chechResult.IsSuccess)
                {
                    var localLedger = chechResult.Data;

                    #region 获取需要更新的模板信息
                    // Worked out before SaveLedger runs, so the comparison uses the local ledger
                    // as the check returned it.
                    List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint> inspectPointList = FindNeedDownloadTemplateInspectPoint(cloudLedgerEntity, localLedger);
                    #endregion
                    //开始文件事务
                    unitWork.Begin();
                    //执行ledger与巡检点的数据更新
                    var saveResult = SaveLedger(cloudLedgerEntity, localLedger);
                    if (saveResult.IsSuccess)
                    {
                        if (inspectPointList.Count > 0)
                        {
                            //本地保存成功再执行巡检点模板下载更新
                            var synTemplateResult = SynTemplate(cloudLedgerEntity, saveResult.Data, inspectPointList, synLedgerListener);
                            // Commits after template sync whatever its outcome; the returned
                            // success flag comes from the sync, while Data is still the saved
                            // ledger.
                            unitWork.Commit();
                            return new Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger>(synTemplateResult.IsSuccess) { Data = saveResult.Data };
                        }
                        else
                        {
                            unitWork.Commit();
                            // With no templates to fetch, completion is reported here with two
                            // empty point lists.
                            synLedgerListener.OnComplate(ledgerID, new List<PelriBex.Navitir.Types.PointID>(), new List<PelriBex.Navitir.Types.PointID>());
                            return saveResult;
                        }
                    }
                    else
                    {
                        // A failed save undoes the unit of work begun above; the check and fetch
                        // failures below never began one, so they only notify the listener.
                        unitWork.Rollback();
                        synLedgerListener.OnFailed(ledgerID, saveResult.Message);
                        return saveResult;
                    }

                }
                else
                {
                    synLedgerListener.OnFailed(ledgerID, chechResult.Message);
                    return chechResult;
                }
            }
            else
            {
                synLedgerListener.OnFailed(ledgerID, ledgerResult.Message);
                return ledgerResult;
            }

        }

        /// <summary>
        /// 下载附件
        /// </summary>
        /// <param name="cloudLedger"></param>
        /// <param name="saveLedger"></param>
        /// <param name="inspectionPointList"></param>
        /// <param name="synLedgerListener"></param>
        /// <returns></returns>
        Result SynTemplate(
            NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger cloudLedger,
            NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger saveLedger,
            List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint> inspectionPointList,
            PelriBex.Navitir.Types.ISynLedgerListener synLedgerListener)
        {
            // Pass-through to the cloud repository, which receives the listener along with the
            // points to fetch.
            return cloudLedgerRepository.DownloadTemplate(cloudLedger, saveLedger, inspectionPointList, synLedgerListener);
        }

        /// <summary>
        /// 从云端获取设备信息
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <returns></returns>
        Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger> FindLedger(PelriBex.Navitir.Types.LedgerID ledgerID)
        {
            return cloudLedgerRepository.GetLedger(ledgerID);
        }


    }
}
