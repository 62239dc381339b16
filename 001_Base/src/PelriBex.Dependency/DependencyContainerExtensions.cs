/*
 * Generic wrappers that turn a type argument into a Type and forward to the container and resolver
 * methods.
 */
using System.Collections.Generic;

namespace PelriBex.Dependency
{
    public static class DependencyContainerExtensions
    {
        /// <summary>
        /// Registers the instance as its own static type T, with the given scope.
        /// </summary>
        public static void Register<T>(this IDependencyContainer container, T instance, LifetimeScope lifetimeScope)
        {
            container.Register<T, T>(instance, lifetimeScope);
        }

        public static T Resolve<T>(this IDependencyResolver Resolver)
        {
            // When nothing is found the resolver returns null, so for a reference type T this
            // gives null, and for a value type T the unboxing cast throws.
            return (T)Resolver.Resolve(typeof(T));
        }

        public static bool IsRegistered<T>(this IDependencyResolver resolver)
        {
            return resolver.IsRegistered(typeof(T));
        }

        public static void Remove<T>(this IDependencyContainer container)
        {
            container.Remove(typeof(T));
        }


        public static T Resolve<T>(this IDependencyResolver Resolver, string name)
        {
            return (T)Resolver.Resolve(typeof(T), name);
        }
    }
}
