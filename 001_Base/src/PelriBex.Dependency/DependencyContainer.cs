/*
 * Holds the process-wide Current container and supplies the generic Register shortcuts, leaving
 * the actual registration and resolution to subclasses such as the Autofac one. Callers install a
 * container with SetContainer and then reach it through Current.
 */
using System;
using System.Reflection;

namespace PelriBex.Dependency
{
    public abstract class DependencyContainer : IDependencyContainer
    {
        #region 属性

        /// <summary>
        /// Static, so one container is shared by the whole process. It stays null until
        /// SetContainer runs, and SetContainer replaces it without disposing the previous one.
        /// </summary>
        public static IDependencyContainer Current { get; private set; }
        #endregion

        #region 构造函数

        protected DependencyContainer()
        {
        }
        #endregion

        #region 抽象方法

        public abstract void Register(Type type, LifetimeScope scope = LifetimeScope.Dependency);

        public abstract void Register(Type type, Type impl, LifetimeScope scope = LifetimeScope.Dependency);

        public abstract object Resolve(Type type);

        public abstract object Resolve(Type type, string name);

        public abstract bool IsRegistered(Type type);

        public abstract void Register<T, TImpl>(TImpl instance) where TImpl : T;

        public abstract void Register(Assembly[] assemblies);

        public abstract void Remove(Type type);

        public abstract void Register<T, TImpl>(TImpl instance, LifetimeScope scope = LifetimeScope.Dependency) where TImpl : T;

        public abstract void Register(Type type, Type impl, LifetimeScope scope = LifetimeScope.Dependency, bool isAuto = false, bool isMulti = false);
        #endregion

        #region 公开的方法
        /// <summary>
        /// 设置当前的DependencyContainer
        /// </summary>
        /// <param name="container"></param>
        public static void SetContainer(IDependencyContainer container)
        {
            DependencyContainer.Current = container;
        }



        /// <summary>
        /// Shortcut that turns the type parameters into Type objects and calls the abstract
        /// overload that takes a service type, an implementation type and a scope.
        /// </summary>
        public void Register<T, TImpl>(LifetimeScope scope = LifetimeScope.Dependency) where TImpl : T
        {
            this.Register(typeof(T), typeof(TImpl), scope);
        }

        /// <summary>
        /// Calls the overload that takes the isAuto and isMulti flags; isAuto comes first here so
        /// the call does not clash with the scope-only shortcut.
        /// </summary>
        public void Register<T, TImpl>(bool isAuto, bool isMulti = false, LifetimeScope scope = LifetimeScope.Dependency) where TImpl : T
        {
            this.Register(typeof(T), typeof(TImpl), scope, isAuto, isMulti);
        }

        /// <summary>
        /// Disposes the global Current container when it is a different object, so disposing any
        /// container also tears down the global one. The reference check keeps a container from
        /// disposing itself twice through Current.
        /// </summary>
        public virtual void Dispose()
        {
            if (Current != null && !ReferenceEquals(Current, this))
            {
                Current.Dispose();
            }
        }

        #endregion
    }
}
