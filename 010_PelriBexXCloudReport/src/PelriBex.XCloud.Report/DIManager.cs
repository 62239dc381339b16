/*
 * Binds the two report service interfaces and the template repository interface to their
 * implementations in the shared dependency container. Callers can then get these types by
 * interface, so RegsitRepositoryImpl has to run before any of the three interfaces is resolved.
 */
using PelriBex.Dependency;
using PelriBex.XCloud.Report.Repository;
using PelriBex.XCloud.Report.Service;
using NORVAVAN.PdmIR.Domain.Report.Repository;
using NORVAVAN.PdmIR.Domain.Report.Service;


namespace PelriBex.XCloud.Report
{
    public class DIManager
    {
        /// <summary>
        /// 注册IOC容器
        /// </summary>
        public static void RegsitRepositoryImpl()
        {
            DependencyContainer.Current.Register<IGenerateTaskReportService, GenerateTaskReportServiceImpl>();
            DependencyContainer.Current.Register<IGeneratePointInspectionReportServcie, GeneratePointInspectionReportServcieImpl>();
            DependencyContainer.Current.Register<IReportTemplateRepository, ReportTemplateRepositoryImpl>();
        }
    }
}
