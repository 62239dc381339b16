/*
 * Builds the inspection statistics for one ledger over a query time. It loads the ledger, its
 * tasks and its daily records, then collects the task items and daily items each of them returns
 * for queryTime into two flat lists. It then splits those lists by point for every inspection
 * point of the ledger. Each point also receives the attachments and targets of its own items.
 */
using PelriBex.Dependency;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Statistics.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Domain.Statistics.Service
{
   public class QueryLedgerInspectionService
    {
        private readonly ILedgerRepository ledgerRepository;

        private readonly ITaskRepository taskRepository;

        private readonly ILedgerDailyRepository ledgerDailyRepository;

        /// <summary>
        /// The repositories are resolved from the container when the service is built, so their
        /// registrations must exist first.
        /// </summary>
        public QueryLedgerInspectionService()
        {
            ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
            taskRepository = IoCHelper.GetInstance<ITaskRepository>();
            ledgerDailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();
        }

        public LedgerInspectionData GetLedgerData(LedgerID ledgerID, QueryTime queryTime)
        {
            var ledgerInspectionData = new LedgerInspectionData();
            ledgerInspectionData.LedgerId = ledgerID.ID;
            // The list is created up front, so a ledger with no inspection points still returns an
            // empty list rather than null.
            ledgerInspectionData.pointInspectionDatas = new List<PointInspectionData>();
            // 查询巡视点
            var ledger = ledgerRepository.GetLedger(ledgerID);

            // 查询任务巡视记录
            List<Task.Entity.TaskData> taskDatas = taskRepository.QueryList(ledgerID);
            // 查询日常巡视记录
            Daily.Entity.LedgerDailyData ledgerDailyData = ledgerDailyRepository.GetLedgerDailyData(ledger);

            // 查询任务巡视记录的巡视项目
            List<Task.Entity.TaskItemData> taskItemDatas = new List<Task.Entity.TaskItemData>();
            // Items from every task go into one list. Which point each item belongs to is decided
            // later by its PointID, not by its task.
            foreach (Task.Entity.TaskData taskData in taskDatas)
            {
                List<Task.Entity.TaskItemData> taskItems = taskData.QueryTaskItem(queryTime);
                taskItemDatas.AddRange(taskItems);
            }

            // 查询日常巡视记录的巡视项目
            List<Daily.Entity.DailyInspectData> dailyItemDatas = new List<Daily.Entity.DailyInspectData>();
            foreach (Daily.Entity.PointDailyData pointDailyData in ledgerDailyData.PointDailyDataList)
            {
                List<Daily.Entity.DailyInspectData> dailyInspectDatas = pointDailyData.QueryDailyItem(queryTime);
                dailyItemDatas.AddRange(dailyInspectDatas);
            }

            // Points come from the ledger, so items whose PointID matches none of its points are
            // left out, and a point with no items gets empty lists and zero counts. Example: with
            // points A and B, task items for A, A and C, and one daily item for B, A gets two task
            // items, B gets one daily item, and the item for C is dropped.
            foreach (Ledger.Entity.InspectionPoint point in ledger.InspectionPointList)
            {
                PointInspectionData pointInspectionData = new PointInspectionData();
                pointInspectionData.ID = point.ID;
                pointInspectionData.TaskItemDatas = new List<Task.Entity.TaskItemData>();
                pointInspectionData.DailyItemDatas = new List<Daily.Entity.DailyInspectData>();
                pointInspectionData.AttachDatas = new List<Task.Entity.AttachData>();
                pointInspectionData.TargetDatas = new List<Task.Entity.TargetData>();
                pointInspectionData.TaskItemDatas.AddRange(taskItemDatas.FindAll(p=>p.PointID == point.ID));
                pointInspectionData.DailyItemDatas.AddRange(dailyItemDatas.FindAll(p=>p.PointID == point.ID));
                // Attachments and targets are appended from task items first and then from daily
                // items, and duplicates are not removed.
                foreach (Task.Entity.TaskItemData itemData in pointInspectionData.TaskItemDatas)
                {
                    pointInspectionData.AttachDatas.AddRange(itemData.AttachmentList);
                    pointInspectionData.TargetDatas.AddRange(itemData.TargetList);
                }
                foreach (Daily.Entity.DailyInspectData itemData in pointInspectionData.DailyItemDatas)
                {
                    pointInspectionData.AttachDatas.AddRange(itemData.AttachmentList);
                    pointInspectionData.TargetDatas.AddRange(itemData.TargetList);
                }

                 ledgerInspectionData.pointInspectionDatas.Add(pointInspectionData);
            }
            return ledgerInspectionData;
        }
    }
}
