/*
 * Registers the disk-based singletons of both storage providers with the current dependency
 * container, so code asking for either storage interface receives these shared instances.
 */
using PelriBex.Dependency;
using NORVAVAN.PdmIR.Domain.Storage;
using PelriBex.Navitir.Storage;

namespace PelriBex.Navitir.Storage
{
    public class DIManager
    {
        public static void RegisterImpl()
        {
            DependencyContainer.Current.Register<IStorageProvider, DiskStorageProviderImpl>(DiskStorageProviderImpl.Instance);
            DependencyContainer.Current.Register<IEphemeralStorageProvider, DiskEphemeralStorageProvider>(DiskEphemeralStorageProvider.Instance);
        }
    }
}
