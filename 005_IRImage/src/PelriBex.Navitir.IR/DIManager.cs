/*
 * Registers IRFileAdapterImpl as the implementation resolved for IIRFileAdapter in the current
 * dependency container.
 */
using PelriBex.Dependency;
using PelriBex.Navitir.IR.File.Adapter;
using PelriBex.Navitir.IR.File.Impl;

namespace PelriBex.Navitir.IR
{
    /// <summary>
    /// 依赖注入管理器
    /// </summary>
    public class DIManager
    {
        public static void RegsitAdapterImpl()
        {
            DependencyContainer.Current.Register<IIRFileAdapter, IRFileAdapterImpl>();
        }
    }
}
