/*
 * Reads stored inspection tasks and turns them into DTOs, pairing each task with its ledger from
 * the ledger repository. Both repositories are resolved once in the constructor, and every query
 * uses them. The list queries report success even when nothing matches. Only GetTask fails, and
 * only when the task ID is not found. TaskAssembler does the mapping.
 */
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Task.Assembler;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Task.Service
{
    /// <summary>
    /// 查询本地任务
    /// </summary>
    public class QueryLocalTaskService
    {
        private readonly ITaskRepository taskRepository;
        private readonly ILedgerRepository ledgerRepository;

        public QueryLocalTaskService()
        {
            taskRepository = IoCHelper.GetInstance<ITaskRepository>();
            ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        }

        /// <summary>
        /// 查询所有任务
        /// </summary>
        /// <returns></returns>
        public AppServiceResult<List<TaskDTO>> QueryTask()
        {
            List<TaskDTO> list = new List<TaskDTO>();

            List<TaskData> tasks = taskRepository.QueryList();

            foreach (TaskData taskData in tasks)
            {
                // Each task's ledger is looked up separately by the task's own LedgerID.
                NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger = ledgerRepository.GetLedger(new LedgerID(taskData.LedgerID));

                // A task whose ledger lookup returns null is dropped, so the list can be shorter
                // than the number of stored tasks.
                if (ledger != null)
                {
                    list.Add(TaskAssembler.ToTaskDTO(taskData, ledger));
                }
            }

            return AppServiceResult<List<TaskDTO>>.Successed(list);
        }

        /// <summary>
        /// 查询任务
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public AppServiceResult<TaskDTO> GetTask(TaskID query)
        {
            var task = taskRepository.GetTask(query);
            if (task == null)
            {
                return AppServiceResult<TaskDTO>.Failed(LanguageUtil.GetLanguageStr("ResTaskNotExist"));
            }

            // This ledger is not checked for null, so a missing ledger reaches ToTaskDTO as null.
            var ledger = ledgerRepository.GetLedger(new LedgerID(task.LedgerID));
            return AppServiceResult<TaskDTO>.Successed(TaskAssembler.ToTaskDTO(task, ledger));
        }
        /// <summary>
        /// 查询固定台账的任务
        /// </summary>
        /// <param name="ledgerId">台账ID</param>
        /// <returns></returns>
        public AppServiceResult<List<TaskDTO>> QueryTask(LedgerID ledgerId, QueryTime queryTime)
        {
            List<TaskDTO> list = new List<TaskDTO>();

            List<TaskData> tasks = taskRepository.QueryList(ledgerId);

            // A null queryTime means no date filter.
            if (queryTime != null)
            {
                // The range is inclusive at both ends, so a task created exactly at EndDateTime is
                // kept. FindAll builds a new list and leaves the repository's list as it was.
                tasks = tasks.FindAll(t => t.CreatedDate >= queryTime.StartDateTime && t.CreatedDate <= queryTime.EndDateTime);
            }

            // All tasks here share ledgerId, so the ledger is fetched once, and it is passed on
            // even when it is null.
            NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger = ledgerRepository.GetLedger(ledgerId);

            foreach (TaskData t in tasks)
            {
                list.Add(TaskAssembler.ToTaskDTO(t, ledger));
            }

            return AppServiceResult<List<TaskDTO>>.Successed(list);
        }

        /// <summary>
        /// 查询台账所有的任务
        /// </summary>
        /// <param name="ledgerId">台账ID</param>
        /// <returns></returns>
        public AppServiceResult<LedgerTaskDTO> QueryLedgerTask(LedgerID ledgerId, QueryTime queryTime)
        {
            List<TaskData> tasks = taskRepository.QueryList(ledgerId);

            if (queryTime != null)
            {
                // This is the same inclusive filter as the list query above. The filtered tasks
                // and the ledger are then combined into a single LedgerTaskDTO.
                tasks = tasks.FindAll(t => t.CreatedDate >= queryTime.StartDateTime && t.CreatedDate <= queryTime.EndDateTime);
            }

            NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger =  ledgerRepository.GetLedger(ledgerId);

            return AppServiceResult<LedgerTaskDTO>.Successed(TaskAssembler.ToLedgerTaskDTO(tasks,ledger));
        }
    }
}
