/*
 * Tracks, per ledger, which inspection points have a stored template and at which UpdateTicks, so
 * a template file is reused only while it is current. The LedgerCacheModel is held in the cache
 * provider under the ledger ID and mirrored to cache.db in the ledger's data directory.
 * GetPointTemplate loads it from that file on a miss, and AddPointTemplate changes an already
 * loaded model and writes it back.
 */
namespace PelriBex.Navitir.Cloud.Cache
{
    using PelriBex.Navitir.Cloud.Converter;
    using PelriBex.XCloud.Repository.Service;
    using NORVAVAN.PdmIR.Domain.Cache;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using System.Collections.Generic;
    using System.IO;

    public class CloudCacheManager
    {
        private ICacheProvider cacheProvider;

        public CloudCacheManager(ICacheProvider cacheProvider)
        {
            this.cacheProvider = cacheProvider;
        }

        /// <summary>
        /// Drops only the in-memory model; cache.db stays on disk, and the next GetPointTemplate
        /// call for this ledger reads it again.
        /// </summary>
        public void ClearCacheModel(Ledger ledger)
        {
            cacheProvider.Remove<LedgerCacheModel>(new CacheDataKey(ledger.ID));
        }

        public PointTemplate GetPointTemplate(Ledger ledger, InspectionPoint inspectionPoint)
        {
            string cacheFile = Path.Combine(ledger.DataDirectory, "cache.db");
            var model = cacheProvider.Get<LedgerCacheModel>(new CacheDataKey(ledger.ID));

            if (model == null)
            {
                model = LedgerCacheConverter.ToModel(cacheFile);
                model.ID = ledger.ID;
                model.Name = ledger.Name;
                cacheProvider.Add(model, new CacheDataKey(ledger.ID));
            }

            PointTemplate template = null;

            if (File.Exists(inspectionPoint.DatFilePath))
            {
                var cacheModel = model.InspectionPointList.Find(p => string.Equals(p.InspectionPointID, inspectionPoint.ID));

                // A template counts only if a record for this point exists with ticks equal to the
                // point's ticks; a record holding 500 against a point now at 600 means the dat
                // file is stale, so null is returned.
                if (cacheModel != null && inspectionPoint.UpdateTicks == cacheModel.UpdateTicks)
                {
                    template = new LedgerTemplateService(inspectionPoint.DatFilePath).GetTemplate();
                }
            }

            if (template != null && template.IsValid)
            {
                return template;
            }

            return null;
        }

        public void AddPointTemplate(Ledger ledger, InspectionPoint inspectionPoint)
        {
            string cacheFile = Path.Combine(ledger.DataDirectory, "cache.db");
            var model = cacheProvider.Get<LedgerCacheModel>(new CacheDataKey(ledger.ID));

            // With no loaded model nothing is recorded, so GetPointTemplate must have run for this
            // ledger first for the entry to be kept.
            if (model != null)
            {
                // Removing before adding keeps at most one record per point ID, so new ticks
                // replace old ones instead of leaving a stale match.
                model.InspectionPointList.RemoveAll(p => string.Equals(p.InspectionPointID, inspectionPoint.ID));
                model.InspectionPointList.Add(
                    new InspectionPointCacheModel
                    {
                        InspectionPointID = inspectionPoint.ID,
                        UpdateTicks = inspectionPoint.UpdateTicks,
                        DatFileName = inspectionPoint.DatFilePath
                    });

                cacheProvider.Update<LedgerCacheModel>(model, new CacheDataKey(ledger.ID));
                LedgerCacheConverter.ToFile(model, cacheFile);
            }
        }
    }

    public class InspectionPointCacheModel
    {
        public string InspectionPointID { get; set; }

        public string DatFileName { get; set; }

        public long UpdateTicks { get; set; }
    }

    public class LedgerCacheModel
    {
        public string Name { get; set; }

        public string ID { get; set; }

        public List<InspectionPointCacheModel> InspectionPointList { get; set; }

        public LedgerCacheModel()
        {
            InspectionPointList = new List<InspectionPointCacheModel>();
        }
    }
}
