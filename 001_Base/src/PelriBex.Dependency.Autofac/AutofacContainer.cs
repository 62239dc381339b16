/*
 * Adapts an Autofac container to the project's DependencyContainer contract. Every Register
 * overload builds a fresh ContainerBuilder with one registration and merges it into the existing
 * container with Update, so registrations can be added after construction. Removal is soft:
 * removed service types go into a set that makes Resolve return null and IsRegistered return
 * false, while Autofac keeps the registration, and registering the same service type again takes
 * it out of that set. Components whose instances implement IDependencySupport get Initialize when
 * Autofac activates them and Release when their owning lifetime scope releases them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using Autofac.Builder;
using Autofac.Core;
using Autofac.Features.ResolveAnything;

namespace PelriBex.Dependency.Autofac
{
    public class AutofacContainer : DependencyContainer
    {

        /// <summary>
        /// The single Autofac container that every registration is merged into and that every
        /// resolution reads from; it is disposed along with this wrapper.
        /// </summary>
        private IContainer Container { get; set; }

        /// <summary>
        /// Starts from an empty builder, so the container holds no registrations until a Register
        /// call merges some in.
        /// </summary>
        public AutofacContainer()
            : this(new ContainerBuilder())
        {

        }

        public AutofacContainer(ContainerBuilder builder)
            : this(builder.Build())
        {
        }
        /// <summary>
        /// Service types hidden by Remove, checked before every Resolve and IsRegistered call;
        /// Autofac still holds their registrations.
        /// </summary>
        readonly HashSet<Type> removeTypes = new HashSet<Type>();
        public AutofacContainer(IContainer container)
        {
            this.Container = container;
        }



        public override object Resolve(Type type)
        {
            if (this.removeTypes.Contains(type)) return null;
            // ResolveOptional gives null instead of throwing when the type has no registration, so
            // a removed type and an unregistered type both give null.
            return Container.ResolveOptional(type);
        }

        public override object Resolve(Type type, string name)
        {
            if (this.removeTypes.Contains(type)) return null;
            // Only finds registrations made with a name, such as those from the isMulti overload;
            // ResolveNamed throws when no component has that name and type.
            return this.Container.ResolveNamed(name, type);
        }

        public override bool IsRegistered(Type type)
        {
            if (this.removeTypes.Contains(type)) return false;
            return this.Container.IsRegistered(type);
        }

        /// <summary>
        /// Registers the type as itself. Dependency maps to a new instance per resolve, Single to
        /// one shared instance, and Thread to one instance per Autofac lifetime scope. Of the three
        /// branches, only Single adds property injection.
        /// </summary>
        public override void Register(Type type, LifetimeScope scope = LifetimeScope.Dependency)
        {
            var builder = new ContainerBuilder();
            switch (scope)
            {
                case LifetimeScope.Dependency:
                    builder.RegisterType(type).InstancePerDependency().OnRelease(x => { var instance = x as IDependencySupport; if (instance != null)instance.Release(); })
                        .OnActivated(x => { var instance = x.Instance as IDependencySupport; if (instance != null) instance.Initialize(); });
                    break;
                case LifetimeScope.Single:
                    builder.RegisterType(type).SingleInstance().PropertiesAutowired().OnRelease(x => { var instance = x as IDependencySupport; if (instance != null)instance.Release(); })
                        .OnActivated(x => { var instance = x.Instance as IDependencySupport; if (instance != null) instance.Initialize(); });
                    break;
                case LifetimeScope.Thread:
                    builder.RegisterType(type).InstancePerLifetimeScope().OnRelease(x => { var instance = x as IDependencySupport; if (instance != null)instance.Release(); })
                        .OnActivated(x => { var instance = x.Instance as IDependencySupport; if (instance != null) instance.Initialize(); });
                    break;
            }
            // Merging into the live container is what lets this method run after construction; the
            // builder is used once and then dropped.
            builder.Update(this.Container);
            // Registering again undoes an earlier Remove, so a Remove followed by a Register
            // brings the type back.
            if (this.removeTypes.Contains(type))
            {
                this.removeTypes.Remove(type);
            }
        }

        /// <summary>
        /// Exposes impl under the service type, with property injection in every scope, so
        /// Resolve(type) returns an impl instance.
        /// </summary>
        public override void Register(Type type, Type impl, LifetimeScope scope = LifetimeScope.Dependency)
        {
            var builder = new ContainerBuilder();
            switch (scope)
            {
                case LifetimeScope.Dependency:
                    builder.RegisterType(impl).As(type).PropertiesAutowired().InstancePerDependency().OnRelease(x => { var instance = x as IDependencySupport; if (instance != null)instance.Release(); })
                        .OnActivated(x => { var instance = x.Instance as IDependencySupport; if (instance != null) instance.Initialize(); });
                    break;
                case LifetimeScope.Single:
                    builder.RegisterType(impl).As(type).PropertiesAutowired().SingleInstance().OnRelease(x => { var instance = x as IDependencySupport; if (instance != null) instance.Release(); })
                        .OnActivated(x => { var instance = x.Instance as IDependencySupport; if (instance != null) instance.Initialize(); });
                    break;
                case LifetimeScope.Thread:
                    builder.RegisterType(impl).As(type).PropertiesAutowired().InstancePerLifetimeScope().OnRelease(x => { var instance = x as IDependencySupport; if (instance != null)instance.Release(); })
                        .OnActivated(x => { var instance = x.Instance as IDependencySupport; if (instance != null) instance.Initialize(); });
                    break;
            }
            builder.Update(this.Container);
            if (this.removeTypes.Contains(type))
            {
                this.removeTypes.Remove(type);
            }
        }

        public override void Register<T, TImpl>(TImpl instance)
        {
            var builder = new ContainerBuilder();
            // The delegate hands back the same object on every resolve. The registration keeps
            // Autofac's default per-dependency lifetime, so OnActivated, and with it Initialize,
            // runs again on each resolve of T.
            builder.Register(t => instance).As<T>().OnRelease(x => { var temp = (object)x as IDependencySupport; if (temp != null) temp.Release(); })
                .OnActivated(x => { var instance2 = (object)x.Instance as IDependencySupport; if (instance2 != null) instance2.Initialize(); });
            builder.Update(this.Container);
            if (this.removeTypes.Contains(typeof(T)))
            {
                this.removeTypes.Remove(typeof(T));
            }
        }

        /// <summary>
        /// With isMulti the component is registered under the implementation's simple type name and
        /// not as the plain service, so it is reached through Resolve(type, name). For example,
        /// registering SqlStore for IStore with isMulti set lets Resolve(typeof(IStore),
        /// "SqlStore") return it, while Resolve(typeof(IStore)) gives null unless another plain
        /// registration exists. isAuto adds property injection.
        /// </summary>
        public override void Register(Type type, Type impl, LifetimeScope scope = LifetimeScope.Dependency, bool isAuto = false, bool isMulti = false)
        {
            var builder = new ContainerBuilder();
            IRegistrationBuilder<object, ConcreteReflectionActivatorData, SingleRegistrationStyle> registration;
            if (isMulti)
            {
                registration = builder.RegisterType(impl).Named(impl.Name, type);
            }
            else
            {
                registration = builder.RegisterType(impl).As(type);
            }
            if(isAuto)
            {
                registration = registration.PropertiesAutowired();
            }
            switch (scope)
            {
                case LifetimeScope.Dependency:
                    registration.InstancePerDependency().OnRelease(x => { var instance = x as IDependencySupport; if (instance != null)instance.Release(); })
                        .OnActivated(x => { var instance = x.Instance as IDependencySupport; if (instance != null) instance.Initialize(); });
                    break;
                case LifetimeScope.Single:
                    registration.SingleInstance().OnRelease(x => { var instance = x as IDependencySupport; if (instance != null)instance.Release(); })
                        .OnActivated(x => { var instance = x.Instance as IDependencySupport; if (instance != null) instance.Initialize(); }); ;
                    break;
                case LifetimeScope.Thread:
                    registration.InstancePerLifetimeScope().OnRelease(x => { var instance = x as IDependencySupport; if (instance != null)instance.Release(); })
                        .OnActivated(x => { var instance = x.Instance as IDependencySupport; if (instance != null) instance.Initialize(); }); ;
                    break;
            }
            builder.Update(this.Container);
            if (this.removeTypes.Contains(type))
            {
                this.removeTypes.Remove(type);
            }
        }

        /// <summary>
        /// Scans the assemblies and registers each type as itself and as each interface it
        /// implements, using Autofac's default lifetime and no Initialize or Release hooks. Unlike
        /// the other Register methods, it leaves the set of removed types unchanged.
        /// </summary>
        public override void Register(Assembly[] assemblies)
        {
            var builder = new ContainerBuilder();
            builder.RegisterAssemblyTypes(assemblies).AsImplementedInterfaces().AsSelf();
            builder.Update(this.Container);
        }

        public override void Remove(Type type)
        {
            // Adding to the set only hides the type from this wrapper; the Autofac registration
            // and any instances already handed out stay as they are.
            this.removeTypes.Add(type);
        }
        public override void Dispose()
        {
            // The base method first disposes Current when it points at another container.
            // Disposing the Autofac container then releases the instances it tracks, which
            // triggers Release on IDependencySupport components.
            base.Dispose();
            this.removeTypes.Clear();
            this.Container.Dispose();
        }

        /// <summary>
        /// Works like the single-argument instance overload, but also applies the chosen scope;
        /// whatever the scope, the delegate still returns the same given object.
        /// </summary>
        public override void Register<T, TImpl>(TImpl instance, LifetimeScope scope = LifetimeScope.Dependency)
        {
            var builder = new ContainerBuilder();
            switch (scope)
            {
                case LifetimeScope.Dependency:
                    builder.Register(t => instance).As<T>().InstancePerDependency().OnRelease(x => { var temp = (object)x as IDependencySupport; if (temp != null)temp.Release(); })
                        .OnActivated(x => { var instance2 = (object)x.Instance as IDependencySupport; if (instance2 != null)instance2.Initialize(); });
                    break;
                case LifetimeScope.Single:
                    builder.Register(t => instance).As<T>().SingleInstance().OnRelease(x => { var temp = (object)x as IDependencySupport; if (temp != null)temp.Release(); })
                        .OnActivated(x => { var instance2 = (object)x.Instance as IDependencySupport; if (instance2 != null)instance2.Initialize(); });
                    break;
                case LifetimeScope.Thread:
                    builder.Register(t => instance).As<T>().InstancePerLifetimeScope().OnRelease(x => { var temp = (object)x as IDependencySupport; if (temp != null)temp.Release(); })
                        .OnActivated(x => { var instance2 = (object)x.Instance as IDependencySupport; if (instance2 != null)instance2.Initialize(); });
                    break;
            }
            builder.Update(this.Container);
            if (this.removeTypes.Contains(typeof(T)))
            {
                this.removeTypes.Remove(typeof(T));
            }
        }
    }
}
