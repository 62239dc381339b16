/*
 * Builds the statistics view of every stored task. It lists all tasks from the repository, fetches
 * each task's ledger, and hands both to TaskAssembler.ToTaskViewDTO. Both repositories are
 * resolved from the IoC container in the constructor.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Task.Assembler;
using NORVAVAN.PdmIR.Application.Task.Request;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Task.DTO;

namespace NORVAVAN.PdmIR.Application.Task.Service
{
    /// <summary>
    /// 统计本地任务
    /// </summary>
    public class StatisticsTaskService
    {
        private readonly ITaskRepository taskRepository;
        private readonly ILedgerRepository ledgerRepository;

        public StatisticsTaskService()
        {
            taskRepository = IoCHelper.GetInstance<ITaskRepository>();
            ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        }

        /// <summary>
        /// 查询所有任务
        /// </summary>
        /// <returns></returns>
        public AppServiceResult<List<TaskViewDTO>> QueryTask()
        {
            List<TaskViewDTO> list = new List<TaskViewDTO>();

            var tasks = taskRepository.QueryList();
            foreach (var taskData in tasks)
            {
                // Unlike QueryLocalTaskService.QueryTask, a task with a missing ledger is not
                // skipped; a null ledger goes to the assembler, and the list gets one entry per
                // task.
                list.Add(TaskAssembler.ToTaskViewDTO(taskData, ledgerRepository.GetLedger(new LedgerID(taskData.LedgerID))));
            }

            return AppServiceResult<List<TaskViewDTO>>.Successed(list);
        }
    }
}
