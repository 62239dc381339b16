/*
 * Resolves a type from the dependency container's current instance.
 */
using PelriBex.Dependency;


namespace NORVAVAN.PdmIR.Domain
{
    public class IoCHelper
    {
        public static T GetInstance<T>()
        {
            return DependencyContainer.Current.Resolve<T>();
        }
    }
}
