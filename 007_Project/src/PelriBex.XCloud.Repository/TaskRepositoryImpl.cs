/*
 * Loads, saves and deletes tasks with their items, each item's ROI rows and its extra rows, using
 * one DAO per table and a cache keyed by task ID. GetTask is the read path: it returns the cached
 * TaskData if present, otherwise builds it from the four tables and caches it. Writes replace
 * rather than patch, deleting an item's or task's rows and reinserting them from converted models,
 * then updating or dropping the cached task.
 */
using System;
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Repository.Base;
using PelriBex.XCloud.Repository.Converter;
using PelriBex.XCloud.Repository.DataBase.DAO;
using PelriBex.XCloud.Repository.DataBase.Model;
using PelriBex.XCloud.Repository.File;
using PelriBex.XCloud.Repository.Model;
using NORVAVAN.PdmIR.Domain.Cache;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain;
using PelriBex.LanguageUtils;

namespace PelriBex.XCloud.Repository
{
    public class TaskRepositoryImpl : ITaskRepository
    {
        /// <summary>
        /// One DAO per table; the task row is keyed by UUID and the other three link back through
        /// TaskUUID or TaskItemUUID.
        /// </summary>
        private IDAOBase<TaskModel> taskDAO;
        private IDAOBase<TaskItemModel> taskItemDAO;
        private IDAOBase<TaskItemRoiModel> taskItemRoiDAO;
        private IDAOBase<TaskItemExModel> taskItemExDAO;

        /// <summary>
        /// Shared TaskData cache keyed by task ID; reads check it first, and every write method
        /// except SaveTaskInfo updates or removes the entry.
        /// </summary>
        private ICacheProvider cacheProvider;
        
        private NORVAVAN.PdmIR.Domain.Storage.IStorageProvider storageProvider;

        public TaskRepositoryImpl(ICacheProvider cacheProvider, IStorageProvider storageProvider)
        {
            this.cacheProvider = cacheProvider;
            this.storageProvider = storageProvider;
            this.taskDAO = DAOFactory<TaskModel>.CreateDAO();
            this.taskItemDAO = DAOFactory<TaskItemModel>.CreateDAO();
            this.taskItemRoiDAO = DAOFactory<TaskItemRoiModel>.CreateDAO();
            this.taskItemExDAO = DAOFactory<TaskItemExModel>.CreateDAO();
        }
        /// <summary>
        /// Builds each task through GetTask, so cached tasks are reused and uncached ones are
        /// loaded and cached as a side effect; a null from GetTask is skipped.
        /// </summary>
        public List<TaskData> QueryList()
        {
            List<TaskData> taskList = new List<TaskData>(); 
            var taskModelList = this.taskDAO.QueryList();
            foreach (TaskModel taskModel in taskModelList)
            {
                var taskData = GetTask(new TaskID(taskModel.UUID));
                if (taskData != null)
                {
                    taskList.Add(taskData); 
                }
            }

            return taskList; 
        }

        public TaskData GetTask(TaskID taskID)
        {
            // A cache hit returns straight away without touching the tables.
            var task = cacheProvider.Get<TaskData>(new CacheDataKey(taskID.ID));
            if (task != null)
            {
                return task;
            }

            var taskModel = this.taskDAO.GetByKey(taskID.ID);

            if (taskModel == null)
            {
                return null;
            }

            var taskItemModelList = this.taskItemDAO.QueryList("where TaskUUID=@TaskUUID", new TaskItemModel() { TaskUUID = taskID.ID });

            List<AggregationTaskItemModel> aggItemList = new List<AggregationTaskItemModel>();

            taskItemModelList.ForEach((TaskItemModel item)=>
            {
                var roiList = taskItemRoiDAO.QueryList("where TaskItemUUID=@TaskItemUUID", new TaskItemRoiModel() { TaskItemUUID = item.UUID });
                // ROI rows are deduplicated by Name and Max, keeping the first of each pair: for
                // rows (A,10), (A,10), (A,20) the list keeps (A,10) and (A,20).
                List<TaskItemRoiModel> roiNoRepList = new List<TaskItemRoiModel>();
                foreach (TaskItemRoiModel roi in roiList)
                {
                    if (!roiNoRepList.Exists((a) => {
                        return string.Equals(a.Name, roi.Name) && a.Max == roi.Max; 
                    }))
                    {
                        roiNoRepList.Add(roi); 
                    }
                }
                AggregationTaskItemModel aggItem = new AggregationTaskItemModel(item, roiNoRepList); 
                  var taskItemExList = taskItemExDAO.QueryList("where TaskItemUUID=@TaskItemUUID order by ID desc", new TaskItemExModel() {TaskItemUUID = item.UUID });
                aggItem.AddExModels(taskItemExList);
                aggItemList.Add(aggItem);
            });

            var taskData = TaskConverter.ToTask(new AggregationTaskModel(taskModel,aggItemList),storageProvider);

            cacheProvider.Add<TaskData>(taskData, new CacheDataKey(taskData.ID));
            
            return taskData;
        }

        /// <summary>
        /// Replaces one item: deletes its item, ROI and extra rows in that order, then inserts the
        /// rows converted from taskItemData. Each delete must return true to go on; otherwise the
        /// generic save error is returned.
        /// </summary>
        public Result SaveItem(TaskItemData taskItemData)
        {
            if (this.taskItemDAO.Delete("where UUID=@UUID", new TaskItemModel {UUID = taskItemData.ID}))
            {
                if (this.taskItemRoiDAO.Delete("where TaskItemUUID=@TaskItemUUID",
                    new TaskItemRoiModel {TaskItemUUID = taskItemData.ID}))
                {
                    if (this.taskItemExDAO.Delete("where TaskItemUUID=@TaskItemUUID",
                        new TaskItemExModel() {TaskItemUUID = taskItemData.ID}))
                    {
                        AggregationTaskItemModel itemModel = TaskConverter.ToTaskItem(taskItemData);

                        // Only the item row's insert decides success; the ROI and extra inserts
                        // that follow are not checked.
                        if (this.taskItemDAO.Insert(itemModel.TaskItemModel))
                        {
                            foreach (TaskItemRoiModel roiModel in itemModel.TaskItemRoiModels)
                            {
                                this.taskItemRoiDAO.Insert(roiModel);
                            }

                            foreach (TaskItemExModel exModel in itemModel.TaskItemExModels)
                            {
                                this.taskItemExDAO.Insert(exModel);
                            }
                        }
                        else
                        {
                            // The old rows are already deleted here, so the cached task is dropped
                            // and the next GetTask rebuilds it from the tables.
                            cacheProvider.Remove<TaskData>(new CacheDataKey(taskItemData.TaskID));
                            return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResSaveError") };
                        }

                        // If the task is cached, its entry for this item ID is swapped for
                        // taskItemData; an uncached task is simply loaded fresh later.
                        var taskData = cacheProvider.Get<TaskData>(new CacheDataKey(taskItemData.TaskID));

                        if (taskData != null)
                        {
                            taskData.TaskItemDataList.RemoveAll((p) => { return p.ID == taskItemData.ID;});
                            taskData.TaskItemDataList.Add(taskItemData);
                            cacheProvider.Update(taskData, new CacheDataKey(taskItemData.TaskID));
                        }

                        return new Result(true);
                    }
                }
            }

            return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResSaveError") };
        }

        /// <summary>
        /// Deletes the task row first, then each item with its ROI and extra rows. The first
        /// failing item stops the loop and its result is returned, leaving later items in the
        /// tables; the cache entry is removed either way.
        /// </summary>
        public Result Delete(TaskData task)
        {
            if (this.taskDAO.Delete("where UUID=@UUID",new TaskModel {UUID=task.ID}))
            {
                foreach (TaskItemData itemData in task.TaskItemDataList)
                {
                    Result result = Delete(itemData);
                    if (!result.IsSuccess)
                    {
                        cacheProvider.Remove<TaskData>(new CacheDataKey(task.ID));
                        return result; 
                    }
                }
                cacheProvider.Remove<TaskData>(new CacheDataKey(task.ID));
                return new Result(true);
            }

            return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeleteTaskError") };
        }

        /// <summary>
        /// Runs the same three deletes as SaveItem; the error message has its {0} placeholder
        /// replaced by the item ID.
        /// </summary>
        private Result Delete(TaskItemData taskItem)
        {
            if (this.taskItemDAO.Delete("where UUID=@UUID", new TaskItemModel { UUID = taskItem.ID }))
            {
                if (this.taskItemRoiDAO.Delete("where TaskItemUUID=@TaskItemUUID",
                    new TaskItemRoiModel {TaskItemUUID = taskItem.ID}))
                {
                    if (this.taskItemExDAO.Delete("where TaskItemUUID=@TaskItemUUID",
                        new TaskItemExModel() {TaskItemUUID = taskItem.ID}))
                    {
                        return new Result(true);
                    }
                }
            }
            return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeleteTheTaskError").Replace("{0}", taskItem.ID) };
        }

        /// <summary>
        /// On success the item is removed from the caller's taskData list and that object replaces
        /// the cache entry; List.Remove matches by Equals, so a non-member leaves the list
        /// unchanged.
        /// </summary>
        public Result Delete(TaskData taskData, TaskItemData taskItem)
        {
            var result = Delete(taskItem);
            if (result.IsSuccess)
            {
                taskData.TaskItemDataList.Remove(taskItem);
                cacheProvider.Update(taskData, new CacheDataKey(taskData.ID));
                return new Result(true); 
            }
            return result; 
        }

        /// <summary>
        /// Loads every task through QueryList and keeps those whose LedgerID equals ledger.ID by
        /// ordinal, case-sensitive comparison.
        /// </summary>
        public List<TaskData> QueryList(LedgerID ledger)
        {
            return QueryList().FindAll((t)=> { return string.Equals(t.LedgerID,ledger.ID); });
        }

        /// <summary>
        /// Full replace: an existing task is deleted with all its items through Delete, then the
        /// task and each item with its ROI and extra rows are inserted. A failed delete returns its
        /// result with nothing inserted.
        /// </summary>
        public Result Save(TaskData taskData)
        {
            var prevTask = GetTask(new TaskID(taskData.ID));
            Result result = new Result(true); 

            if (prevTask!=null)
            {
                result = Delete(prevTask); 
            }
            if (result.IsSuccess)
            {
                var aggTaskModel = TaskConverter.ToTask(taskData);
                if (this.taskDAO.Insert(aggTaskModel.TaskModel))
                {
                    // An item whose row insert fails is skipped together with its ROI and extra
                    // rows, and the method still reports success; null ROI or extra lists are
                    // passed over by the ?. checks.
                    aggTaskModel.AggItemList.ForEach((AggregationTaskItemModel item) =>
                    {
                        if (this.taskItemDAO.Insert(item.TaskItemModel))
                        {
                            item.TaskItemRoiModels?.ForEach((TaskItemRoiModel roiModel) =>
                            {
                                this.taskItemRoiDAO.Insert(roiModel);
                            });
                            
                            item.TaskItemExModels?.ForEach((TaskItemExModel exModel) =>
                            {
                                this.taskItemExDAO.Insert(exModel);
                            });


                        }
                    });
                }
                else
                {
                    // By this point any earlier version was already deleted and its cache entry
                    // removed.
                    return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResSaveError") };
                }
                cacheProvider.Update<TaskData>(taskData, new CacheDataKey(taskData.ID));
                return new Result(true); 
            }
            else
            {
                return result; 
            }
        }

        /// <summary>
        /// Writes only the task row: insert when GetTask finds no task, update otherwise. Items,
        /// ROI and extra rows are left alone, as is any cache entry GetTask may have filled.
        /// </summary>
        public Result SaveTaskInfo(TaskData taskData)
        {
            var prevTask = GetTask(new TaskID(taskData.ID));
            Result result = new Result(false);

            var aggTaskModel = TaskConverter.ToTask(taskData);

            if (prevTask == null)
            {
                // 新建任务
                if (this.taskDAO.Insert(aggTaskModel.TaskModel))
                {
                    result = new Result(true); 
                }
            }
            else
            {
                // 编辑任务
                if (this.taskDAO.Update(aggTaskModel.TaskModel))
                {
                    result = new Result(true);
                }
            }

            return result; 
        }
    }
}
