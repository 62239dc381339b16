/*
 * Sets up dependency injection at startup by installing an Autofac-backed container as the shared
 * DependencyContainer and then having the config, storage, cloud, repository, device, report and
 * IR modules register their implementations in a fixed order.
 */
namespace PelriBex.Navitir.Common
{
    using System;
    using Config;
    using XCloud.Repository;
    using XCloud.Report;
    using Dependency;
    using Dependency.Autofac;

    public class DIManager
    {
        public static void RegisterDependency(IConfiguration configuration)
        {
            try
            {
                DependencyContainer.SetContainer(new AutofacContainer());

                // Only the config module is given the caller's configuration, and the other
                // registration calls take no arguments.
                Config.DIManager.RegisterImpl(configuration);
                PelriBex.Navitir.Storage.DIManager.RegisterImpl();
                PelriBex.Navitir.Cloud.DIManager.RegisterApiImpl();
                XCloud.Repository.DIManager.RegsitRepositoryImpl();
                PelriBex.Navitir.Device.DIManager.RegsitRepositoryImpl();
                XCloud.Report.DIManager.RegsitRepositoryImpl();
                PelriBex.Navitir.IR.DIManager.RegsitAdapterImpl();
            }
            catch (Exception ex)
            {
                // A failure in any registration skips the ones after it and is rethrown to the
                // caller.
                throw ex;
            }
        }
    }
}
