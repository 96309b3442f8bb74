// Stand-in for Prism's Prism.Unity.UnityBootstrapper: builds the logger, module catalog, Unity container, service
// locator and shell in Prism's order, attaches the region manager to the shell and then starts each module.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using CommonServiceLocator;
using Prism.Events;
using Prism.Logging;
using Prism.Modularity;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Prism.Unity
{
    public abstract class UnityBootstrapper
    {
        protected ILoggerFacade Logger { get; set; }

        protected IModuleCatalog ModuleCatalog { get; set; }

        protected DependencyObject Shell { get; set; }

        protected IUnityContainer Container { get; set; }

        public void Run()
        {
            Logger = CreateLogger() ?? throw new InvalidOperationException("CreateLogger returned no logger.");
            ModuleCatalog = CreateModuleCatalog();
            ConfigureModuleCatalog();
            Container = CreateContainer();
            ConfigureContainer();
            ConfigureServiceLocator();
            Shell = CreateShell();
            if (Shell != null)
            {
                RegionManager.SetRegionManager(Shell, Container.Resolve<IRegionManager>());
                RegionManager.UpdateRegions();
                InitializeShell();
            }
            InitializeModules();
        }

        protected virtual ILoggerFacade CreateLogger() => new TraceLogger();

        protected virtual IModuleCatalog CreateModuleCatalog() => new ModuleCatalog();

        protected virtual void ConfigureModuleCatalog()
        {
        }

        protected virtual IUnityContainer CreateContainer() => new UnityContainer();

        /// <summary>Registers the logger, the catalog and one event aggregator and region manager for the application.</summary>
        protected virtual void ConfigureContainer()
        {
            Container.RegisterInstance(Logger);
            Container.RegisterInstance(ModuleCatalog);
            Container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IRegionManager, RegionManager>(new ContainerControlledLifetimeManager());
        }

        protected virtual void ConfigureServiceLocator()
        {
            var locator = new UnityServiceLocator(Container);
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        /// <summary>Resolves each module of the catalog through the container, in catalog order, and initializes it.</summary>
        protected virtual void InitializeModules()
        {
            foreach (var moduleType in ModuleCatalog.Modules)
                ((IModule)Container.Resolve(moduleType)).Initialize();
        }

        private sealed class TraceLogger : ILoggerFacade
        {
            public void Log(string message, Category category, Priority priority) =>
                Trace.WriteLine($"{category.ToString().ToUpperInvariant()}: {message}. Priority: {priority}.");
        }

        private sealed class UnityServiceLocator : ServiceLocatorImplBase
        {
            private readonly IUnityContainer _container;

            public UnityServiceLocator(IUnityContainer container)
            {
                _container = container;
            }

            protected override object DoGetInstance(Type serviceType, string key) => _container.Resolve(serviceType, key);

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => _container.ResolveAll(serviceType);
        }
    }
}
