/*
 * Prism module that, when initialized, attaches SettingsView to the region named by
 * Const.RegionInfoPanel. The view is not created here: the factory delegate resolves it from the
 * Unity container later. Any exception thrown during registration is passed to the logger's
 * LogThenThrow.
 */
using System;
using Common.Logging;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Prism.Modularity;
using Prism.Regions;
using VxMap.UI.Utilities;
using VxMap.UI.Views;

namespace VxMap.VxOpsPlugin.Infrastructure
{
    [Module(ModuleName = "PluginModule")]
    public class PluginModule : IModule
    {
        public PluginModule(IUnityContainer container, IRegionManager regionManager, ILogger logger)
        {
            _container = container;
            _regionManager = regionManager;
            _logger = logger;
        }

        public void Initialize()
        {
            try
            {
                _regionManager.RegisterViewWithRegion(Const.RegionInfoPanel, () => _container.Resolve<SettingsView>());
            }
            catch (Exception e)
            {
                _logger.LogThenThrow(e);
            } 
        }

        private readonly IUnityContainer _container;
        private readonly IRegionManager _regionManager;
        private readonly ILogger _logger;
    }

}
