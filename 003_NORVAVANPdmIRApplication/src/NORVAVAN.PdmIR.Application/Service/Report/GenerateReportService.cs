/*
 * Builds inspection reports from repository data and hands rendering to domain report objects. A
 * task report loads the task, then its ledger and the named template, and reorders the task items
 * to follow the ledger's inspection-point order before rendering. An inspection-point report loads
 * the point's inspection data for the requested time, plus the ledger and template. One variant
 * sorts that data newest first. Every path passes the current temperature converter from
 * localization and maps the domain Result to an AppServiceResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Report.Repository;
using NORVAVAN.PdmIR.Domain.Report.Entity;
using NORVAVAN.PdmIR.Application.Report.Request;
using NORVAVAN.PdmIR.Application.Localization;
using PelriBex.LanguageUtils;
namespace NORVAVAN.PdmIR.Application.Service.Report
{
    public class GenerateReportService
    {
        private readonly ITaskRepository taskRepository;
        private readonly ILedgerRepository ledgerRepository;
        private readonly IReportTemplateRepository reportTemplateRepository;
        private readonly IReportDataRepository reportDataRepository;
        /// <summary>
        /// All four repositories are resolved once here and reused by every report call on this
        /// instance.
        /// </summary>
        public GenerateReportService()
        {
            this.taskRepository = NORVAVAN.PdmIR.Domain.IoCHelper.GetInstance<ITaskRepository>();
            this.ledgerRepository = NORVAVAN.PdmIR.Domain.IoCHelper.GetInstance<ILedgerRepository>();
            this.reportTemplateRepository = NORVAVAN.PdmIR.Domain.IoCHelper.GetInstance<IReportTemplateRepository>();
            this.reportDataRepository = NORVAVAN.PdmIR.Domain.IoCHelper.GetInstance<IReportDataRepository>();
        }

        /// <summary>
        /// 生成检测报表
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public AppServiceResult GenerateReport(TaskReportRequest request)
        {          
            // The task must be loaded first because the ledger ID is read from it.
            TaskData taskData = taskRepository.GetTask(new PelriBex.Navitir.Types.TaskID(request.TaskID));

            Domain.Ledger.Entity.Ledger ledger = ledgerRepository.GetLedger(new PelriBex.Navitir.Types.LedgerID(taskData.LedgerID));

            // The template name from the request serves directly as the template's ID.
            ReportTemplate template = reportTemplateRepository.GetReportTemplate(new PelriBex.Navitir.Types.ReportTemplateID(request.TemplateName));

            // This must run before the TaskReport is built. The report receives this same
            // TaskData, whose item list is replaced in place.
            OrderbyTaskData(taskData, ledger);

            TaskReport taskReport = new TaskReport() 
            {
                Ledger = ledger,
                Task = taskData,
                SaveFilePath = request.SaveFilePath,
                Template = template
            };

            // Success maps to Successed. Otherwise the domain message is passed through unchanged
            // in a failed result.
            Domain.Result result = taskReport.GenerateReport(LocalizationManager.GetInstance().CurrentTemperatureConverter);
            if (result.IsSuccess)
            {
                return AppServiceResult.Successed();
            }
            else
            {
                return AppServiceResult.Failed(result.Message);
            }
        }

        /// <summary>
        /// Rebuilds the task's item list in ledger order. Example: ledger points [P1, P2, P3] and
        /// task items [P3, P1, P9] give [P1, P3]. P2 has no item and is skipped, and P9 is dropped
        /// because no ledger point matches it. Find returns only the first item with a given
        /// PointID. string.Equals compares ordinally and case-sensitively.
        /// </summary>
        private void OrderbyTaskData(TaskData taskData, Domain.Ledger.Entity.Ledger ledger)
        {         
            List<TaskItemData> taskItemDataList = new List<TaskItemData>();
            foreach (var inspectionPoint in ledger.InspectionPointList)
            {
                TaskItemData taskItemData = taskData.TaskItemDataList.Find((a) => { return string.Equals(a.PointID, inspectionPoint.ID); });
                if (taskItemData != null)
                {
                    taskItemDataList.Add(taskItemData);
                }
            }
            // The list on the shared TaskData object is replaced, so the caller's instance sees
            // the new order.
            taskData.TaskItemDataList = taskItemDataList;           
        }
        /// <summary>
        /// 生成检测点报表
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public AppServiceResult GenerateReport(InspectionPointReportRequest request)
        {
            // The repository filters the point's inspection records by the request's queryTime.
            // That list is passed to the report in the order the repository returns it.
            List<InspectionData> inspectionData = reportDataRepository.GetInspectionData(new PelriBex.Navitir.Types.PointID(request.InspectionPointID), request.queryTime);

            Domain.Ledger.Entity.Ledger ledger = ledgerRepository.GetLedger(new PelriBex.Navitir.Types.LedgerID(request.LedgerID));

            ReportTemplate template = reportTemplateRepository.GetReportTemplate(new PelriBex.Navitir.Types.ReportTemplateID(request.TemplateName));

            // The ledger is looked up from the request's own LedgerID, not from the inspection
            // data.
            InspectionPointReport inspectionPointReport = new InspectionPointReport() { 
                Ledger  =  ledger,
                InspectionPointList = inspectionData,
                SaveFilePath = request.SaveFilePath,
                Template = template
            };

            Domain.Result result = inspectionPointReport.GenerateReport(LocalizationManager.GetInstance().CurrentTemperatureConverter); 

            if (result.IsSuccess)
            {
                return AppServiceResult.Successed();
            }
            else
            {
                return AppServiceResult.Failed(result.Message);
            }
        }

        /// <summary>
        /// Identical to the inspection-point GenerateReport except that the records are sorted by
        /// shot time before rendering.
        /// </summary>
        public AppServiceResult GenerateReportOrder(InspectionPointReportRequest request)
        {
            List<InspectionData> inspectionData = reportDataRepository.GetInspectionData(new PelriBex.Navitir.Types.PointID(request.InspectionPointID), request.queryTime);

            Domain.Ledger.Entity.Ledger ledger = ledgerRepository.GetLedger(new PelriBex.Navitir.Types.LedgerID(request.LedgerID));

            ReportTemplate template = reportTemplateRepository.GetReportTemplate(new PelriBex.Navitir.Types.ReportTemplateID(request.TemplateName));

            InspectionPointReport inspectionPointReport = new InspectionPointReport()
            {
                Ledger = ledger,
                InspectionPointList = inspectionData.OrderByDescending(a => a.ShotDateTime).ToList(),
                SaveFilePath = request.SaveFilePath,
                Template = template
            };

            Domain.Result result = inspectionPointReport.GenerateReport(LocalizationManager.GetInstance().CurrentTemperatureConverter);

            if (result.IsSuccess)
            {
                return AppServiceResult.Successed();
            }
            else
            {
                return AppServiceResult.Failed(result.Message);
            }
        }
    }
}
