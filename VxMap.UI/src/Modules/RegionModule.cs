/*
 * Registers the application's views with their Prism regions. The map and debug views are resolved
 * from the container through factory delegates, while the settings view and three detail views are
 * registered by type into one shared info-panel region. Once registration is done, every view in
 * the info panel is deactivated, so the panel starts with no view active.
 */
using Common.Logging;
using VxMap.UI.Views;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Prism.Modularity;
using Prism.Regions;
using VxMap.UI.Infrastructure;
using VxMap.UI.Utilities;
using VxMap.UI.ViewModels;

namespace VxMap.UI.Modules
{
    [Module(ModuleName = "RegionModule", OnDemand = false)]
    public class RegionModule : IModule
    {
        public RegionModule(
            IUnityContainer container,
            IRegionManager regionManager,
            ILogger logger)
        {
            _container = container;
            _regionManager = regionManager;
            _logger = logger;
        }

        public void Initialize()
        {
            _regionManager.RegisterViewWithRegion(Const.RegionMapView, () => _container.Resolve<MapView>());
            _regionManager.RegisterViewWithRegion(Const.RegionDebugPrimeView, () => _container.Resolve<DebugPrimeView>());
            _regionManager.RegisterViewWithRegion(Const.RegionInfoPanel, typeof(SettingsView));
            _regionManager.RegisterViewWithRegion(Const.RegionInfoPanel, typeof(CameraDetailsView));
            _regionManager.RegisterViewWithRegion(Const.RegionInfoPanel, typeof(TplDetailsView));
            _regionManager.RegisterViewWithRegion(Const.RegionInfoPanel, typeof(AccessPointDetailsView));

            // The indexer needs a region with this name already known to the region manager at
            // this point; otherwise it throws.
            var reg = _regionManager.Regions[Const.RegionInfoPanel];
            foreach (var view in reg.Views)
            {
                // Deactivating rather than removing keeps each view in the region so it can be
                // activated later.
                reg.Deactivate(view);
            }
        }

        private readonly IUnityContainer _container;
        private readonly IRegionManager _regionManager;
        private readonly ILogger _logger;
    }
}
