/*
 * Registers the device module's repository and service implementations with the shared
 * DependencyContainer, so callers can resolve them by their domain interfaces.
 * RegsitRepositoryImpl must run before any of these interfaces is resolved.
 */
using PelriBex.Dependency;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Device.Service;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using PelriBex.Navitir.Device.Repository;
using PelriBex.Navitir.Device.Service;

namespace PelriBex.Navitir.Device
{
    public class DIManager
    {
        public static void RegsitRepositoryImpl()
        {
            // Each repository registration passes the same true, false and Dependency scope
            // arguments, whose meaning is defined by DependencyContainer.
            DependencyContainer.Current.Register<IDeviceLedgerRepository, DeviceLedgerRepositoryImpl>(true, false, LifetimeScope.Dependency);
            DependencyContainer.Current.Register<IDeviceTaskRepository, DeviceTaskRepositoryImpl>(true, false, LifetimeScope.Dependency);
            DependencyContainer.Current.Register<IDeviceLedgerDailyRepository, DeviceLedgerDailyRepositoryImpl>(true, false, LifetimeScope.Dependency);
            DependencyContainer.Current.Register<IDeviceRepository, DeviceRepositoryImpl>(true, false, LifetimeScope.Dependency);

            //扫描设备
            DependencyContainer.Current.Register<IDetectDeviceService, DetectDeviceServiceImpl>(DetectDeviceServiceImpl.Instance);
            // The interface above is bound to the existing DetectDeviceServiceImpl.Instance; this
            // line registers the concrete type separately so it can also be resolved by class.
            DependencyContainer.Current.Register(typeof(DetectDeviceServiceImpl), LifetimeScope.Dependency);

            DependencyContainer.Current.Register<IManageIPSegmentService, ManageIPSegmentServiceImpl>(true, false, LifetimeScope.Dependency);
            DependencyContainer.Current.Register<IRefreshDeviceService, RefreshDeviceServiceImp>(true, false, LifetimeScope.Dependency);
        }
    }
}
