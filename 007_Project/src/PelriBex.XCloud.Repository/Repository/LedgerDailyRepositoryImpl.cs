/*
 * Stores a ledger's daily inspection records in three DAO tables. Each inspection has one daily
 * row, plus ROI target rows and attachment rows linked to it by a TaskItemUUID equal to the daily
 * row's UUID. Writes delete first and then insert: the daily row and its child rows are removed by
 * the inspection ID, then rebuilt from the domain object through LedgerDailyConverter. Reads
 * assemble a whole ledger by walking its inspection points, each point's daily rows and each row's
 * children. The assembled LedgerDailyData is cached under the ledger ID, and write paths remove or
 * replace that entry so the next read rebuilds it.
 */
namespace PelriBex.XCloud.Repository.Repository
{
    using Dapper;
    using PelriBex.LanguageUtils;
    using PelriBex.XCloud.Infrastructure.Log;
    using PelriBex.XCloud.Repository.Base;
    using PelriBex.XCloud.Repository.Converter;
    using PelriBex.XCloud.Repository.DataBase.Model;
    using PelriBex.XCloud.Repository.Model;
    using PelriBex.Navitir.Types;
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Cache;
    using NORVAVAN.PdmIR.Domain.Daily.Entity;
    using NORVAVAN.PdmIR.Domain.Daily.Repository;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using NORVAVAN.PdmIR.Domain.Storage;
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class LedgerDailyRepositoryImpl : ILedgerDailyRepository
    {
        /// <summary>
        /// ROI target rows of a daily item, matched to it by TaskItemUUID.
        /// </summary>
        private readonly IDAOBase<PelriBex.XCloud.Repository.DataBase.Model.TaskItemRoiModel> dailyItemTargetDAO;
        /// <summary>
        /// Attachment rows of a daily item, matched to it by TaskItemUUID.
        /// </summary>
        private readonly IDAOBase<PelriBex.XCloud.Repository.DataBase.Model.TaskItemExModel> dailyItemAttachDAO;
        /// <summary>
        /// One row per daily inspection, keyed by UUID and tied to a point through
        /// EquipmentLedgerId.
        /// </summary>
        private readonly IDAOBase<DailyModel> dailyDAO;
        /// <summary>
        /// Used only to map a point ID to its EquipmentSiteUUID, which serves as the ledger cache
        /// key when the caller passes no ledger ID.
        /// </summary>
        private readonly IDAOBase<EquipmentLedgerModel> equipmentLedgerDAO;
        private readonly ICacheProvider cacheProvider;
        /// <summary>
        /// Supplies the daily storage root of a ledger; it is used to set StorageDirectory and is
        /// passed to the converter on reads.
        /// </summary>
        private readonly IStorageProvider storageProvider;

        public LedgerDailyRepositoryImpl(ICacheProvider cacheProvider, IStorageProvider storageProvider)
        {
            this.cacheProvider = cacheProvider;
            this.storageProvider = storageProvider;
            // The four DAOs come from DAOFactory; only the cache and storage providers are
            // injected.
            dailyDAO = DAOFactory<DailyModel>.CreateDAO();
            dailyItemTargetDAO = DAOFactory<TaskItemRoiModel>.CreateDAO();
            dailyItemAttachDAO = DAOFactory<TaskItemExModel>.CreateDAO();
            this.equipmentLedgerDAO = DAOFactory<EquipmentLedgerModel>.CreateDAO();
        }

        public Result Delete(LedgerDailyData ledgerDailyData)
        {
            // For each point, every daily row with that EquipmentLedgerId is deleted. ROI and
            // attachment rows are deleted only for the inspections listed in that point's
            // InspectDataList.
            ledgerDailyData.PointDailyDataList.ForEach(pointDailyData => {
                dailyDAO.Delete("where EquipmentLedgerId=@EquipmentLedgerId", new DailyModel()
                {
                    EquipmentLedgerId = pointDailyData.PointID
                });
                pointDailyData.InspectDataList.ForEach(dailyItemData =>
                {
                        dailyItemTargetDAO.Delete("where TaskItemUUID=@TaskItemUUID",
                                new TaskItemRoiModel()
                                {
                                    TaskItemUUID = dailyItemData.ID
                                }
                            );
                        dailyItemAttachDAO.Delete("where TaskItemUUID=@TaskItemUUID",
                                new TaskItemExModel()
                                {
                                    TaskItemUUID = dailyItemData.ID
                                }
                            );
                });
            });
            cacheProvider.Remove<LedgerDailyData>(new CacheDataKey(ledgerDailyData.LedgerID));
            // DAO return values are not checked, so this overload always reports success.
            return new Result(true);
        }

        public Result Delete(DailyInspectData dailyInspectData)
        {

            // The equipment ledger row is read before the deletes to get the cache key. It is
            // fetched by the point ID, and its EquipmentSiteUUID becomes the key.
            var equipmentLedgerModel = this.equipmentLedgerDAO.GetByKey(dailyInspectData.PointID);
            dailyDAO.Delete("where UUID=@UUID", new DailyModel()
            {
                UUID = dailyInspectData.ID
            });
            dailyItemTargetDAO.Delete("where TaskItemUUID=@TaskItemUUID",
                                new TaskItemRoiModel()
                                {
                                    TaskItemUUID = dailyInspectData.ID
                                }
                            );
            dailyItemAttachDAO.Delete("where TaskItemUUID=@TaskItemUUID",
                                new TaskItemExModel()
                                {
                                    TaskItemUUID = dailyInspectData.ID
                                }
                            );
            // Drops the cached ledger so the next GetLedgerDailyData call rebuilds it without this
            // inspection.
            cacheProvider.Remove<LedgerDailyData>(new CacheDataKey(equipmentLedgerModel.EquipmentSiteUUID));
            return new Result(true);
        }

        /// <summary>
        /// Same deletes as the overload above, but the caller supplies the ledger ID for the cache
        /// key, so no equipment ledger lookup is made.
        /// </summary>
        public Result Delete(DailyInspectData dailyInspectData, LedgerID ledgerID)
        {
            dailyDAO.Delete("where UUID=@UUID", new DailyModel()
            {
                UUID = dailyInspectData.ID
            });
            dailyItemTargetDAO.Delete("where TaskItemUUID=@TaskItemUUID",
                                new TaskItemRoiModel()
                                {
                                    TaskItemUUID = dailyInspectData.ID
                                }
                            );
            dailyItemAttachDAO.Delete("where TaskItemUUID=@TaskItemUUID",
                                new TaskItemExModel()
                                {
                                    TaskItemUUID = dailyInspectData.ID
                                }
                            );
            cacheProvider.Remove<LedgerDailyData>(new CacheDataKey(ledgerID.ID));
            return new Result(true);
        }

        public LedgerDailyData GetLedgerDailyData(Ledger ledger)
        {
            AggregationLedgerDailyModel ledgerDailyModel;
            CacheDataKey dataKey = new CacheDataKey(ledger.ID);
            // A cache hit is returned as it is, with no database access.
            LedgerDailyData dailyData = cacheProvider.Get<LedgerDailyData>(dataKey);
            if (dailyData == null)
            {
                ledgerDailyModel = new AggregationLedgerDailyModel(ledger.ID);
                // Daily rows are fetched per inspection point of the ledger, so rows of points not
                // listed on the ledger are never read.
                ledger.InspectionPointList.ForEach(p =>
                {
                    List<PelriBex.XCloud.Repository.DataBase.Model.DailyModel> PointDailyDataList = 
                    this.dailyDAO.QueryList("where EquipmentLedgerId=@EquipmentLedgerId ", new DailyModel()
                    {
                        EquipmentLedgerId = p.ID
                    });
                    // A point whose query returns null gets no PointDailyDataModel. A point with
                    // an empty list still gets one, with no items.
                    if (PointDailyDataList != null)
                    {
                        List<DailyItemDataModel> dailyItemDataList = new List<DailyItemDataModel>();
                        PointDailyDataList.ForEach(item =>
                        {
                            // Each daily row costs two further queries, so a point with 10 rows
                            // issues 20 child queries.
                            List<PelriBex.XCloud.Repository.DataBase.Model.TaskItemRoiModel> targetList = this.dailyItemTargetDAO.QueryList("where TaskItemUUID=@TaskItemUUID",
                                new TaskItemRoiModel()
                                {
                                    TaskItemUUID = item.UUID
                                }
                            );
                            List<PelriBex.XCloud.Repository.DataBase.Model.TaskItemExModel> attachList = this.dailyItemAttachDAO.QueryList("where TaskItemUUID=@TaskItemUUID", 
                                new TaskItemExModel()
                                {
                                    TaskItemUUID = item.UUID
                                }
                             );
                            DailyItemDataModel dailyModel = new DailyItemDataModel(item, targetList);
                            // When the attachment query gives null, the item keeps whatever
                            // AttachmentModels its constructor set.
                            if (attachList != null)
                            {
                                dailyModel.AttachmentModels = attachList;
                            }
                            dailyItemDataList.Add(dailyModel);
                        });
                        ledgerDailyModel.AddPointDailyDataModel(new PointDailyDataModel(p.ID, dailyItemDataList));
                    }
                });
                dailyData = LedgerDailyConverter.ToLedgerDailyData(ledgerDailyModel, storageProvider);
                // The cache is filled only on a miss, under the same ledger ID key that the write
                // paths remove.
                cacheProvider.Add(dailyData, dataKey);
            }
            return dailyData;
        }

        public LedgerDailyData GetLedgerDailyData(Ledger ledger, QueryTime queryTime)
        {
            // This overload neither reads nor writes the cache, so a time-filtered result is never
            // served as, or stored in place of, the full ledger.
            AggregationLedgerDailyModel ledgerDailyModel = new AggregationLedgerDailyModel(ledger.ID);
            ledger.InspectionPointList.ForEach(p =>
            {
                string condition = "where EquipmentLedgerId=@EquipmentLedgerId ";
                // Both bounds are inclusive and compared through SQLite datetime() on ShootDate.
                // They are formatted to whole seconds, so a start of 08:00:00.750 is written as
                // 08:00:00. The bounds are placed in the SQL text, while the point ID goes in as a
                // parameter.
                condition += " and datetime(ShootDate) >= datetime('" + queryTime.StartDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "') ";
                condition += " and datetime(ShootDate) <= datetime('" + queryTime.EndDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "') ";
                List<PelriBex.XCloud.Repository.DataBase.Model.DailyModel> PointDailyDataList = this.dailyDAO.QueryList(condition, new DailyModel()
                {
                    EquipmentLedgerId = p.ID
                });
                // From here on, items are assembled exactly as in the cached overload.
                if (PointDailyDataList != null)
                {
                    List<DailyItemDataModel> dailyItemDataList = new List<DailyItemDataModel>();
                    PointDailyDataList.ForEach(item =>
                    {
                        List<PelriBex.XCloud.Repository.DataBase.Model.TaskItemRoiModel> targetList = this.dailyItemTargetDAO.QueryList("where TaskItemUUID=@TaskItemUUID",
                            new TaskItemRoiModel()
                            {
                                TaskItemUUID = item.UUID
                            }
                        );
                        List<PelriBex.XCloud.Repository.DataBase.Model.TaskItemExModel> attachList = this.dailyItemAttachDAO.QueryList("where TaskItemUUID=@TaskItemUUID", new TaskItemExModel()
                        {
                            TaskItemUUID = item.UUID
                        });
                        DailyItemDataModel model = new DailyItemDataModel(item, targetList);
                        if (attachList != null)
                        {
                            model.AttachmentModels = attachList;
                        }
                        dailyItemDataList.Add(model);
                    });
                    ledgerDailyModel.AddPointDailyDataModel(new PointDailyDataModel(p.ID, dailyItemDataList));
                }
            });
            // Converted with the storage provider just like the cached read, but the result goes
            // straight back to the caller.
            return LedgerDailyConverter.ToLedgerDailyData(ledgerDailyModel, storageProvider);
        }

        public bool Save(Ledger ledger, DailyInspectData dailyInspectData)
        {
            try
            {
                // Existing rows for this inspection ID are removed first, so the same call stores
                // a new inspection or replaces an existing one. The delete results are ignored.
                dailyDAO.Delete("where UUID=@UUID", new DailyModel()
                {
                    UUID = dailyInspectData.ID
                });
                dailyItemTargetDAO.Delete("where TaskItemUUID=@TaskItemUUID",
                                new TaskItemRoiModel()
                                {
                                    TaskItemUUID = dailyInspectData.ID
                                }
                            );
                dailyItemAttachDAO.Delete("where TaskItemUUID=@TaskItemUUID",
                                new TaskItemExModel()
                                {
                                    TaskItemUUID = dailyInspectData.ID
                                }
                            );
                // The point is resolved through the ledger. If the lookup gives null, reading
                // inspectionPoint.ID throws, and the catch below returns false.
                InspectionPoint inspectionPoint = ledger.GetInspectionPoint(new PointID(dailyInspectData.PointID));
                DailyItemDataModel dailyItemModel = LedgerDailyConverter.ToDailyItemDataModel(new PelriBex.Navitir.Types.PointID(inspectionPoint.ID), dailyInspectData);
                // Child rows are inserted only after the daily row is inserted.
                if (dailyDAO.Insert(dailyItemModel.DailyModel))
                {
                    for (int i = 0; i < dailyItemModel.TargetModels.Count; i++)
                    {
                        // Returns false at the first failed child insert. Rows already inserted
                        // stay in place, and the cache entry is not removed.
                        if (!dailyItemTargetDAO.Insert(dailyItemModel.TargetModels[i]))
                        {
                            return false;
                        }
                    }
                    if (dailyItemModel.AttachmentModels != null)
                    {
                        for (int i = 0; i < dailyItemModel.AttachmentModels.Count; i++)
                        {
                            if (!dailyItemAttachDAO.Insert(dailyItemModel.AttachmentModels[i]))
                            {
                                return false;
                            }
                        }
                    }
                    // Only after every insert succeeds, the passed object gets its
                    // StorageDirectory: the ledger's daily storage root, then the point ID, then
                    // the shot date formatted yyyy-MM-dd.
                    dailyInspectData.StorageDirectory = Path.Combine(storageProvider.GetDailyStorage(new LedgerID(ledger.ID)), inspectionPoint.ID, dailyInspectData.ShotDateTime.ToString("yyyy-MM-dd"));
                    // Cache removal comes last, so it happens only on the success path.
                    cacheProvider.Remove<LedgerDailyData>(new CacheDataKey(ledger.ID));
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any exception, including a failed point lookup, is logged and reported as false.
                Logger.Error(ex.ToString());
                return false;
            }

        }

        public Result Save(LedgerDailyData ledgerDailyData, LedgerDailyData localLedgerDailyData)
        {
            Result result = new Result(true);
            // A non-null local copy has its rows deleted first. A null local copy means nothing is
            // stored yet, so the result stays successful.
            if (localLedgerDailyData != null)
            {
                result = this.Delete(localLedgerDailyData);
            }
            if (result.IsSuccess)
            {
                bool insertOk = true;
                // List.ForEach cannot stop early, so every item is attempted even after a failure,
                // and insertOk records whether any insert failed.
                LedgerDailyConverter.ToLedgerDaily(ledgerDailyData).PointDailyDataModelList.ForEach(item =>
                {
                    item.DailyItemDataList.ForEach(dailyItem =>
                    {
                        // Target and attachment rows are inserted only when their daily row was
                        // inserted; null child lists are skipped by the ?. operator.
                        if (dailyDAO.Insert(dailyItem.DailyModel))
                        {
                            dailyItem.TargetModels?.ForEach(roiModel =>
                            {
                                if (!dailyItemTargetDAO.Insert(roiModel))
                                {
                                    insertOk = false;
                                }
                            });
                            dailyItem.AttachmentModels?.ForEach(exModel =>
                            {
                                if (!dailyItemAttachDAO.Insert(exModel))
                                {
                                    insertOk = false;
                                }
                            });
                        }
                        else
                        {
                            insertOk = false;
                        }
                    });
                });
                if (!insertOk)
                {
                    // On failure the cache entry is dropped, so the next read rebuilds the ledger
                    // from whatever rows were stored. The message is the localized text for
                    // ResSaveError.
                    cacheProvider.Remove<LedgerDailyData>(new CacheDataKey(ledgerDailyData.LedgerID));
                    return new Result(false)
                    {
                        Message = LanguageUtil.GetLanguageStr("ResSaveError")
                    };
                }
                // On success the cache entry is replaced with the passed object itself instead of
                // being reloaded from the database.
                cacheProvider.Update<LedgerDailyData>(ledgerDailyData, new CacheDataKey(ledgerDailyData.LedgerID));
                return new Result(true);
            }
            // A failed delete of the local copy is returned as it is, and no inserts are made.
            return result;
        }



        public Result Update(DailyInspectData dailyInspectData)
        {
            // The equipment ledger row is fetched first, by point ID, to get the cache key.
            EquipmentLedgerModel equipmentLedgerModel = equipmentLedgerDAO.GetByKey(dailyInspectData.PointID);
            bool deleteResult1 = dailyDAO.Delete("where UUID=@UUID", new DailyModel()
            {
                UUID = dailyInspectData.ID
            });
            // Each delete must report success before the next step runs. A false at any stage
            // skips the insert and the cache removal and ends in the error result.
            if (deleteResult1)
            {
                bool deleteResult2 = this.dailyItemTargetDAO.Delete("where TaskItemUUID=@TaskItemUUID",
                                new TaskItemRoiModel()
                                {
                                    TaskItemUUID = dailyInspectData.ID
                                }
                            );
                if (deleteResult2)
                {
                    bool deleteResult3 = this.dailyItemAttachDAO.Delete("where TaskItemUUID=@TaskItemUUID",
                                new TaskItemExModel()
                                {
                                    TaskItemUUID = dailyInspectData.ID
                                }
                            );
                    if (deleteResult3)
                    {
                        // Same conversion as Save(Ledger, ...), but it takes the point ID straight
                        // from the data instead of resolving it through a ledger.
                        DailyItemDataModel dailyItemModel = LedgerDailyConverter.ToDailyItemDataModel(new PointID(dailyInspectData.PointID), dailyInspectData);
                        bool insertResult = dailyDAO.Insert(dailyItemModel.DailyModel);
                        if(insertResult)
                        {
                            // Child insert results are not checked; only the daily row insert
                            // decides the result.
                            foreach (var roi in dailyItemModel.TargetModels)
                            {
                                dailyItemTargetDAO.Insert(roi);
                            }
                            foreach (var attach in dailyItemModel.AttachmentModels)
                            {
                                dailyItemAttachDAO.Insert(attach);
                            }
                        }
                        // The cache entry is removed once all three deletes succeed, whether or
                        // not the insert did.
                        cacheProvider.Remove<LedgerDailyData>(new CacheDataKey(equipmentLedgerModel.EquipmentSiteUUID));
                        if (insertResult)
                        {
                            return new Result(true);
                        }
                    }
                }
            }
            return new Result(false)
            {
                Message = LanguageUtil.GetLanguageStr("ResSaveError")
            };
        }

        /// <summary>
        /// Works like Save(Ledger, ...), but the point comes from the data itself, the caller
        /// supplies the ledger ID, and the outcome is returned as a Result.
        /// </summary>
        public Result SaveDailyItem(DailyInspectData dailyInspectData, LedgerID ledgerID)
        {

            try
            {
                dailyDAO.Delete("where UUID=@UUID", new DailyModel()
                {
                    UUID = dailyInspectData.ID
                });
                dailyItemTargetDAO.Delete("where TaskItemUUID=@TaskItemUUID",
                                new TaskItemRoiModel()
                                {
                                    TaskItemUUID = dailyInspectData.ID
                                }
                            );
                dailyItemAttachDAO.Delete("where TaskItemUUID=@TaskItemUUID",
                                new TaskItemExModel()
                                {
                                    TaskItemUUID = dailyInspectData.ID
                                }
                            );
                // This converter overload takes no point ID argument.
                DailyItemDataModel dailyItemModel = LedgerDailyConverter.ToDailyItemDataModel(dailyInspectData);
                if (dailyDAO.Insert(dailyItemModel.DailyModel))
                {
                    for (int i = 0; i < dailyItemModel.TargetModels.Count; i++)
                    {
                        if (!dailyItemTargetDAO.Insert(dailyItemModel.TargetModels[i]))
                        {
                            return new Result(false);
                        }
                    }
                    if (dailyItemModel.AttachmentModels != null)
                    {
                        for (int i = 0; i < dailyItemModel.AttachmentModels.Count; i++)
                        {
                            if (!dailyItemAttachDAO.Insert(dailyItemModel.AttachmentModels[i]))
                            {
                                return new Result(false);
                            }
                        }
                    }
                    // The directory uses dailyInspectData.PointID directly, because there is no
                    // ledger object to resolve the point through.
                    dailyInspectData.StorageDirectory = Path.Combine(storageProvider.GetDailyStorage(new LedgerID(ledgerID.ID)), dailyInspectData.PointID, dailyInspectData.ShotDateTime.ToString("yyyy-MM-dd"));
                    cacheProvider.Remove<LedgerDailyData>(new CacheDataKey(ledgerID.ID));
                    return new Result(true);
                }
                return new Result(false);
            }
            catch (Exception ex)
            {
                // The exception is logged, and its message is also returned in the Result for the
                // caller.
                Logger.Error(ex.ToString());
                return new Result(false)
                {
                    Message = ex.Message
                };
            }

        }
    }
}
