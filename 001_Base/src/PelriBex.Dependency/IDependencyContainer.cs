/*
 * Container contract that adds registration, removal and disposal to resolution.
 */
using System;
using System.Reflection;

namespace PelriBex.Dependency
{
	public interface IDependencyContainer : IDependencyResolver, IDisposable
	{
	    #region 方法

	    /// <summary>
	    /// 注册类型
	    /// </summary>
	    void Register(Type type, LifetimeScope scope = LifetimeScope.Dependency);

		/// <summary>
		/// 注册类型
		/// </summary>
		/// <param name="type"></param>
		/// <param name="impl"></param>
		void Register(Type type, Type impl, LifetimeScope scope = LifetimeScope.Dependency);


        /// <summary>
        /// Generic shortcuts for the Type-based overloads; the constraint makes the compiler check
        /// that TImpl can be assigned to T.
        /// </summary>
        void Register<T, TImpl>(LifetimeScope scope = LifetimeScope.Dependency) where TImpl : T;
        void Register<T, TImpl>(bool isAuto, bool isMulti = false, LifetimeScope scope = LifetimeScope.Dependency) where TImpl : T;

        void Register(Assembly[] assemblies);

        /// <summary>
        /// isAuto turns on property injection; isMulti registers the implementation under its type
        /// name so it can be resolved by name.
        /// </summary>
        void Register(Type type, Type impl, LifetimeScope scope = LifetimeScope.Dependency, bool isAuto = false, bool isMulti = false);

        /// <summary>
        /// Registers an existing object as T, so resolving T returns that object rather than a
        /// newly built one.
        /// </summary>
        void Register<T, TImpl>(TImpl instance)
            where TImpl : T;

        void Register<T, TImpl>(TImpl instance, LifetimeScope scope = LifetimeScope.Dependency)
            where TImpl : T;

        /// <summary>
        /// Hides the type from later resolution until it is registered again.
        /// </summary>
        void Remove(Type type);

	    #endregion
	}
}
