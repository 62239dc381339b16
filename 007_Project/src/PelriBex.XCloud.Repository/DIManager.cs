/*
 * Binds repository, unit-of-work, cache and service interfaces to their implementations in the
 * shared DependencyContainer.Current. RegsitRepositoryImpl has to run before any of these
 * interfaces is resolved, because nothing is bound for them until then. Classes such as
 * UnitOfWorkImpl and TaskRepositoryImpl take their dependencies as constructor parameters, so the
 * container supplies DataContext and ICacheProvider from the registrations made here.
 */
using PelriBex.Dependency;
using PelriBex.XCloud.Repository.DataBase;
using PelriBex.XCloud.Repository.File;
using PelriBex.XCloud.Repository.Repository;
using Navitir.Infrastructure;
using NORVAVAN.PdmIR.Domain.Cache;
using NORVAVAN.PdmIR.Domain.DataBase.Repository;
using NORVAVAN.PdmIR.Domain.DataBase.Service;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.Ledger.File;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Preference.Repository;
using NORVAVAN.PdmIR.Domain.Report.Repository;
using NORVAVAN.PdmIR.Domain.Resource.Repository;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using NORVAVAN.PdmIR.Domain.User.Repository;
using NORVAVAN.PdmIR.Domain.WebApi.Repository;

namespace PelriBex.XCloud.Repository
{
    public class DIManager
    {
        public static void RegsitRepositoryImpl()
        {
            #region DataBaseContext

            DependencyContainer.Current.Register<IUserRepository, UserRepositoryImpl>(true);
            DependencyContainer.Current.Register<ILedgerRepository, LedgerRepositoryImpl>(true);
            DependencyContainer.Current.Register<ITaskRepository, TaskRepositoryImpl>(true);
            DependencyContainer.Current.Register<ILedgerDailyRepository, LedgerDailyRepositoryImpl>(true);


            // UnitOfWorkImpl asks for a DataContext in its constructor, and the next line makes
            // that resolvable by registering the concrete type.
            DependencyContainer.Current.Register<IUnitOfWork, UnitOfWorkImpl>(true);
            DependencyContainer.Current.Register(typeof(DataContext));

            // The cache interface is bound to the existing MemoryCacheProviderImpl.Instance rather
            // than given a flag, and TaskRepositoryImpl keeps its TaskData cache entries in
            // whatever this resolves to.
            DependencyContainer.Current.Register<ICacheProvider, MemoryCacheProviderImpl>(MemoryCacheProviderImpl.Instance);
            DependencyContainer.Current.Register(typeof(MemoryCacheProviderImpl));
            // The File., Resource., Repository. and Service. prefixes here and below pick the
            // class of that name from the matching sub-namespace.
            DependencyContainer.Current.Register<ILedgerFileRepository, File.LedgerFileRepositoryImpl>(true);

            DependencyContainer.Current.Register<IAPIClientRepository, APIClientRepositoryImpl>(true);
            DependencyContainer.Current.Register<IPreferenceRepository, PreferenceRepositoryImpl>(true);

            DependencyContainer.Current.Register<IFileResourceRepository, Resource.FileResourceRepositoryImpl>(true);
            DependencyContainer.Current.Register<IReportDataRepository, Repository.ReportDataRepositoryImpl>(true);

            DependencyContainer.Current.Register<IAdminRepository, AdminRepositoryImpl>(true);
            #endregion
            DependencyContainer.Current.Register<IDataBaseService, Service.DataBaseServiceImpl>(true);

            DependencyContainer.Current.Register<IIPSegmentRepository, IPSegmentRepositoryImpl>(true);
        }
    }
}
