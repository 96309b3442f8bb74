/*
 * Extends the ArcGIS Runtime map view with selection, hover callouts, camera drag-out and icon
 * scaling, and reports results through bindable commands rather than events. Mouse handlers
 * hit-test the pointer with GetFeatureAtPosition, update the map's selection and _draggedFeatures,
 * and pass a CalloutFeatureModel or the raw feature to the bound commands. Hover runs on two Rx
 * pipelines over MouseMove: a throttled one opens a callout once the pointer rests, then a sampled
 * one polls until the pointer leaves the feature. Setting VxMap assigns the underlying Map and
 * starts a throttled watch on its operational layers. That watch, settings changes and navigation
 * all resize the camera symbol. Most handlers need VxMap and EsriSettings to be set before the
 * user interacts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Extensions;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI.Controls;
using EsriImpl.Common.DragDrop;
using EsriImpl.Extensions;
using EsriImpl.Models;
using VxMap.API.Util;
using System.Reactive.Linq;
using System.Reactive;
using System.Collections.Specialized;
using System.Reactive.Disposables;
using System.Reactive.Subjects;

namespace EsriImpl.Controls
{
  public class VxMapView : MapView, IMapView
  {
    #region Private fields
    private static readonly Point SENTINAL_VALUE = new Point(double.MaxValue, double.MaxValue);
    /// <summary>
    /// Quiet time before a resting pointer triggers a hover lookup, and also the poll interval
    /// while a callout is open.
    /// </summary>
    private static readonly TimeSpan _hoverTime = TimeSpan.FromMilliseconds(400);
    /// <summary>
    /// Layer collection changes that arrive within 50 ms of each other collapse into one symbol
    /// rescale.
    /// </summary>
    private static readonly TimeSpan _layersChangeTime = TimeSpan.FromMilliseconds(50);

    /// <summary>
    /// Starts as Disposable.Empty so Dispose can be called before any subscription exists; holds
    /// the throttled rest-detection subscription.
    /// </summary>
    private System.IDisposable _hoverSubscription = Disposable.Empty;

    /// <summary>
    /// Created once in the constructor; each subscriber gets its own MouseMove hook, so rest
    /// detection and polling run independently.
    /// </summary>
    private readonly IObservable<EventPattern<MouseEventArgs>> _mouseMoveObservable;
    /// <summary>
    /// Holds the sampled polling subscription that watches an open callout; it is replaced each
    /// time a hover lookup runs.
    /// </summary>
    private System.IDisposable _mouseMoveSubscription = Disposable.Empty;

    private IObservable<EventPattern<NotifyCollectionChangedEventArgs>> _layersChangedObservable = null;
    private System.IDisposable _layersChangedSubscription = Disposable.Empty;

    private DragDropHelper _cameraDragDrop;

    /// <summary>
    /// Scale at the last symbol resize; it starts at 0, so the first navigation at any nonzero
    /// scale resizes.
    /// </summary>
    private double _previousMapScale;

    /// <summary>
    /// Together with _clickedFeatureTable, identifies the feature last reported to
    /// FeatureClickedCommand; both are null when nothing is clicked.
    /// </summary>
    private int? _clickedFeatureId = null;

    private FeatureTable _clickedFeatureTable = null;

    /// <summary>
    /// Filled by the left-button handler: the whole selection when the clicked feature was already
    /// selected, otherwise just that feature. PreviewMouseMove reads it when a drag starts.
    /// </summary>
    private List<Feature> _draggedFeatures = new List<Feature>();

    /// <summary>
    /// Base edge length of the camera icon before scaling.
    /// </summary>
    private const double NativeIconSize = 32;
    #endregion Private fields

    #region ctor
    public VxMapView() : base()
    {
      _cameraDragDrop = new DragDropHelper();
      DragEnter += VxMapView_DragEnter;
      DragLeave += VxMapView_DragLeave;
      DragOver += VxMapView_DragOver;
      Drop += VxMapView_Drop;
      GiveFeedback += VxMapView_GiveFeedback;
      QueryContinueDrag += VxMapView_QueryContinue;
      PreviewMouseLeftButtonDown += VxMapView_PreviewMouseLeftButtonDown;
      PreviewMouseMove += VxMapView_PreviewMouseMove;

      IsAttributionTextVisible = false;
      // Keeps HasKeyboardFocus in step so TryKeyboardFocus can skip focus requests that are not
      // needed.
      LostKeyboardFocus += (s, e) =>
      {
        HasKeyboardFocus = false;
      };
      GotKeyboardFocus += (s, e) =>
      {
        HasKeyboardFocus = true;
      };

      GeoViewDoubleTapped += VxMapView_GeoViewDoubleTapped;
      MouseLeftButtonDown += VxMapView_MouseLeftButtonDown;
      MouseRightButtonDown += VxMapView_MouseRightButtonDown;
      MouseDoubleClick += VxMapView_MouseDoubleClick;
      MouseEnter += VxMapView_MouseEnter;
      MouseLeave += VxMapView_MouseLeave;

      _mouseMoveObservable = Observable.FromEventPattern<MouseEventArgs>(this, "MouseMove");

      NavigationCompleted += MapView_NavigationCompleted;
    }
    #endregion ctor

    #region Drag and drop
    /// <summary>
    /// Tunnelling Preview events arrive before the bubbling MouseLeftButtonDown handler, so the
    /// helper records where a possible drag began.
    /// </summary>
    private void VxMapView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      _cameraDragDrop.LeftButtonDown(sender, e);
    }

    /// <summary>
    /// Each mouse move runs an identify on the map and goes on only when the pointer is over a
    /// camera feature. The helper decides whether the movement is enough to begin a drag. The set
    /// to drag comes from _draggedFeatures, chosen on the last left click, keeping only camera
    /// features with a non-blank VXRESOURCEID. With nothing chosen, the pending drag is aborted.
    /// Any exception ends the attempt with no further action.
    /// </summary>
    private async void VxMapView_PreviewMouseMove(object sender, MouseEventArgs e)
    {
      try
      {
        var position = e.GetPosition(this);
        var feature = await GetFeatureAtPosition(position);
        if (feature == null || !feature.IsCamera())
        {
          return;
        }

        if (_cameraDragDrop.NeedToSetupForDragging(sender, e))
        {
          if (_draggedFeatures.Any())
          {
            foreach (var draggedFeature in _draggedFeatures.Where(f => f.IsCamera()))
            {
              var resourceId = draggedFeature.Attributes.GetValue<string>("VXRESOURCEID");
              if (!string.IsNullOrWhiteSpace(resourceId))
              {
                _cameraDragDrop.AddCameraToDrag(resourceId);
              }
            }

            // Enables dropping on this control before the drag begins.
            AllowDrop = true;
            if (_cameraDragDrop.StartDragging(sender, e))
            {
              // DoDragDrop runs a modal drag loop and returns only when the drop finishes or is
              // cancelled, so EndDragging receives the final effect along with FeatureDragCommand.
              var dropResult = System.Windows.DragDrop.DoDragDrop(sender as DependencyObject, _cameraDragDrop.GetDragData(), DragDropEffects.Move);
              _cameraDragDrop.EndDragging(dropResult, FeatureDragCommand);
            }
          }
          else
          {
            _cameraDragDrop.AbortDrag();
          }
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Drop-target and drag-source events are all forwarded to the same helper that starts drags.
    /// </summary>
    private void VxMapView_DragEnter(object sender, DragEventArgs e)
    {
      _cameraDragDrop.DragEnter(sender, e);
    }

    private void VxMapView_DragLeave(object sender, DragEventArgs e)
    {
      _cameraDragDrop.DragLeave(sender, e);
    }

    private void VxMapView_DragOver(object sender, DragEventArgs e)
    {
      _cameraDragDrop.DragOver(sender, e);
    }

    private void VxMapView_Drop(object sender, DragEventArgs e)
    {
      _cameraDragDrop.DestDragDrop(sender, e);
    }

    private void VxMapView_GiveFeedback(object sender, GiveFeedbackEventArgs e)
    {
      _cameraDragDrop.GiveFeedback(sender, e);
    }

    private void VxMapView_QueryContinue(object sender, QueryContinueDragEventArgs e)
    {
      _cameraDragDrop.QueryContinue(sender, e);
    }
    #endregion Drag and drop

    #region Public properties
    #region VxCoreMap
    /// <summary>Identifies the <see cref="VxMap"/> dependency property</summary>
    public static readonly DependencyProperty VxMapProperty =
      DependencyProperty.Register(nameof(VxMap), typeof(VxEsriMap), typeof(VxMapView),
        new PropertyMetadata(null, VxMapPropertyChanged));

    /// <summary> Get/set the VX core map view holds.
    /// </summary>
    [Bindable(BindableSupport.Yes, BindingDirection.OneWay)]
    public VxEsriMap VxMap
    {
      get { return (VxEsriMap)GetValue(VxMapProperty); }
      set { SetValue(VxMapProperty, value); }
    }
    #endregion

    #region Settings
    public static readonly DependencyProperty EsriSettingsProperty = DependencyProperty.Register(nameof(EsriSettings), typeof(IEsriSettings), typeof(VxMapView), new PropertyMetadata(null, SettingsPropertyChanged));

    [Bindable(BindableSupport.Yes, BindingDirection.OneWay)]
    public IEsriSettings EsriSettings
    {
      get { return (IEsriSettings)GetValue(EsriSettingsProperty); }
      set { SetValue(EsriSettingsProperty, value); }
    }
    #endregion

    #region Commands
    public static readonly DependencyProperty GeoViewDoubleTappedCommandProperty = DependencyProperty.Register(nameof(GeoViewDoubleTappedCommand), typeof(ICommand), typeof(VxMapView), new PropertyMetadata(null));

    [Bindable(BindableSupport.Yes, BindingDirection.OneWay)]
    public ICommand GeoViewDoubleTappedCommand
    {
      get { return (ICommand)GetValue(GeoViewDoubleTappedCommandProperty); }
      set { SetValue(GeoViewDoubleTappedCommandProperty, value); }
    }

    public static readonly DependencyProperty FeatureDragCommandProperty = DependencyProperty.Register(nameof(FeatureDragCommand), typeof(ICommand), typeof(VxMapView), new PropertyMetadata(null));

    [Bindable(BindableSupport.Yes, BindingDirection.OneWay)]
    public ICommand FeatureDragCommand
    {
      get { return (ICommand)GetValue(FeatureDragCommandProperty); }
      set { SetValue(FeatureDragCommandProperty, value); }
    }

    public static readonly DependencyProperty FeatureHoverCommandProperty = DependencyProperty.Register(nameof(FeatureHoverCommand), typeof(ICommand), typeof(VxMapView), new PropertyMetadata(null));
    [Bindable(BindableSupport.Yes, BindingDirection.OneWay)]
    public ICommand FeatureHoverCommand
    {
      get { return (ICommand)GetValue(FeatureHoverCommandProperty); }
      set { SetValue(FeatureHoverCommandProperty, value); }
    }

    public static readonly DependencyProperty FeatureClickedCommandProperty = DependencyProperty.Register(nameof(FeatureClickedCommand), typeof(ICommand), typeof(VxMapView), new PropertyMetadata(null));
    [Bindable(BindableSupport.Yes, BindingDirection.OneWay)]
    public ICommand FeatureClickedCommand
    {
      get { return (ICommand)GetValue(FeatureClickedCommandProperty); }
      set { SetValue(FeatureClickedCommandProperty, value); }
    }

    private void SetClickedFeature(Feature feature)
    {
      var id = GetFeatureId(feature);
      // The click command runs only when the clicked feature (its id within its table) changes.
      // Clicking the same feature twice, or clearing twice, does not fire it again.
      if (_clickedFeatureId != id || _clickedFeatureTable != feature?.FeatureTable)
      {
        _clickedFeatureId = id;
        _clickedFeatureTable = feature?.FeatureTable;
        ClickedFeatureChanged(feature);
      }
    }

    private void ClickedFeatureChanged(Feature feature)
    {
      if (FeatureClickedCommand != null)
      {
        if (feature != null)
        {
          // The model pairs the feature with the VxMap layer that owns its feature layer, so VxMap
          // must be set here.
          var model = new CalloutFeatureModel(feature, VxMap.FindLayer(feature.FeatureTable.FeatureLayer));
          FeatureClickedCommand.Execute(model);
        }
        else
        {
          FeatureClickedCommand.Execute(null);
        }
      }
    }
    #endregion Commands

    public bool HasKeyboardFocus { get; private set; }

    public event Action MapCleared;

    /// <summary>
    /// Returns at once when focus is already held; otherwise it queues Keyboard.Focus on the
    /// dispatcher and completes after that call has run.
    /// </summary>
    public async Task TryKeyboardFocus()
    {
      if (HasKeyboardFocus)
      {
        return;
      }

      await Dispatcher.InvokeAsync(() => Keyboard.Focus(this));
    }

    public Task<List<string>> GetShownDatasourceIds()
    {
      return GetShownFeatureAttributeValues<string>("VXRESOURCEID");
    }

    /// <summary>
    /// Reads one attribute from every feature that lies inside the current visible extent, using a
    /// zero buffer distance. There is one entry per feature in query order, so equal values from
    /// different features are all kept.
    /// </summary>
    public async Task<List<T>> GetShownFeatureAttributeValues<T>(string attributeName)
    {
      List<T> results = new List<T>();

      var viewpoint = GetCurrentViewpoint(ViewpointType.BoundingGeometry);
      List<Feature> features = await GetVisibleFeatures(viewpoint.TargetGeometry, 0, true);

      foreach (var feature in features)
      {
        var val = feature.Attributes.GetValue<T>(attributeName);
        results.Add(val);
      }

      return results;
    }

    /// <summary>
    /// The geometry is grown by distance, in its spatial reference's units, and each feature
    /// collection table is queried for features wholly contained in that area. Tables are queried
    /// one after another, and Distinct then drops repeated entries. A null geometry returns an
    /// empty list without any query.
    /// </summary>
    public async Task<List<Feature>> GetVisibleFeatures(Geometry geometry, double distance = 200, bool visibleLayersOnly = true)
    {
      var features = new List<Feature>();
      if (geometry == null)
      {
        return features;
      }

      var query = new QueryParameters
      {
        Geometry = GeometryEngine.Buffer(geometry, distance),
        SpatialRelationship = SpatialRelationship.Contains
      };

      foreach (var ft in GetFeatureCollectionTables(visibleLayersOnly))
      {
        var qRes = await ft.QueryFeaturesAsync(query);
        features.AddRange(qRes.ToList());
      }

      return features.Distinct().ToList();
    }

    public Task<Maybe<Feature>> GetFeature(int value, bool visibleLayersOnly = true)
    {
      // Matches VXCAMERANUMBER against the number written as a quoted literal; for example, 7
      // becomes VXCAMERANUMBER='7'.
      var query = new QueryParameters
      {
        WhereClause = $"VXCAMERANUMBER='{value}'"
      };
      return GetFeature(query, visibleLayersOnly);
    }

    public Task<Maybe<Feature>> GetFeature(string resourceId, bool visibleLayersOnly = true)
    {
      // Each single quote in the id is doubled so the value stays inside one SQL string literal.
      var query = new QueryParameters
      {
        WhereClause = $"VXRESOURCEID='{resourceId?.Replace("'", "''")}'"
      };
      return GetFeature(query, visibleLayersOnly);
    }

    /// <summary>
    /// Searches only tables that have a VXRESOURCEID field, compared case-insensitively. The first
    /// table in layer order that returns any row wins, and its first row is returned; with no match
    /// the result is Maybe None.
    /// </summary>
    private async Task<Maybe<Feature>> GetFeature(QueryParameters query, bool visibleLayersOnly = true)
    {
      var fSets = GetFeatureCollectionTables(visibleLayersOnly).Where(p => p.Fields.Any(q => string.Equals(q.Name, "VXRESOURCEID", StringComparison.InvariantCultureIgnoreCase)));
      foreach (var ft in fSets)
      {
        var feature = (await ft.QueryFeaturesAsync(query)).FirstOrDefault();
        if (feature != null)
        {
          return Maybe.Create(feature);
        }
      }

      return Maybe<Feature>.None;
    }

    /// <summary>
    /// Hit-tests all layers within 16 pixels of the point, with up to 10000 results per layer and
    /// not only popup-enabled ones. An ArgumentException from the identify leaves the result list
    /// empty, so the method returns null; it also returns null before the control is loaded.
    /// </summary>
    public async Task<Feature> GetFeatureAtPosition(Point position)
    {
      if (!IsLoaded)
      {
        return null;
      }

      Feature feature = null;

      var tolerance = 16;
      var maximumResults = 10000;
      var onlyPopups = false;

      IReadOnlyList<IdentifyLayerResult> idLayerResults = new List<IdentifyLayerResult>();
      try
      {
        idLayerResults = await IdentifyLayersAsync(position, tolerance, onlyPopups, maximumResults);
      }
      catch (ArgumentException)
      {
      }

      // Results are scanned in order and later ones overwrite earlier ones, so the returned
      // feature comes from the last feature collection layer result. A top-level hit is also
      // selected in its feature layer, and a sublayer result then replaces it with that sublayer's
      // first element.
      foreach (var result in idLayerResults.Where(res => res.LayerContent is FeatureCollectionLayer))
      {
        if (result.GeoElements.OfType<Feature>().Any())
        {
          var f = result.GeoElements.OfType<Feature>().First();
          f.FeatureTable.FeatureLayer.SelectFeature(f);
          feature = f;
        }

        foreach (var sublayerResult in result.SublayerResults)
        {
          var f = sublayerResult.GeoElements[0] as Feature;
          feature = f;
        }
      }

      return feature;
    }

    /// <summary>
    /// Runs on each sampled move while a callout is open. Once the pointer is off every feature and
    /// overlay with no button held, polling stops and a null hover command closes the callout.
    /// </summary>
    public async void PollForHover(EventPattern<MouseEventArgs> patternArgs)
    {
      var mouseEventArgs = patternArgs.EventArgs;
      if (await IsHoverOverlayCloseable(mouseEventArgs))
      {
        _mouseMoveSubscription.Dispose();

        FeatureHoverCommand?.Execute(null);
      }
    }

    /// <summary>
    /// Runs after the pointer has rested for the hover time. If a feature lies under the pointer,
    /// the hover command receives its model and the move is marked handled. Polling then restarts
    /// whether or not a feature was found, and the earlier poll is disposed first so two never run
    /// together.
    /// </summary>
    public async void InvokeHoverOnFeature(EventPattern<MouseEventArgs> patternArgs)
    {
      try
      {
        var mouseEventArgs = patternArgs.EventArgs;
        var (hasHoverInfo, featureModel) = await IsHoveringOverFeature(mouseEventArgs);
        if (hasHoverInfo)
        {
          FeatureHoverCommand?.Execute(featureModel);
          mouseEventArgs.Handled = true;
        }

        _mouseMoveSubscription.Dispose();
        // Sample emits the latest move at most once per interval, and only when the pointer has
        // moved, so a still pointer leaves the callout open.
        _mouseMoveSubscription = _mouseMoveObservable.Sample(_hoverTime).ObserveOn(Dispatcher).Subscribe(PollForHover);
      }
      catch (ArgumentException)
      {
        // Exception caused when mouse leaves map
      }
      catch (Exception)
      {
        // When the view becomes non-visible, the map returns null when queried for the dropped down layers 
        // which causes this to fail because the selected feature collection is no longer an operational layer
        // on the map.  That is because the map isn't kept in sync with the layers on the view in that case.
        // This one will merely be skipped over.  However, it doesn't bug the user so it succeeds in that goal.
      }
    }

    /// <summary>
    /// Turns the feature layers into their tables and keeps only FeatureCollectionTable instances;
    /// other table types are skipped.
    /// </summary>
    private List<FeatureCollectionTable> GetFeatureCollectionTables(bool visibleLayersOnly)
    {
      var featureCollectionTables = new List<FeatureCollectionTable>();
      featureCollectionTables.AddRange(GetAllFeatureLayers(visibleLayersOnly).Where(fl => fl.FeatureTable is FeatureCollectionTable).Select(fl => fl.FeatureTable as FeatureCollectionTable));

      return featureCollectionTables;
    }

    private List<FeatureLayer> GetAllFeatureLayers(bool visibleLayersOnly)
    {
      var featureLayers = new List<FeatureLayer>();
      // Visibility is checked only on each FeatureCollectionLayer; all sublayers of a visible
      // collection are included, whatever their own visibility.
      featureLayers.AddRange(VxMap.AllLayers.OfType<FeatureCollectionLayer>().Where(fcl => visibleLayersOnly ? fcl.IsVisible : true).SelectMany(fcl => fcl.SublayerContents.OfType<FeatureLayer>()));

      return featureLayers;
    }

    private void SettingsOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      
      // The background color is reapplied through the dispatcher on every settings change,
      // whichever property changed; only an IconScale change also forces a symbol rescale.
      Dispatcher.InvokeAsync(() => BackgroundGrid.Color = EsriSettings.MapBackgroundColor);

      if (VxMap != null && e.PropertyName.Equals("IconScale"))
      {
        ScaleSymbolSize(true);
      }
    }

    /// <summary>
    /// Moves the PropertyChanged handler from the old settings object to the new one, so a replaced
    /// settings object no longer drives this view.
    /// </summary>
    private static void SettingsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var eMap = (VxMapView)d;

      //Unsubscribe from old settings object
      if (e.OldValue is IEsriSettings oldMapSettings)
      {
        oldMapSettings.PropertyChanged -= eMap.SettingsOnPropertyChanged;
      }

      if (e.NewValue is IEsriSettings newMapSettings)
      {
        newMapSettings.PropertyChanged += eMap.SettingsOnPropertyChanged;
      }
    }

    /// <summary>
    /// Assigns the VxEsriMap as the base Map, then watches its operational layers; each burst of
    /// collection changes forces a symbol rescale on the UI thread after 50 ms of quiet. Setting
    /// VxMap to null clears Map and adds no new watch.
    /// </summary>
    private static void VxMapPropertyChanged(DependencyObject d,
       DependencyPropertyChangedEventArgs e)
    {
      var eMap = (VxMapView)d;
      eMap.Map = eMap.VxMap;
      if (eMap.Map == null)
      {
        return;
      }

      eMap._layersChangedObservable = Observable.FromEventPattern<NotifyCollectionChangedEventArgs>(eMap.VxMap.OperationalLayers, "CollectionChanged");
      eMap._layersChangedSubscription = eMap._layersChangedObservable.Throttle(_layersChangeTime).ObserveOn(eMap.Dispatcher).Subscribe(eMap.InvokeLayersChanged);
    }

    private void InvokeLayersChanged(EventPattern<NotifyCollectionChangedEventArgs> eventPattern)
    {
      ScaleSymbolSize(true);
    }

    /// <summary>
    /// Gate for the mouse handlers: they do nothing until the map exists and has finished loading.
    /// </summary>
    private bool MapLoaded()
    {
      return Map != null && Map.LoadStatus == LoadStatus.Loaded;
    }

    /// <summary>
    /// With thumbnails enabled, leaving the control stops both hover pipelines and closes any open
    /// callout.
    /// </summary>
    private void VxMapView_MouseLeave(object sender, MouseEventArgs e)
    {
      if (!EsriSettings.ShowThumbnailOnHover)
      {
        return;
      }

      _hoverSubscription.Dispose();
      _mouseMoveSubscription.Dispose();
      FeatureHoverCommand?.Execute(null);
    }

    private async void VxMapView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (MapLoaded() == false)
      {
        return;
      }

      // The event is marked handled before the lookup is awaited, while it is still being routed,
      // so the base map does not act on the click. A failed lookup leaves the click unanswered.
      e.Handled = true;
      try
      {
        var locationInView = e.GetPosition(this);
        var clickedFeature = await GetFeatureAtPosition(locationInView);

        if (clickedFeature == null)
        {
          VxMap.ClearSelection();
          SetClickedFeature(null);
          return;
        }

        int clickedFeatureId = GetFeatureId(clickedFeature) ?? -1;
        var selectedFeatures = await VxMap.GetSelectedFeatures();

        // Example: two features from one table are selected and the user clicks one of them; the
        // selection stays and both features become the drag set. Clicking an unselected feature,
        // or one whose objectid matches only a selected feature in another table, replaces the
        // selection with that feature alone.
        if (IsFeatureSelected(selectedFeatures.Where(sf => sf.FeatureTable == clickedFeature.FeatureTable), clickedFeatureId))
        {
          _draggedFeatures = selectedFeatures.ToList();
        }
        else
        {
          VxMap.ClearSelection();
          VxMap.SelectFeature(clickedFeature);
          _draggedFeatures = new List<Feature> { clickedFeature };
        }

        SetClickedFeature(clickedFeature);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// A right press clears the selection, hover and click state, then lets the user sketch a shape
    /// in the configured selection mode; features inside the shape become the new selection.
    /// Cancelling the sketch ends quietly and leaves the selection empty.
    /// </summary>
    private async void VxMapView_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (MapLoaded() == false)
      {
        return;
      }

      ClearMap();

      try
      {
        var polygonGeometry = await SketchEditor.StartAsync(EsriSettings.SelectionMode, false);
        var features = await VxMap.GetFeaturesIn(polygonGeometry);
        VxMap.SelectFeatures(features);
      }
      catch (TaskCanceledException)
      {
      }
      finally
      {
        e.Handled = true;
      }
    }

    /// <summary>
    /// Does nothing unless a double-tap command is bound. A double-click on a feature selects that
    /// feature alone, reports it as clicked, and passes the raw feature, not a callout model, to
    /// the command.
    /// </summary>
    private async void VxMapView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      if (MapLoaded() == false)
      {
        return;
      }

      if (GeoViewDoubleTappedCommand == null)
        return;

      var clickedFeature = await GetFeatureAtPosition(e.GetPosition(this));

      if (clickedFeature != null)
      {
        try
        {
          VxMap.ClearSelection();
          VxMap.SelectFeature(clickedFeature);
          SetClickedFeature(clickedFeature);
          GeoViewDoubleTappedCommand.Execute(clickedFeature);
        }
        finally
        {
          e.Handled = true;
        }
      }
    }

    /// <summary>
    /// Marking the runtime's double-tap as handled keeps the base view from applying its default
    /// double-tap handling, which leaves double-clicks to MouseDoubleClick.
    /// </summary>
    private void VxMapView_GeoViewDoubleTapped(object sender, GeoViewInputEventArgs e)
    {
      e.Handled = true;
    }

    /// <summary>
    /// Compares by objectid only, so callers filter the list to one table first, since objectid
    /// alone does not tell tables apart.
    /// </summary>
    private bool IsFeatureSelected(IEnumerable<Feature> selectedFeatures, int featureId)
    {
      return selectedFeatures.Any(sf => sf.Attributes.GetValue<int>("objectid") == featureId);
    }

    private async Task<bool> IsFeatureSelected(int featureId)
    {
      var selectedFeatures = await VxMap.GetSelectedFeatures();
      return IsFeatureSelected(selectedFeatures, featureId);
    }

    private int? GetFeatureId(Feature feature)
    {
      if (feature == null)
      {
        return null;
      }

      return feature.Attributes.GetValue<int>("objectid");
    }

    /// <summary>
    /// Resets selection, hover and click state in one step, then raises MapCleared so listeners see
    /// the map already cleared.
    /// </summary>
    private void ClearMap()
    {
      VxMap.ClearSelection();
      FeatureHoverCommand?.Execute(null);
      SetClickedFeature(null);

      MapCleared?.Invoke();
    }

    /// <summary>
    /// With thumbnails disabled, any hover subscription is dropped. Otherwise a fresh subscription
    /// replaces the earlier one and waits for the pointer to rest 400 ms before a hover lookup.
    /// </summary>
    private void VxMapView_MouseEnter(object sender, MouseEventArgs e)
    {
      if (!EsriSettings.ShowThumbnailOnHover)
      {
        _hoverSubscription?.Dispose();
        _hoverSubscription = Disposable.Empty;
        return;
      }

      _hoverSubscription.Dispose();
      _hoverSubscription = _mouseMoveObservable.Throttle(_hoverTime).ObserveOn(Dispatcher).Subscribe(InvokeHoverOnFeature);
    }

    /// <summary>
    /// Reports no hover while the map is not loaded, while a mouse button is held, or while the
    /// pointer is over one of the view's overlays.
    /// </summary>
    private async Task<(bool, CalloutFeatureModel model)> IsHoveringOverFeature(MouseEventArgs mouseEventArgs)
    {
      (bool, CalloutFeatureModel) nothing = (false, null);

      if (!MapLoaded())
      {
        return nothing;
      }

      if (mouseEventArgs.LeftButton == MouseButtonState.Pressed || mouseEventArgs.RightButton == MouseButtonState.Pressed)
      {
        return nothing;
      }

      var pointerPosition = mouseEventArgs.GetPosition(this);
      if (Overlays.Items.OfType<UIElement>().Any(overlay => overlay.IsMouseOver))
      {
        return nothing;
      }

      var feature = await GetFeatureAtPosition(pointerPosition);
      return feature == null ? nothing : (true, new CalloutFeatureModel(feature, VxMap.FindLayer(feature.FeatureTable.FeatureLayer)));
    }

    /// <summary>
    /// Uses the same gates as IsHoveringOverFeature but to the opposite end: a held button or the
    /// pointer over an overlay keeps the callout open, and only an empty spot on a loaded map
    /// closes it.
    /// </summary>
    private async Task<bool> IsHoverOverlayCloseable(MouseEventArgs mouseEventArgs)
    {
      if (!MapLoaded())
      {
        return false;
      }

      if (mouseEventArgs.LeftButton == MouseButtonState.Pressed || mouseEventArgs.RightButton == MouseButtonState.Pressed)
      {
        return false;
      }

      var pointerPosition = mouseEventArgs.GetPosition(this);
      if (Overlays.Items.OfType<UIElement>().Any(overlay => overlay.IsMouseOver))
      {
        return false;
      }

      var feature = await GetFeatureAtPosition(pointerPosition);
      return feature == null;
    }
    /// <summary>
    /// Navigation rescales only when the scale has changed, so panning at a fixed scale skips the
    /// resize.
    /// </summary>
    private void MapView_NavigationCompleted(object sender, EventArgs e)
    {
      ScaleSymbolSize();
    }

    /// <summary>
    /// force skips the scale comparison for changes that alter icons without changing the scale,
    /// such as a new IconScale or a changed layer set.
    /// </summary>
    private void ScaleSymbolSize(bool force = false)
    {
      if (MapScale != _previousMapScale || force)
      {
        var symbolSize = GetScaleSymbolSize();
        VxMap.CameraSymbol.SetSymbolSize(symbolSize);
        _previousMapScale = MapScale;
      }
    }

    /// <summary>
    /// Shrinks the icon as map units per pixel approach IconScale: size = max(16, (1 -
    /// unitsPerPixel / IconScale) * 32). Example with IconScale 10: 2 units per pixel gives (1 -
    /// 0.2) * 32 = 25.6, and 8 gives 6.4, which is raised to the 16 floor. A NaN resolution counts
    /// as 0 and gives the full 32.
    /// </summary>
    private Size GetScaleSymbolSize()
    {
      double unitsPerPixel = double.IsNaN(UnitsPerPixel) ? 0 : UnitsPerPixel;
      double scaleFactor = unitsPerPixel / EsriSettings.IconScale;
      scaleFactor = 1 - scaleFactor;
      scaleFactor *= NativeIconSize;
      scaleFactor = Math.Max(16, scaleFactor);
      return new Size(scaleFactor, scaleFactor);
    }
    #endregion Public methods

    #region p/invoke/Windows methods
    /// <summary>
    /// Win32 call that returns the system double-click interval in milliseconds.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern int GetDoubleClickTime();
    #endregion p/invoke/Windows methods
  }
}
