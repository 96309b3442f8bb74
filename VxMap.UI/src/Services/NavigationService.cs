/*
 * Opens detail views in the info-panel region. Each public entry point picks a view type and a
 * view model for the kind of feature or marker, then sends both through ReplaceDetailsPanel. That
 * method navigates the region with the view model as a navigation parameter, and OnNavigated logs
 * any failure. The service passes itself to the view-model factory so the detail view models can
 * navigate in turn. CloseDetailsView and IsViewActive work on the same region's active views.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Data;
using Prism.Regions;
using VxMap.UI.ViewModels;
using VxMap.UI.Views;
using Common.Logging;
using EsriImpl.Extensions;
using EsriImpl.Models;
using VxMap.Business;
using VxMap.UI.Utilities;

namespace VxMap.UI.Services
{
    public class NavigationService : INavigationService
    {
        private readonly ILogger _logger;
        private readonly IRegionManager _regionManager;
        private readonly IFeatureDetailsViewModelFactory _featureDetailsViewModelFactory;
        private readonly SettingsViewModel _settingsViewModel;

        public NavigationService(IRegionManager regionManager,
            IFeatureDetailsViewModelFactory featureDetailsViewModelFactory, ILogger logger, SettingsViewModel settingsViewModel)
        {
            _settingsViewModel = settingsViewModel;
            _logger = logger;
            _regionManager = regionManager;
            _featureDetailsViewModelFactory = featureDetailsViewModelFactory;
        }

        public async Task GoToDetailsPanel(Feature feature, IEsriLayer layer)
        {
            // Checks run camera, then TPL, then access point, and the first match wins; a feature
            // matching none of them opens nothing.
            if (feature.IsCamera())
            {
                var vm = await _featureDetailsViewModelFactory.GetCameraDetailsViewModel(
                    feature.GetAttributeValue("VXRESOURCEID").ToString(), this);

                ReplaceDetailsPanel(typeof(CameraDetailsView), vm);
            }
            else if (feature.IsTplFeature())
            {
                // Unlike the other two branches, the TPL view model is built synchronously from
                // the feature and layer rather than from the VXRESOURCEID attribute.
                var vm = _featureDetailsViewModelFactory.GetTplDetailsViewModel(feature, layer, this);
                ReplaceDetailsPanel(typeof(TplDetailsView), vm);
            }
            else if (feature.IsAccessPoint())
            {
                var vm = await _featureDetailsViewModelFactory.GetAccessPointDetailsViewModel(
                    feature.GetAttributeValue("VXRESOURCEID").ToString(), this);
                ReplaceDetailsPanel(typeof(AccessPointDetailsView), vm);
            }
        }

        public async Task GoToDetailsPanel(DevicePlacement devicePlacement)
        {
            // Only the "DataSource" and "AccessPoint" marker types are handled, and a DataSource
            // marker opens camera details; any other marker type does nothing.
            if (devicePlacement.MarkerType == "DataSource")
            {
                var vm = await _featureDetailsViewModelFactory.GetCameraDetailsViewModel(devicePlacement.VxResourceId, this);
                ReplaceDetailsPanel(typeof(CameraDetailsView), vm);
            }
            else if (devicePlacement.MarkerType == "AccessPoint")
            {
                var vm = await _featureDetailsViewModelFactory.GetAccessPointDetailsViewModel(devicePlacement.VxResourceId, this);
                ReplaceDetailsPanel(typeof(AccessPointDetailsView), vm);
            }
        }

        public void GoToSettingsPanel()
        {
            ReplaceDetailsPanel(typeof(SettingsView), _settingsViewModel);
        }

        public void CloseDetailsView()
        {
            var region = _regionManager.Regions[Const.RegionInfoPanel];

            // The active views are copied first so that deactivating them does not change the
            // collection being enumerated.
            foreach (var item in region.ActiveViews.ToList())
            {
                region.Deactivate(item);
            }
        }

        public bool IsViewActive(Type type)
        {
            // Matches the exact runtime type, so a view of a derived type does not count as
            // active.
            return _regionManager.Regions[Const.RegionInfoPanel].ActiveViews.Any(v => v.GetType() == type);
        }

        private void ReplaceDetailsPanel(Type viewType, object dataContext)
        {
            var parameters = new NavigationParameters
            {
                { Const.NavigationParameterKeys.DataContext, dataContext }
            };

            // The view's type name is used as a relative URI, so the region finds the target view
            // under that name; the data context goes along in the navigation parameters.
            _regionManager.RequestNavigate(Const.RegionInfoPanel, new Uri(viewType.Name, UriKind.Relative), OnNavigated, parameters);
        }

        private void OnNavigated(NavigationResult obj)
        {
            // Result is a nullable bool, so only an explicit true is treated as success; false and
            // null are both logged with any exception.
            if (obj.Result == true)
                return;
            
            _logger.Log($"Error on navigating - Result: {obj.Result}\nException: {obj.Error}");
        }
    }
}
