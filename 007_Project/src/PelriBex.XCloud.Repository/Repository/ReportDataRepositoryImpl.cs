/*
 * Gathers the inspection records of one point over a time range and hands them to ReportConverter.
 * GetInspectionData loads the task items and daily records whose shot date falls in the range and
 * attaches the TaskItemRoiModel rows of each, plus TaskItemExModel rows for task items. It then
 * reads the point's equipment ledger row and passes everything, with the storage provider, to the
 * converter. The DAOs are created once in the constructor and shared by every call.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Repository.Base;
using PelriBex.XCloud.Repository.Converter;
using PelriBex.XCloud.Repository.DataBase.Model;
using PelriBex.XCloud.Repository.Model;
using NORVAVAN.PdmIR.Domain.Report.Entity;
using NORVAVAN.PdmIR.Domain.Report.Repository;
using NORVAVAN.PdmIR.Domain.Storage;

namespace PelriBex.XCloud.Repository.Repository
{
    public class ReportDataRepositoryImpl:IReportDataRepository
    {
        private IDAOBase<TaskItemModel> taskItemDAO;
        private IDAOBase<TaskItemRoiModel> taskItemRoiDAO;
        private IDAOBase<TaskItemExModel> taskItemExDAO;
        private readonly IDAOBase<DailyModel> dailyDAO;
        private readonly IDAOBase<EquipmentLedgerModel> equipmentLedgerDAO;
        private IStorageProvider storageProvider;

        public ReportDataRepositoryImpl(IStorageProvider storageProvider)
        {
            taskItemDAO = DAOFactory<TaskItemModel>.CreateDAO();
            taskItemRoiDAO = DAOFactory<TaskItemRoiModel>.CreateDAO();
            taskItemExDAO = DAOFactory<TaskItemExModel>.CreateDAO();
            dailyDAO = DAOFactory<DailyModel>.CreateDAO();
            equipmentLedgerDAO = DAOFactory<EquipmentLedgerModel>.CreateDAO();
            this.storageProvider = storageProvider;
        }


        public List<InspectionData> GetInspectionData(PointID pointID, QueryTime queryTime)
        {
            var aggregationTaskItemModels = new List<AggregationTaskItemModel>();
            // Both bounds are inclusive and are compared through the SQL datetime() function on
            // text formatted to whole seconds; the point ID fills the EquipmentLedgerId parameter.
            var sqlWhere = "EquipmentLedgerId=@EquipmentLedgerId";
            sqlWhere += " and datetime(ShotDate) >= datetime('" + queryTime.StartDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "') ";
            sqlWhere += " and datetime(ShotDate) <= datetime('" + queryTime.EndDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "') ";
            var taskItemModels = taskItemDAO.QueryList(sqlWhere, new TaskItemModel { EquipmentLedgerId = pointID.ID });
            // Each task item costs two more queries, so three matching items make seven queries
            // before the daily pass.
            foreach (var taskItemModel in taskItemModels)
            {
                var itemRoiModels = taskItemRoiDAO.QueryList("where TaskItemUUID=@TaskItemUUID", new TaskItemRoiModel { TaskItemUUID = taskItemModel.UUID });
                var aggregationTaskItemModel = new AggregationTaskItemModel(taskItemModel, itemRoiModels);
                var taskItemExModels = taskItemExDAO.QueryList("where TaskItemUUID=@TaskItemUUID", new TaskItemExModel { TaskItemUUID = taskItemModel.UUID });
                aggregationTaskItemModel.AddExModels(taskItemExModels);
                aggregationTaskItemModels.Add(aggregationTaskItemModel);
            }

            var dailyItemDataModelList = new List<DailyItemDataModel>();
            var sqlWhere2 = "EquipmentLedgerId=@EquipmentLedgerId";
            // Daily records filter on ShootDate, a column name distinct from ShotDate on task
            // items, with the same inclusive bounds.
            sqlWhere2 += " and datetime(ShootDate) >= datetime('" + queryTime.StartDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "') ";
            sqlWhere2 += " and datetime(ShootDate) <= datetime('" + queryTime.EndDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "') ";
            var dailyModels = dailyDAO.QueryList(sqlWhere2, new DailyModel { EquipmentLedgerId = pointID.ID });
            foreach (var dailyModel in dailyModels)
            {
                // Daily ROI rows are looked up by the daily record's UUID through the TaskItemUUID
                // column, and no attachment rows are loaded, so each AttachmentModels list stays
                // empty.
                var itemRoiModels = taskItemRoiDAO.QueryList("where TaskItemUUID=@TaskItemUUID", new TaskItemRoiModel { TaskItemUUID = dailyModel.UUID });
                var dailyItemDataModel = new DailyItemDataModel(dailyModel, itemRoiModels);
                dailyItemDataModelList.Add(dailyItemDataModel);
            }
            // The equipment ledger row is read by the same point ID after both passes and goes to
            // the converter along with the two lists.
            var ledger = equipmentLedgerDAO.GetByKey(pointID.ID);
            var reportDataModel = new ReportDataModel(aggregationTaskItemModels, dailyItemDataModelList);
            return ReportConverter.ToInspectionDataList(reportDataModel, ledger, storageProvider);
        }
    }
}
