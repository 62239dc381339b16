/*
 * Wraps the static LedgerDailyCloudApi calls for daily inspection data and turns each API result
 * into a domain Result. On failure it copies the API's Code and Message. The injected cache, with
 * a "Cloud" tag, holds per-point PointDailyData keyed by point ID and per-ledger LedgerDailyView
 * keyed by ledger ID. QueryList refills the view entries and drops cached point data, and
 * GetLedgerDailyView falls back to QueryList when its entry is missing. The listener-based upload
 * and download overloads hand their work to multithreaded service classes.
 */
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Cache;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Daily.ValObject;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Cloud.Api;
using PelriBex.Navitir.Cloud.Converter;
using PelriBex.Navitir.Cloud.Model;
using PelriBex.Navitir.Cloud.Model.Daily;
using PelriBex.Navitir.Types;
using System.Collections.Generic;
using PelriBex.Navitir.Cloud.Service;

namespace PelriBex.Navitir.Cloud.Repository
{
    /// <summary>
    /// 云存储定检台账
    /// 连接DIY服务器api 实现定检台账的增删改查下载上传等
    /// </summary>
    public class CloudLedgerDailyRepositoryImpl : ICloudLedgerDailyRepository
    {
        /// <summary>
        /// 缓存
        /// </summary>
        private ICacheProvider cacheProvider;

        /// <summary>
        /// 定检缓存标记
        /// </summary>
        private readonly CacheTag cacheTag = new CacheTag("Cloud");

        /// <summary>
        /// Stores the cache that both GetPointDailyData overloads, QueryList and GetLedgerDailyView
        /// read and write.
        /// </summary>
        public CloudLedgerDailyRepositoryImpl(ICacheProvider cacheProvider)
        {
            this.cacheProvider = cacheProvider;
        }

        /// <summary>
        /// 下载巡检数据文件
        /// </summary>
        /// <param name="dailyInspectData"></param>
        /// <returns></returns>
        public Result<DailyInspectData> GetDailyInspectData(DailyInspectData dailyInspectData)
        {
            // On success the same instance the caller passed in is returned as Data; nothing from
            // result.Data is used.
            var result = LedgerDailyCloudApi.DownloadInspectDataFile(dailyInspectData);
            if (result.IsSuccess)
            {
                return new Result<DailyInspectData>(true) { Data = dailyInspectData };
            }
            return new Result<DailyInspectData>(false) { Code = result.Code, Message = result.Message };
        }

        public Result DownloadInspectData(List<DailyInspectData> dailyInspectDatas)
        {
            // Only success or failure is reported for the whole list, with no per-item detail.
            var result = LedgerDailyCloudApi.DownloadInspectDataFile(dailyInspectDatas);
            if (result.IsSuccess)
            {
                return new Result(true);
            }
            return new Result(false) { Code = result.Code, Message = result.Message };
        }

        public Result<List<DailyInspectData>> CheckUploadInspectData(List<DailyInspectData> dailyInspectDatas)
        {
            // Asks the server which of the given entries still need uploading; result.Data holds
            // that subset.
            var result = LedgerDailyCloudApi.GetNeedUploadData(dailyInspectDatas);
            if (result.IsSuccess)
            {
                if (result.Data != null && result.Data.Count > 0)
                {
                    // The API's Code is carried through even on success.
                    return new Result<List<DailyInspectData>>(true) { Code = result.Code, Data = result.Data };
                }
                else
                {
                    //没有数据也算失败，在显示列表页面之前会调用这个方法，先检查，如果没有或失败就不显示
                    return new Result<List<DailyInspectData>>(false) { Code = 500, Message = LanguageUtil.GetLanguageStr("ResCloudNotFoundDailyData") };
                }
            }
            // An API failure is passed on with its own Code and Message, unlike the empty-list
            // case above, which uses a fixed 500.
            return new Result<List<DailyInspectData>>(false) { Code = result.Code, Message = result.Message };
        }

        public Result UploadInspectData(List<DailyInspectData> dailyInspectDatas,LedgerDailyData ledgerDailyData)
        {
            // Sends the inspection files together with the ledger's daily data; only success or
            // failure is returned.
            var result = LedgerDailyCloudApi.UploadInspectDataFile(dailyInspectDatas,ledgerDailyData);
            if (result.IsSuccess)
            {
                return new Result(true);
            }
            return new Result(false) { Code = result.Code, Message = result.Message };
        }

        /// <summary>
        /// 获取巡检点下的巡检数据
        /// 不考虑台账部分下载
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="pointID"></param>
        /// <returns></returns>
        public Result<PointDailyData> GetPointDailyData(LedgerID ledgerID, PointID pointID)
        {
            // The key uses only the point ID and the "Cloud" tag, so ledgerID plays no part in a
            // cache hit.
            var pointDailyData = cacheProvider.Get<PointDailyData>(new CacheDataKey(pointID.ID, cacheTag));
            if (pointDailyData != null)
            {
                return new Result<PointDailyData>(true) { Data = pointDailyData };
            }

            // Server pages are numbered from 1.
            var pageIndex = 1;
            var results = new List<DailyInspectDataModel>();

            CloudApiPageResult<List<DailyInspectDataModel>> result;

            // The do-while always fetches page 1 first, then compares the pre-increment index with
            // result.Pages. With Pages = 3 it requests page 1 (1 < 3), page 2 (2 < 3) and page 3
            // (3 < 3 is false), then stops. With Pages = 0 or 1 only page 1 is fetched.
            do
            {
                result = LedgerDailyCloudApi.QueryPointInspectData(ledgerID, pointID, pageIndex);
                if (result.IsSuccess)
                {
                    results.AddRange(result.Data);
                }
                else
                {
                    // Any failing page drops the pages already collected, and nothing is cached.
                    return new Result<PointDailyData>(false) { Code = result.Code, Message = result.Message };
                }
            }
            while (pageIndex++ < result.Pages);

            // ledgerID fills both ledger arguments, whereas the overload below passes the local
            // ledger's ID as the second.
            pointDailyData = PointDailyDataConverter.ToPointDailyData(results, ledgerID, ledgerID, pointID);
            // The data is cached only after every page has succeeded, so later calls for this
            // point skip the server.
            cacheProvider.Add(pointDailyData, new CacheDataKey(pointID.ID, cacheTag));
            return new Result<PointDailyData>(true) { Data = pointDailyData };
        }

        /// <summary>
        /// 获取点的巡检数据
        /// 考虑台账部分下载
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="localLedger"></param>
        /// <param name="pointID"></param>
        /// <returns></returns>
        public Result<PointDailyData> GetPointDailyData(LedgerID ledgerID, NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger localLedger, PointID pointID)
        {
            // This uses the same key as the other overload, so data cached by either one is
            // returned here without the local ledger ID being applied again.
            var pointDailyData = cacheProvider.Get<PointDailyData>(new CacheDataKey(pointID.ID, cacheTag));
            if (pointDailyData != null)
            {
                return new Result<PointDailyData>(true) { Data = pointDailyData };
            }

            var pageIndex = 1;
            var results = new List<DailyInspectDataModel>();
            CloudApiPageResult<List<DailyInspectDataModel>> result;

            do
            {
                result = LedgerDailyCloudApi.QueryPointInspectData(ledgerID, pointID, pageIndex);
                if (result.IsSuccess)
                {
                    results.AddRange(result.Data);
                }
                else
                {
                    return new Result<PointDailyData>(false) { Code = result.Code, Message = result.Message };
                }
            }
            while (pageIndex++ < result.Pages);

            // The local ledger's ID is wrapped as the second ledger argument, while the cloud
            // ledgerID stays first.
            pointDailyData = PointDailyDataConverter.ToPointDailyData(results, ledgerID, new LedgerID(localLedger.ID), pointID);
            cacheProvider.Add(pointDailyData, new CacheDataKey(pointID.ID, cacheTag));

            return new Result<PointDailyData>(true) { Data = pointDailyData };
        }

        public Result<List<LedgerDailyView>> QueryList()
        {
            var result = LedgerDailyCloudApi.QueryDailyView();
            if (result.IsSuccess)
            {
                var ledgerDailyViews = new List<LedgerDailyView>();

                // A null Data yields an empty list. Each view is also cached under its LedgerID,
                // which GetLedgerDailyView depends on.
                result.Data?.ForEach(model =>
                {
                    var view = CloudLedgerDailyConverter.ToLedgerDailyView(model);
                    ledgerDailyViews.Add(view);
                    cacheProvider.Add(view, new CacheDataKey(view.LedgerID, cacheTag));
                });
                // This keyless Remove runs only after a successful list query and targets cached
                // PointDailyData rather than a single key.
                cacheProvider.Remove<PointDailyData>();
                return new Result<List<LedgerDailyView>>(true) { Data = ledgerDailyViews };
            }
            return new Result<List<LedgerDailyView>>(false) { Code = result.Code, Message = result.Message };
        }

        public Result<LedgerDailyView> GetLedgerDailyView(LedgerID ledgerID)
        {
            var ledgerDailyView = this.cacheProvider.Get<LedgerDailyView>(new CacheDataKey(ledgerID.ID, this.cacheTag));
            if (ledgerDailyView != null)
            {
                return new Result<LedgerDailyView>(true) { Data = ledgerDailyView };
            }

            // On a cache miss the whole ledger list is reloaded, which re-adds every view to the
            // cache.
            var result = this.QueryList();
            if (result.IsSuccess)
            {
                // A second miss means the server's list does not contain this ledger. That case
                // fails with a message and no Code.
                ledgerDailyView = this.cacheProvider.Get<LedgerDailyView>(new CacheDataKey(ledgerID.ID, this.cacheTag));
                if (ledgerDailyView != null)
                {
                    return new Result<LedgerDailyView>(true) { Data = ledgerDailyView };
                }
                else
                {
                    return new Result<LedgerDailyView>(false) { Message = LanguageUtil.GetLanguageStr("ResGetError") };
                }
            }
            return new Result<LedgerDailyView>(false) { Code = result.Code, Message = result.Message };
        }

        public Result Delete(LedgerDailyView ledgerDailyView)
        {
            // The server deletion must succeed before anything local is touched. On failure the
            // data directory is kept.
            var result = LedgerDailyCloudApi.DeleteLedgerDaily(new LedgerID(ledgerDailyView.LedgerID));
            if (result.IsSuccess)
            {
                if (System.IO.Directory.Exists(ledgerDailyView.DataDirectory))
                {
                    // Deletes recursively, removing every file and subfolder under the ledger's
                    // data directory.
                    System.IO.Directory.Delete(ledgerDailyView.DataDirectory, true);
                }
                return new Result(true);
            }
            else
            {
                return new Result(false) { Code = result.Code, Message = result.Message };
            }
        }

        /// <summary>
        /// 老版
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="dailyInspectDatas"></param>
        /// <param name="synDailyListener"></param>
        public void UploadInspectData(Types.LedgerID ledgerID, List<DailyInspectData> dailyInspectDatas, Types.ISynDailyListener synDailyListener)
        {
            // Each call creates a new upload service. This method returns nothing, so the caller
            // gets no Result from it.
            new UploadDailyInspectDataMultithreadService().UploadInspectData(ledgerID, dailyInspectDatas, synDailyListener);
        }

        /// <summary>
        /// 老版
        /// </summary>
        /// <param name="cloudLedger"></param>
        /// <param name="localLedger"></param>
        /// <param name="dailyInspectDatas"></param>
        /// <param name="synDailyListener"></param>
        public Result Download(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger cloudLedger, NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger localLedger,List<DailyInspectData> dailyInspectDatas, Types.ISynDailyListener synDailyListener)
        {
            // The service's Result is returned unchanged.
            return new DownloadDailyMultithreadService().Download(cloudLedger, localLedger, dailyInspectDatas, synDailyListener);
        }
    }
}
