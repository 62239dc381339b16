/*
 * Manages cloud ledgers and their inspection-point templates through a LedgerCloudApi instance.
 * Ledger objects are cached in the injected provider under the "Cloud" tag, keyed by ledger ID.
 * GetLedger fills that entry, while QueryList and Delete evict it. Template state is tracked by a
 * CloudCacheManager built on the same provider. After a successful download, each template is read
 * back from the point's DatFilePath through LedgerTemplateService. GetNeedSynInspectPoints uses
 * the upload endpoint's reply to pick the local points whose templates should be sent.
 */
using PelriBex.Navitir.Cloud.Api;
using PelriBex.Navitir.Cloud.Cache;
using PelriBex.Navitir.Cloud.Converter;
using PelriBex.Navitir.Cloud.Model;
using PelriBex.Navitir.Cloud.Service;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Repository.Service;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Cache;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using System.Collections.Generic;
using System.IO;

namespace PelriBex.Navitir.Cloud.Repository
{
    /// <summary>
    /// 云存储台账
    /// 连接DIY服务器api 实现台账的增删改查下载上传等
    /// </summary>
    public class CloudLedgerRepositoryImpl : ICloudLedgerRepository
    {
        /// <summary>
        /// 缓存
        /// </summary>
        private ICacheProvider cacheProvider;

        /// <summary>
        /// 缓存管理器
        /// 主要缓存模板数据
        /// </summary>
        private CloudCacheManager cloudCacheManager;

        /// <summary>
        /// 云存储台账API
        /// </summary>
        private LedgerCloudApi cloudLedgerApi = new LedgerCloudApi();

        /// <summary>
        /// 台账缓存标记
        /// </summary>
        private readonly CacheTag cacheTag = new CacheTag("Cloud");

        /// <summary>
        /// The cache manager wraps the same provider, so ledger entries and template entries live
        /// in one cache.
        /// </summary>
        public CloudLedgerRepositoryImpl(ICacheProvider cacheProvider)
        {
            this.cacheProvider = cacheProvider;
            this.cloudCacheManager = new Cache.CloudCacheManager(cacheProvider);
        }

        /// <summary>
        /// 删除台账
        /// 1.调用删除台账接口
        /// 2.删除缓存的台账数据
        /// </summary>
        /// <param name="ledger"></param>
        /// <returns></returns>
        public Result Delete(Ledger ledger)
        {
            // The server delete runs first. The local directory and cache entries are cleared only
            // when it succeeds.
            var result = cloudLedgerApi.Delete(new LedgerID(ledger.ID));
            if (result.IsSuccess)
            {
                //删除本地台账数据
                if (Directory.Exists(ledger.DataDirectory))
                {
                    Directory.Delete(ledger.DataDirectory, true);
                }

                //移除台账数据
                cacheProvider.Remove<Ledger>(new CacheDataKey(ledger.ID, cacheTag));
                this.cloudCacheManager.ClearCacheModel(ledger);
            }

            // The API result is returned as is, for both success and failure.
            return result;
        }

        /// <summary>
        /// 获取台账信息
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <returns></returns>
        public Result<Ledger> GetLedger(LedgerID ledgerID)
        {
            // The same key serves the lookup and, after a fetch, the insert.
            var key = new CacheDataKey(ledgerID.ID, this.cacheTag);
            var ledgers = cacheProvider.Get<Ledger>(key);
            if (ledgers != null)
            {
                return new Result<Ledger>(true) { Data = ledgers };
            }

            //云端没有缓存，调用API获取台账信息
            var result = cloudLedgerApi.GetLedger(ledgerID);
            // Only successful results are cached, so a failed fetch is retried on the next call.
            if (result.IsSuccess)
            {
                //缓存台账数据
                cacheProvider.Add(result.Data, key);
            }
            return result;
        }

        /// <summary>
        /// 获取点模板
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="inspectionPoint"></param>
        /// <returns></returns>
        public Result<PointTemplate> GetPointTemplate(Ledger ledger, InspectionPoint inspectionPoint)
        {
            // A cached template avoids the download entirely.
            var template = cloudCacheManager.GetPointTemplate(ledger, inspectionPoint);
            if (template == null)
            {
                var result = cloudLedgerApi.DownloadTemplate(ledger, inspectionPoint);
                if (result.IsSuccess)
                {
                    // The downloaded template is read back from the point's DatFilePath.
                    var templateService = new LedgerTemplateService(inspectionPoint.DatFilePath);
                    template = templateService.GetTemplate();

                    //下载到有效的模版数据才缓存
                    if (template!=null && template.IsValid)  
                    {
                        // An invalid or null template is still returned as success but is not
                        // recorded. The next call then downloads it again.
                        this.cloudCacheManager.AddPointTemplate(ledger, inspectionPoint);
                    }
                    return new Result<PointTemplate>(true) { Data = template };
                }

                return new Result<PointTemplate>(false) { Code = result.Code, Message = result.Message };
            }
            else
            {
                return new Result<PointTemplate>(true) { Data = template };
            }
        }

        /// <summary>
        /// 查询台账列表
        /// 1.调用台账接口查询台账列表
        /// 2.移除缓存的台账数据
        /// </summary>
        /// <returns></returns>
        public Result<List<Ledger>> QueryList()
        {
            // Eviction below happens only when the query succeeds.
            var result = cloudLedgerApi.QueryList();
            if (result.IsSuccess)
            {
                //移除缓存的台账数据
                foreach( var ledger in result.Data)
                {
                    // Each listed ledger's cached entry is dropped, so the next GetLedger fetches
                    // fresh details. Ledgers absent from the list keep any cached entry.
                    cacheProvider.Remove<Ledger>(new CacheDataKey(ledger.ID, cacheTag));
                }
            }
            return result;
        }

        /// <summary>
        /// 获取需要同步点
        /// 返回台账中模板版本比云端新的点列表
        /// 1.调用台账上传接口
        /// 2.返回的需要上传的点（这些点硬盘文件模板比云端的新）
        /// </summary>
        /// <param name="ledger"></param>
        /// <returns></returns>
        public Result<List<InspectionPoint>> GetNeedSynInspectPoints(Ledger ledger)
        {
            // The upload endpoint is called here to learn which points the server wants, not to
            // finish a sync.
            var result = cloudLedgerApi.Upload(ledger);
            if (result.IsSuccess)
            {
                var inspectList = new List<InspectionPoint>();
                if (result.Data?.NeedUploadPointArr != null)
                {
                    foreach (var p in result.Data.NeedUploadPointArr)
                    {
                        // Matching uses string.Equals, which is ordinal and case-sensitive. Server
                        // points with no local match are skipped.
                        var localPoint = ledger.InspectionPointList.Find(point => string.Equals(p.PointID, point.ID));
                        //硬盘模板更新需要上传
                        if (localPoint != null && localPoint.IsTemplateValid)
                        {
                            inspectList.Add(localPoint);
                        }
                    }
                }

                // This can be a successful empty list when no local point qualifies.
                return new Result<List<InspectionPoint>>(true) { Data = inspectList };
            }
            return new Result<List<InspectionPoint>>(false) { Code = result.Code, Message = result.Message };
        }

        /// <summary>
        /// 上传点的模板
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="inspectionPointList"></param>
        /// <returns></returns>
        public Result UploadTemplate(Ledger ledger, List<InspectionPoint> inspectionPointList)
        {
            // Passes straight through to the API with no caching.
            return cloudLedgerApi.UploadTemplate(ledger, inspectionPointList);
        }

        /// <summary>
        /// 老版
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="inspectionPointList"></param>
        public void UploadTemplate(Ledger ledger, List<InspectionPoint> inspectionPointList,ISynLedgerListener synLedgerListener)
        {
            // Each call creates a new service, and no Result is returned.
            new UploadTemplateMultithreadService().SynToDevice(ledger, inspectionPointList, synLedgerListener);
        }

        /// <summary>
        /// 下载点的模板
        /// 1.调用api下载台账的图表数据
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="inspectionPointList"></param>
        /// <returns></returns>
        public Result DownloadTemplate(Ledger ledger, List<InspectionPoint> inspectionPointList)
        {
            // One API call downloads templates for every given point.
            var result = cloudLedgerApi.DownloadTemplate(ledger, inspectionPointList);
            if (result.IsSuccess)
            {
                // Each caller-supplied point gets its Template replaced by whatever is read from
                // its DatFilePath, which may be null. Unlike GetPointTemplate, nothing is recorded
                // in the cache manager.
                inspectionPointList.ForEach(p =>
                {
                    var templateService = new LedgerTemplateService(p.DatFilePath);
                    p.Template = templateService.GetTemplate();
                });
                return new Result(true);
            }
            return new Result(false) { Code = result.Code, Message = result.Message };
        }

        /// <summary>
        /// 老版
        /// </summary>
        /// <param name="cloudLedger"></param>
        public Result DownloadTemplate(Ledger cloudLedger, Ledger saveLedger, List<InspectionPoint> inspectionPointList, ISynLedgerListener synLedgerListener)
        {
            // The service's Result is returned unchanged.
            return new DownloadTemplateMultithreadService().DownloadTemplate(cloudLedger, saveLedger, inspectionPointList, synLedgerListener);
        }
    }
}
