/*
 * Binds five cloud API and cloud repository interfaces to their implementations in the shared
 * dependency container. RegisterApiImpl must run before anything resolves these interfaces through
 * that container.
 */
using PelriBex.Dependency;
using PelriBex.Navitir.Cloud.Api;
using PelriBex.Navitir.Cloud.Repository;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.OTA.Cloud;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using NORVAVAN.PdmIR.Domain.User.Cloud;

namespace PelriBex.Navitir.Cloud
{
    public class DIManager
    {
        public static void RegisterApiImpl()
        {
            // All five registrations pass the same flags and the default lifetime scope.
            DependencyContainer.Current.Register<IOTACloudApi, OTACloudApiImpl>(true, false, default(LifetimeScope));
            DependencyContainer.Current.Register<ILoginCloudApi, LoginCloudApiImpl>(true, false, default(LifetimeScope));
            DependencyContainer.Current.Register<ICloudLedgerRepository, CloudLedgerRepositoryImpl>(true, false, default(LifetimeScope));
            DependencyContainer.Current.Register<ICloudTaskRepository, CloudTaskRepositoryImpl>(true, false, default(LifetimeScope));
            DependencyContainer.Current.Register<ICloudLedgerDailyRepository, CloudLedgerDailyRepositoryImpl>(true, false, default(LifetimeScope));

        }
    }
}
