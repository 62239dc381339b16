/*
 * Finds which ledger or task a stored resource belongs to by using the key's ID as a primary key
 * in the equipment ledger, task item or daily tables. The three DAOs are created once in the
 * constructor and shared by all lookups. Each method returns null when the keyed row is missing,
 * so callers must read null as "no owner found".
 */
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Repository.Base;
using PelriBex.XCloud.Repository.DataBase.DAO;
using PelriBex.XCloud.Repository.DataBase.Model;
using NORVAVAN.PdmIR.Domain.Resource.Entity;
using NORVAVAN.PdmIR.Domain.Resource.Repository;

namespace PelriBex.XCloud.Repository.Resource
{
    /// <summary>
    /// 文件资源解析存储资源库实现类
    /// </summary>
    public class FileResourceRepositoryImpl : IFileResourceRepository
    {
        /// <summary>
        /// 设备台账DAO对象
        /// </summary>
        private readonly IDAOBase<EquipmentLedgerModel> equipmentLedgerDAO;
        /// <summary>
        /// 出厂测试巡检数据DAO对象
        /// </summary>
        private readonly IDAOBase<TaskItemModel> taskItemDAO;

        /// <summary>
        /// 日报DAO对象
        /// </summary>
        private readonly IDAOBase<DailyModel> dailyDAO;

        /// <summary>
        /// 构造
        /// </summary>
        public FileResourceRepositoryImpl()
        {
            equipmentLedgerDAO = DAOFactory<EquipmentLedgerModel>.CreateDAO();

            taskItemDAO = DAOFactory<TaskItemModel>.CreateDAO();

            dailyDAO = DAOFactory<DailyModel>.CreateDAO();
        }

        /// <inheritdoc/>
        public LedgerID GetTemplateResource(ResourceKey key)
        {


            // The key's ID is the ledger's primary key, but the returned LedgerID carries the
            // ledger's site UUID, not that key.
            EquipmentLedgerModel equipmentLedger =
                equipmentLedgerDAO.GetByKey(key.ID);
            if (equipmentLedger != null)
            {
                return new LedgerID(equipmentLedger.EquipmentSiteUUID);
            }
            return null;

        }

        /// <inheritdoc/>
        public TaskID GetTaskResource(ResourceKey key)
        {
            TaskItemModel taskItem = taskItemDAO.GetByKey(key.ID);
            if (taskItem != null)
            {
                return new TaskID(taskItem.TaskUUID);
            }
            return null;
        }

        /// <summary>
        /// A daily row stores only its ledger id, so two lookups are needed: the daily row gives
        /// the ledger id, and that ledger row gives the site UUID returned as the LedgerID.
        /// </summary>
        public LedgerID GetDailyResource(ResourceKey key)
        {


            DailyModel daily = dailyDAO.GetByKey(key.ID);

            if (daily != null)
            {
                return new LedgerID(equipmentLedgerDAO.GetByKey(daily.EquipmentLedgerId).EquipmentSiteUUID);
            }
            return null;

        }

        /// <summary>
        /// Attachment keys resolve exactly like task keys: their ID is a task item key, and that
        /// item's task UUID is returned.
        /// </summary>
        public TaskID GetTaskExResource(ResourceAttchKey key)
        {
            TaskItemModel taskItem = taskItemDAO.GetByKey(key.ID);
            if (taskItem != null)
            {
                return new TaskID(taskItem.TaskUUID);
            }
            return null;
        }
    }
}
