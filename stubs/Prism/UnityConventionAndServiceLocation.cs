// Stand-in for the packages Unity.RegistrationByConvention and Unity.ServiceLocation (not served here):
// the members the wizard calls, on the real Unity container and CommonServiceLocator.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CommonServiceLocator;
using Unity.Lifetime;

namespace Unity.RegistrationByConvention
{
    public static class AllClasses
    {
        /// <summary>The concrete classes of the loaded assemblies.</summary>
        public static IEnumerable<Type> FromLoadedAssemblies(bool includeSystemAssemblies, bool includeUnityAssemblies, bool includeDynamicAssemblies, bool skipOnError)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => includeDynamicAssemblies || !a.IsDynamic)
                .Where(a => includeSystemAssemblies || !IsSystemAssembly(a))
                .Where(a => includeUnityAssemblies || !a.FullName.StartsWith("Unity.", StringComparison.Ordinal))
                .SelectMany(a => GetTypes(a, skipOnError))
                .Where(t => t.IsClass && !t.IsAbstract)
                .ToList();
        }

        private static bool IsSystemAssembly(Assembly assembly)
        {
            var name = assembly.GetName().Name;
            return name == "mscorlib" || name == "System" || name.StartsWith("System.", StringComparison.Ordinal)
                || name.StartsWith("Microsoft.", StringComparison.Ordinal) || name.StartsWith("Presentation", StringComparison.Ordinal)
                || name == "WindowsBase";
        }

        private static IEnumerable<Type> GetTypes(Assembly assembly, bool skipOnError)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex) when (skipOnError)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }

    public static class WithMappings
    {
        public static IEnumerable<Type> None(Type implementationType)
        {
            return Enumerable.Empty<Type>();
        }
    }

    public static class WithLifetime
    {
        public static ITypeLifetimeManager ContainerControlled(Type type)
        {
            return new ContainerControlledLifetimeManager();
        }
    }

    public static class UnityContainerRegistrationByConventionExtensions
    {
        /// <summary>Registers each type under itself, and under each type that getFromTypes maps it from.</summary>
        public static IUnityContainer RegisterTypes(this IUnityContainer container, IEnumerable<Type> types,
            Func<Type, IEnumerable<Type>> getFromTypes, Func<Type, ITypeLifetimeManager> getLifetimeManager)
        {
            foreach (var type in types)
            {
                container.RegisterType(type, getLifetimeManager(type));
                foreach (var fromType in getFromTypes(type))
                {
                    container.RegisterType(fromType, type, getLifetimeManager(type));
                }
            }

            return container;
        }
    }
}

namespace Unity.ServiceLocation
{
    public class UnityServiceLocator : ServiceLocatorImplBase
    {
        private readonly IUnityContainer container;

        public UnityServiceLocator(IUnityContainer container)
        {
            this.container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return this.container.Resolve(serviceType, key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return this.container.ResolveAll(serviceType);
        }
    }
}
