/*
 * Presents the map currently selected in MapManager. When that selection changes, the previous
 * MapModel is disposed and the new one is taken. Reactive subscriptions are dropped and Initialize
 * runs again, which loads the model, picks a raster or Esri controller, rebuilds the feature layer
 * list and resubscribes to the center-on-camera and joystick streams. Filter changes from
 * FilterViewModel become a DataSourceFilterExpression applied to the model, and the resulting
 * counts are written back. Commands from the view show or dismiss callouts, open details panels,
 * switch maps, or launch content for data sources. The instance is handed out as a box for its
 * controller and model, so helpers read the current values through Item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Common.Command;
using Dranetia.Phoenix.Common.Commands;
using Common.Logging;
using Common.Schedulers;
using Common.Threading;
using DataTypes.Constants;
using DataTypes.Exceptions;
using DataTypes.Filtering;
using EsriImpl.Controllers;
using EsriImpl.Controls;
using EsriImpl.Extensions;
using EsriImpl.Models;
using Interfaces;
using Dranetia.Phoenix.PluginHostInterfaces;
using Dranetia.Serenity.Interfaces;
using VxMap.Business;
using VxMap.Business.Models;
using VxMap.UI.Controls;
using VxMap.UI.Services;
using VxMap.UI.Utilities;
using VxMap.VxAPI.Services;
using System.ComponentModel;
using System.Linq;
using Dranetia.Phoenix.Common.Extensions;
using VxMap.UI.Models;

namespace VxMap.UI.ViewModels
{
    /// <summary>
    /// Both IBoxFor interfaces are implemented explicitly, so one object can be passed wherever
    /// either box is expected.
    /// </summary>
    public class MapViewModel : BaseViewModel, Common.Container.IBoxFor<IMapController>, Common.Container.IBoxFor<MapModel>
    {
        private readonly VxRepository _repository;
        private readonly SettingsManager _settingsManager;
        private readonly IInputSimulator _inputSimulator;
        /// <summary>
        /// Wraps LoadOnce. Initialize calls Run on every invocation, before checking for a model.
        /// </summary>
        private readonly RunOnce _loadOnce;
        private readonly MapManager _mapManager;
        private readonly ShowPopupService _showPopupService;
        private readonly INavigationService _navigationService;

        public CalloutController CalloutController { get; } = new CalloutController();

        public MapViewModel(VxRepository repository,
            SettingsManager settingsManager,
            IInputSimulator inputSimulator,
            ILogger logger,
            ISchedulers schedulers,
            MapManager mapManager,
            ShowPopupService showPopupService,
            INavigationService navigationService)
        {
            _navigationService = navigationService;
            _repository = repository;
            _settingsManager = settingsManager;
            _inputSimulator = inputSimulator;
            // Created here so Unsubscribe and Subscribe always have a list to work on.
            _subscriptions = new List<IDisposable>();
            BaseLayers = new ObservableCollection<LayerViewModel>();
            FeatureLayers = new ObservableCollection<LayerViewModel>();
            _loadOnce = new RunOnce(LoadOnce);
            ToggleAllFeatureLayersCheckedCommand = new AsyncOneAtATimeCommand(ToggleAllFeatureLayersChecked);
            // This instance is passed twice, once as the controller box and once as the model box.
            CallUpDialogViewModel = new CallUpDialogViewModel(this, this);
            MapErrorViewModel = new MapErrorViewModel();

            ShowCallUpCommand = new SimpleCommand<string>(ExecuteShowCallUpCommand);
            DeviceClickedCommand = new SimpleCommand<DevicePlacement>(ExecuteDeviceClicked);
            GeoViewDoubleTappedCommand = new SimpleCommand<object>(ExecuteGeoViewDoubleTappedCommand);
            FeatureDragCommand = new SimpleCommand<List<Dranetia.Phoenix.PluginHostInterfaces.LaunchContent>>(ExecuteFeatureDragCommand);
            FeatureHoverCommand = new SimpleCommand<CalloutFeatureModel>(ExecuteFeatureHover);
            FeatureClickedCommand = new SimpleCommand<CalloutFeatureModel>(ExecuteFeatureClicked);

            _mapManager = mapManager;
            // Map switches reach this class through this handler.
            mapManager.PropertyChanged += AppModel_PropertyChanged;

            _showPopupService = showPopupService;
        }

        /// <summary>
        /// Raised at the end of each successful Filter call, after both counts are updated.
        /// </summary>
        public event EventHandler ItemsChanged;

        private FilterViewModel _filterViewModel;
        private IList<IDisposable> _subscriptions;

        public FilterViewModel FilterViewModel
        {
            get { return _filterViewModel; }
            // The handler is moved from the old instance to the new one, so a replaced
            // FilterViewModel no longer triggers filtering. FilterViewModel must be assigned
            // before Initialize runs with a model, because Initialize and Filter dereference it.
            internal set
            {
                if (_filterViewModel != null)
                {
                    _filterViewModel.FilterChanged -= FilterViewModel_FilterChanged;
                }

                _filterViewModel = value;

                if (_filterViewModel != null)
                {
                    _filterViewModel.FilterChanged += FilterViewModel_FilterChanged;
                    // The RefreshTags task is handed to RunAsync; the setter does not await it.
                    _filterViewModel.RefreshTags().RunAsync();
                }
            }
        }

        private void LoadOnce()
        {
            // The manager receives this instance as both boxes, plus the shared event manager. No
            // reference to it is kept here.
            new FeatureAlarmManager(_repository.EventManager, this, this, _settingsManager, Schedulers, Logger, _mapManager, _showPopupService);
        }

        public MapModel MapModel { get; private set; }

        public VxMapView MapView { get; set; }

        public RasterMapView RasterMapView { get; set; }

        public ObservableCollection<LayerViewModel> BaseLayers { get; }

        public ObservableCollection<LayerViewModel> FeatureLayers { get; }

        public SimpleCommand<object> GeoViewDoubleTappedCommand { get; }

        public SimpleCommand<List<LaunchContent>> FeatureDragCommand { get; }

        public SimpleCommand<CalloutFeatureModel> FeatureHoverCommand { get; }

        public SimpleCommand<CalloutFeatureModel> FeatureClickedCommand { get; }

        public bool AreAllFeatureLayersVisible
        {
            get
            {
                // An empty layer list counts as not all visible. For example, one visible and one
                // hidden layer gives false.
                return FeatureLayers.Any() && FeatureLayers.All(p => p.IsVisible);
            }
        }

        public IAsyncCommand ToggleAllFeatureLayersCheckedCommand { get; }

        private IMapController _mapController;

        public IMapController MapController
        {
            get
            {
                return _mapController;
            }
            set
            {
                Set(ref _mapController, value);
            }
        }

        #region IBoxFor<IMapController>

        IMapController Common.Container.IBoxFor<IMapController>.Item
        {
            get { return MapController; }
        }

        #endregion IBoxFor<IMapController>

        #region IBoxFor<MapModel>

        MapModel Common.Container.IBoxFor<MapModel>.Item
        {
            get { return MapModel; }
        }

        #endregion IBoxFor<MapModel>

        public CameraTooltipSettingsModel CameraTooltipSettings
        {
            get
            {
                // Read through to the settings manager on each access rather than cached.
                return _settingsManager.Settings.CameraTooltipSettings;
            }
        }

        public SettingsModel Settings
        {
            get
            {
                return _settingsManager.Settings;
            }
        }

        /// <summary>
        /// Tag names are resolved to data source ids through the repository, and that lookup
        /// happens only when tags are given. The mode is then chosen from which inputs are present.
        /// Both the total and the displayed counts are pushed to FilterViewModel before
        /// ItemsChanged is raised, and the displayed count is returned.
        /// </summary>
        public async Task<int> Filter(string filterText, IEnumerable<string> tagNames)
        {
            var dataSourceIds = new List<string>();
            // Materialized once so tagNames is enumerated only a single time.
            List<string> tagsList = tagNames.ToList();

            if (tagsList.Any())
            {
                List<ISerDataSource> dataSources = await _repository.GetDataSources(tagsList);
                dataSourceIds.AddRange(dataSources.Select(d => d.ID));
            }

            var filter = new DataSourceFilterExpression(filterText, dataSourceIds);

            // Tags plus text uses both criteria; text alone uses the text; tags alone use the ids.
            // With neither, no Use call is made and the expression keeps its own default. For
            // example, empty text with one tag selects UseDataSourceIds.
            if (tagsList.Any() && !string.IsNullOrWhiteSpace(filterText))
            {
                filter.UseFilterTextAndDataSourceIds();
            }
            else if (!tagsList.Any() && !string.IsNullOrWhiteSpace(filterText))
            {
                filter.UseFilterText();
            }
            else if (tagsList.Any() && string.IsNullOrWhiteSpace(filterText))
            {
                filter.UseDataSourceIds();
            }

            int totalItems = await MapModel.GetTotalFeatures();
            int displayedItems = await MapModel.Filter(filter);
            FilterViewModel.TotalItemCount = totalItems;
            FilterViewModel.DisplayItemCount = displayedItems;
            OnItemsChanged();

            return displayedItems;
        }

        /// <summary>
        /// Being async void, any exception would escape to the caller's context, so everything is
        /// caught and logged. The old model is disposed before it is replaced. Unsubscribe runs
        /// before Initialize because Initialize subscribes again, which prevents duplicate stream
        /// handlers. The viewpoint and retroactive events are requested after the new controller
        /// exists.
        /// </summary>
        private async void AppModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName.Equals(nameof(MapManager.SelectedMap)))
                {
                    MapModel?.Dispose();
                    MapModel = _mapManager.SelectedMap;
                    Unsubscribe();
                    await Initialize();
                    await _mapController.SetInitialViewpoint(_mapManager.FeaturePoints, _mapManager.MapParam);
                    await _repository.EventManager.GetRetroactiveEvents();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// When all layers are visible, every layer is toggled, hiding them all. Otherwise only
        /// hidden layers are toggled, so all end up visible. For example, [visible, hidden, hidden]
        /// toggles two layers. The toggles run concurrently through Task.WhenAll.
        /// </summary>
        private async Task ToggleAllFeatureLayersChecked()
        {
            if (AreAllFeatureLayersVisible)
            {
                await Task.WhenAll(FeatureLayers.Select(ToggleLayerVisibility));
            }
            else
            {
                await Task.WhenAll(FeatureLayers.Where(p => !p.IsVisible).Select(ToggleLayerVisibility));
            }
        }

        /// <summary>
        /// Launch failures are logged and not rethrown, so callers in command handlers keep
        /// running.
        /// </summary>
        internal void InitiateStreams(List<LaunchContent> launchContents)
        {
            try
            {
                AppModel.LaunchContent(launchContents);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Without a model, only the run-once step and log lines happen. Otherwise the callout and
        /// layer lists are reset before loading, so nothing from the previous map stays on screen.
        /// </summary>
        public async Task Initialize()
        {
            Logger.Log("Init view model.");

            _loadOnce.Run();

            if (MapModel == null)
            {
                Logger.Log("There is no map model to load.");
                return;
            }

            CalloutController.DismissCallout();
            BaseLayers.Clear();
            FeatureLayers.Clear();

            bool loadSuccess = await MapModel.Load();

            // Set on every load, which also hides an error left over from a previous map.
            MapErrorViewModel.IsVisible = !loadSuccess;

            // Raster models drive RasterMapView with their markers. Every other model is cast to
            // GisMapModel, and a model of any other type would throw InvalidCastException here.
            if (MapModel is RasterMapModel rasterMapModel)
            {
                MapController = new Services.RasterMapController(RasterMapView, _settingsManager.Settings, Logger, rasterMapModel.Markers);
            }
            else
            {
                VxEsriMap esriMap = ((GisMapModel)MapModel).Map;
                MapController = new EsriMapController(esriMap, MapView, _settingsManager.Settings, Logger);
            }

            // The filter is cleared because the new map starts unfiltered, and the total is read
            // from the freshly loaded model.
            FilterViewModel.ClearFilter();
            FilterViewModel.TotalItemCount = await MapModel.GetTotalFeatures();

            // Every layer model is added to FeatureLayers; BaseLayers stays empty after this
            // method.
            foreach (Interfaces.Models.ILayerModel layerModel in MapModel.LayerModels)
            {
                FeatureLayers.Add(CreateLayerViewModel(layerModel));
            }

            NotifyPropertyChanged(nameof(BaseLayers));
            NotifyPropertyChanged(nameof(FeatureLayers));
            NotifyPropertyChanged(nameof(MapModel));
            NotifyPropertyChanged(nameof(AreAllFeatureLayersVisible));
            // Subscribing happens after MapController is set, because both stream handlers call
            // into it or into the map views.
            Subscribe();

            await MapController.CenterOnViewpoint(MapModel.InitialMapViewpointModel.X,
                MapModel.InitialMapViewpointModel.Y,
                MapModel.InitialMapViewpointModel.Scale,
                MapModel.InitialMapViewpointModel.WKID);
        }
        
        private void Subscribe()
        {
             // Items are handled on the UI scheduler, and SelectMany starts one async handler per
             // item. Under Rx rules, an exception from a handler reaches the error callback and
             // ends that subscription, so later items are ignored until the next Subscribe.
             var centerOnCameraSubscription = AppModel.CenterOnCamera
                 .ObserveOn(Schedulers.UIScheduler)
                 .SelectMany(c => CenterOnFeature(c).ToObservable())
                 .Subscribe(
                     _ => { },
                     OnCenterOnFeatureError);
             
            var joystickDataSubscription = AppModel.JoystickData
                .ObserveOn(Schedulers.UIScheduler)
                .SelectMany(d => HandleJoystickData(d).ToObservable())
                .Subscribe(
                    _ => { },
                    OnJoystickDataError);
            
             _subscriptions.Add(centerOnCameraSubscription);
             _subscriptions.Add(joystickDataSubscription);
        }

        private void Unsubscribe()
        {
            // Each subscription is disposed and the list is emptied, so the next Subscribe starts
            // from zero entries.
            foreach(var subscription in _subscriptions)
            {
                subscription.Dispose();
            }
            _subscriptions.Clear();
        }
        
        private void OnMapLoadError(Exception e)
        {
            Logger.Log("Failed to load map.", e);
            MapErrorViewModel.IsVisible = true;
        }

        #region CameraLabels

        public bool ShowCallout
        {
            get
            {
                return _showCallout;
            }
            set
            {
                Set(ref _showCallout, value);
            }
        }

        #endregion

        #region CallUp

        public SimpleCommand<string> ShowCallUpCommand { get; }

        public CallUpDialogViewModel CallUpDialogViewModel { get; }

        public MapErrorViewModel MapErrorViewModel { get; }
        private bool _showCallout;

        #endregion

        public SimpleCommand<DevicePlacement> DeviceClickedCommand { get; }

        private void ExecuteShowCallUpCommand(string text)
        {
            CallUpDialogViewModel.ShowCallupDialog(text);
        }

        private void OnItemsChanged()
        {
            ItemsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// If the current map lacks the feature, CenterOnAnotherDrawingProcess takes over with the
        /// same resource id. Any other exception propagates into the subscription's error callback.
        /// </summary>
        private async Task CenterOnFeature(string resourceId)
        {
            try
            {
                await MapController.CenterOnFeature(resourceId);
            }
            catch (FeatureNotFoundException)
            {
                await new CenterOnAnotherDrawingProcess(_settingsManager.Settings,
                    _mapManager,
                    _showPopupService,
                    Logger,
                    resourceId).Run();
            }
        }

        private void OnCenterOnFeatureError(Exception e)
        {
            Logger.Log("Center on feature failed.", e);
        }

        private async Task HandleJoystickData(JoystickData data)
        {
            // The column name handed to the joystick process for looking up resource ids.
            const string resourceIdColumn = "VXRESOURCEID";
            IMapView mapView = null;

            // Image mode uses the raster view, while Standard and Rectified use the Esri view.
            switch (_mapManager.SelectedMap.Mode)
            {
                case Interfaces.Enums.MapModes.Image:
                    mapView = RasterMapView;
                    break;

                case Interfaces.Enums.MapModes.Standard:
                case Interfaces.Enums.MapModes.Rectified:
                    mapView = MapView;
                    break;
            }

            var joystickProcess = new JoystickDataProcess<IMapView>(mapView,
                AppModel,
                _inputSimulator,
                data,
                resourceIdColumn,
                _repository,
                Logger);

            await joystickProcess.Execute();
        }

        private void OnJoystickDataError(Exception e)
        {
            Logger.Log("Joystick data handling error.", e);
        }

        /// <summary>
        /// Camera layer models get a CameraLayerViewModel. Each visibility change re-raises
        /// AreAllFeatureLayersVisible, so the bound "all visible" state follows individual toggles.
        /// </summary>
        private LayerViewModel CreateLayerViewModel(Interfaces.Models.ILayerModel layerModel)
        {
            var viewModel = layerModel is Interfaces.Models.ICameraLayerModel
                ? new CameraLayerViewModel(layerModel)
                : new LayerViewModel(layerModel);

            viewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName.Equals(nameof(LayerViewModel.IsVisible)))
                {
                    NotifyPropertyChanged(nameof(AreAllFeatureLayersVisible));
                }
            };

            NotifyPropertyChanged(nameof(AreAllFeatureLayersVisible));

            return viewModel;
        }

        /// <summary>
        /// Routes the layer by IsBaseLayer, then toggles a hidden layer so it becomes visible.
        /// </summary>
        private void AddLayer(LayerViewModel layerViewModel)
        {
            if (layerViewModel.IsBaseLayer)
            {
                BaseLayers.Add(layerViewModel);
            }
            else
            {
                FeatureLayers.Add(layerViewModel);
            }

            if (!layerViewModel.IsVisible)
            {
                ToggleLayerVisibility(layerViewModel);
            }

            NotifyPropertyChanged(nameof(AreAllFeatureLayersVisible));
        }

        private Task ToggleLayerVisibility(LayerViewModel layerViewModel)
        {
            // Unit.Default stands in for a parameter, since the command needs no argument.
            return layerViewModel.ToggleVisibilityCommand.ExecuteAsync(System.Reactive.Unit.Default);
        }

        /// <summary>
        /// Async void with a catch-all, because an unhandled exception here would escape the
        /// command.
        /// </summary>
        private async void ExecuteGeoViewDoubleTappedCommand(object tappedObject)
        {
            try
            {
                DeviceDoubleClicked(await MapModel.GetTappedObjectInfo(tappedObject));
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// The first entry decides the action. An AttributeText entry whose Id matches a map
        /// switches to that map. A DataSource entry launches every DataSource entry in the list, in
        /// playing state. For example, [DataSource 1, AttributeText x, DataSource 2] launches 1 and
        /// 2.
        /// </summary>
        private void DeviceDoubleClicked(List<MapObjectInfo> infos)
        {
            if (!infos.Any())
            {
                return;
            }

            MapObjectInfo firstInfo = infos.First();

            if (firstInfo.MapFeatureType == MapFeatureType.AttributeText)
            {
                VxAPI.Models.MapInfo map = _mapManager.Maps.FirstOrDefault(m => m.ID == firstInfo.Id);

                if (map != null)
                {
                    _mapManager.SelectMap(map);
                }
            }
            else if (firstInfo.MapFeatureType == MapFeatureType.DataSource)
            {
                var launchContents = infos
                    .Where(i => i.MapFeatureType == MapFeatureType.DataSource)
                    .Select(i => new LaunchDataSource() { DataSourceId = i.Id, IsPlaying = true })
                    .ToList<LaunchContent>();

                InitiateStreams(launchContents);
            }
        }

        private void ExecuteFeatureDragCommand(List<LaunchContent> selectedFeatures)
        {
            InitiateStreams(selectedFeatures);
        }

        /// <summary>
        /// Null means the pointer left a feature, so the callout is dismissed. A feature that is
        /// not callout-compatible leaves any current callout in place.
        /// </summary>
        private void ExecuteFeatureHover(CalloutFeatureModel model)
        {
            if (model == null)
            {
                CalloutController.DismissCallout();
                return;
            }

            if (model.Feature.IsCalloutCompatible())
            {
                CalloutController.ShowCallout(model.Feature, model.EsriLayer);
            }
        }

        private void ExecuteFeatureClicked(CalloutFeatureModel model)
        {
            // The callout is dismissed first. Details open only for a non-null model whose feature
            // is not a drawing.
            CalloutController.DismissCallout();

            if (model != null && !model.Feature.IsDrawing())
            {
                _navigationService.GoToDetailsPanel(model.Feature, model.EsriLayer);
            }
        }

        /// <summary>
        /// Async void with a catch-all, so a failing filter is logged instead of escaping the event
        /// raiser.
        /// </summary>
        private async void FilterViewModel_FilterChanged(object sender, DataTypes.EventArgs.FilterEventArgs e)
        {
            try
            {
                await Filter(e.FilterText, e.TagNames);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Placements with the "DRAWING" icon name skip the details panel, but are still passed to
        /// MapModel.Select as a single-item list.
        /// </summary>
        private void ExecuteDeviceClicked(DevicePlacement devicePlacement)
        {
            CalloutController.DismissCallout();

            if (devicePlacement.IconName != "DRAWING")
            {
                _navigationService.GoToDetailsPanel(devicePlacement);
            }

            MapModel.Select(new List<DevicePlacement> { devicePlacement });
        }
    }
}
