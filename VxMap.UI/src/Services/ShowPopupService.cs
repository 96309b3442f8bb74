using Unity;
using Unity.Resolution;
using Unity.Injection;
using Unity.Lifetime;
using Prism.Regions;
using System.Collections.Generic;
using VxMap.UI.Models;
using VxMap.UI.Utilities;
using VxMap.UI.ViewModels;
using VxMap.UI.Views;
using VxMap.VxAPI.Models;

namespace VxMap.UI.Services
{
    public class ShowPopupService
    {
        readonly IRegionManager _regionManager;
        readonly IUnityContainer _container;

        public ShowPopupService(IRegionManager regionManager, IUnityContainer container)
        {
            _regionManager = regionManager;
            _container = container;
        }

        public void ShowInitialMapsView(SettingsModel settingsModel, MapManager mapManager, List<MapInfo> maps)
        {
            var viewModel = new InitialLoadMapViewModel(settingsModel, mapManager, maps);
            ShowPopupView<LoadMapView, ILoadMapViewModel>(viewModel);
        }

        public void ShowAlarmMapsView(SettingsModel settingsModel, MapManager mapManager, List<MapInfo> maps)
        {
            var viewModel = new AlarmedLoadMapViewModel(settingsModel, mapManager, maps);

            ShowPopupView<LoadMapView, ILoadMapViewModel>(viewModel);
        }

        public void ShowNoMapsDialog()
        {
            var viewModel = new MapsErrorViewModel("");
            ShowPopupView<MapsErrorView, MapsErrorViewModel>(viewModel);
        }

        /// <summary>
        /// The first call registers a view factory for the popup region. Later calls clear the
        /// region and add a new view, so only one popup is shown at a time.
        /// </summary>
        void ShowPopupView<TView, TViewModel>(TViewModel viewModel)
        {
            if (!_regionManager.Regions.ContainsRegionWithName(Const.RegionPopupView))
            {
                // The DependencyOverride hands this specific view model to the resolved view in
                // place of one the container would build.
                _regionManager.RegisterViewWithRegion(Const.RegionPopupView, () => _container.Resolve<TView>(new DependencyOverride<TViewModel>(viewModel)));
            }
            else
            {
                _regionManager.Regions[Const.RegionPopupView].RemoveAll();
                _regionManager.Regions[Const.RegionPopupView].Add(_container.Resolve<TView>(new DependencyOverride<TViewModel>(viewModel)));
            }
        }
    }
}
