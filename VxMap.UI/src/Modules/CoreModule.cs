/*
 * Prism module loaded at startup (OnDemand = false) that registers core services in the Unity
 * container and places the main view in the shell window region. Any exception during these steps
 * is passed to the logger's LogThenThrow.
 */
using System;
using Common.Logging;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Prism.Modularity;
using Prism.Regions;
using VxMap.UI.Infrastructure;
using VxMap.UI.Utilities;
using VxMap.UI.Views;

namespace VxMap.UI.Modules
{
    [Module(ModuleName = "CoreModule", OnDemand = false)]
    internal class CoreModule : IModule
    {
        public CoreModule(
            IUnityContainer container,
            IRegionManager regionMgr,
            ILogger logger)
        {
            _container = container;
            _regionMgr = regionMgr;
            _logger = logger;
        }

        public void Initialize()
        {
            try
            {
                // ContainerControlledLifetimeManager makes NullHostEntry a container-wide
                // singleton, so every resolve of IHostEntry gets the same instance.
                _container.RegisterType<IHostEntry, NullHostEntry>(new ContainerControlledLifetimeManager());
                _container.RegisterInstance<IRegionManager>(_regionMgr);
                // The factory delegate delays resolving MainView until Prism fills the region.
                _regionMgr.RegisterViewWithRegion(Const.RegionShellWindow, () => _container.Resolve<MainView>());
            }
            catch (Exception ex)
            {
                _logger.LogThenThrow(ex);
            }
        }

        private readonly IUnityContainer _container;
        private readonly IRegionManager _regionMgr;
        private readonly ILogger _logger;
    }
}
