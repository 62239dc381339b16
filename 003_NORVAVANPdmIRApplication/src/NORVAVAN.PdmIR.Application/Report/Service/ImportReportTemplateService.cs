/*
 * Imports a report template file through the template repository and turns the domain result into
 * an application service result.
 */
using NORVAVAN.PdmIR.Domain.Report.Repository;

namespace NORVAVAN.PdmIR.Application.Report.Service
{
    public class ImportReportTemplateService
    {
        private readonly IReportTemplateRepository reportTemplateRepository;
        public ImportReportTemplateService()
        {
            // The repository comes from the IoC helper at construction, so it must be registered
            // before this service is created.
            this.reportTemplateRepository = NORVAVAN.PdmIR.Domain.IoCHelper.GetInstance<IReportTemplateRepository>();
        }

        /// <summary>
        ///  导入指定的模板
        /// </summary>
        /// <param name="filePath">模板文件路径</param>
        /// <returns></returns>
        public AppServiceResult Import(string filePath)
        {
            Domain.Result result = reportTemplateRepository.Import(filePath);
            if (result.IsSuccess)
            {
                return AppServiceResult.Successed();
            }
            else
            {
                // The domain failure message is passed on unchanged.
                return AppServiceResult.Failed(result.Message);
            }
        }
    }
}
