// Plain stand-in for the ArcGIS Runtime's Esri.ArcGISRuntime.UI.Controls MapView: a WPF control that holds a map and a
// viewpoint (centre and scale) and does the arithmetic between screen points and map locations, identifying the
// features near a screen point. It draws no map.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;

namespace Esri.ArcGISRuntime.UI.Controls
{
    public class GeoViewInputEventArgs : EventArgs
    {
        public GeoViewInputEventArgs(Point position, MapPoint location)
        {
            Position = position;
            Location = location;
        }

        public Point Position { get; }

        public MapPoint Location { get; }

        public bool Handled { get; set; }
    }

    /// <summary>The grid drawn where the map has no data.</summary>
    public class BackgroundGrid
    {
        public System.Drawing.Color Color { get; set; } = System.Drawing.Color.White;

        public System.Drawing.Color GridLineColor { get; set; } = System.Drawing.Color.LightGray;
    }

    public class InteractionOptions
    {
        public bool IsEnabled { get; set; } = true;

        public bool IsPanEnabled { get; set; } = true;

        public bool IsZoomEnabled { get; set; } = true;
    }

    public class MapViewInteractionOptions : InteractionOptions
    {
        public bool IsRotateEnabled { get; set; } = true;

        public bool IsMagnifierEnabled { get; set; } = true;

        public bool IsFlickEnabled { get; set; } = true;
    }

    public abstract class GeoView : Control
    {
        /// <summary>The map location that an element laid over the view is anchored to.</summary>
        public static readonly DependencyProperty ViewOverlayAnchorProperty =
            DependencyProperty.RegisterAttached("ViewOverlayAnchor", typeof(MapPoint), typeof(GeoView));

        public static MapPoint GetViewOverlayAnchor(UIElement element) => (MapPoint)element.GetValue(ViewOverlayAnchorProperty);

        public static void SetViewOverlayAnchor(UIElement element, MapPoint value) => element.SetValue(ViewOverlayAnchorProperty, value);

        public event EventHandler<GeoViewInputEventArgs> GeoViewTapped;

        /// <summary>Raised when a change of the view (pan, zoom) has finished.</summary>
        public event EventHandler NavigationCompleted;

        /// <summary>Elements laid over the map (their anchor is <see cref="ViewOverlayAnchorProperty"/>).</summary>
        public ItemsControl Overlays { get; } = new ItemsControl();

        protected void OnNavigationCompleted() => NavigationCompleted?.Invoke(this, EventArgs.Empty);

        public event EventHandler<GeoViewInputEventArgs> GeoViewDoubleTapped;

        public GraphicsOverlayCollection GraphicsOverlays { get; } = new GraphicsOverlayCollection();

        public SketchEditor SketchEditor { get; set; } = new SketchEditor();

        public bool IsAttributionTextVisible { get; set; } = true;

        public UIElement Callout { get; private set; }

        public MapPoint CalloutLocation { get; private set; }

        public bool IsCalloutVisible => Callout != null;

        public void ShowCalloutAt(MapPoint location, UIElement content)
        {
            CalloutLocation = location;
            Callout = content;
        }

        /// <summary>Shows the content at the location, its leader moved by the offset (kept, not drawn here).</summary>
        public void ShowCalloutAt(MapPoint location, UIElement content, Point leaderOffset)
        {
            CalloutLeaderOffset = leaderOffset;
            ShowCalloutAt(location, content);
        }

        public Point CalloutLeaderOffset { get; private set; }

        public void DismissCallout()
        {
            Callout = null;
            CalloutLocation = null;
        }

        protected abstract MapPoint ToLocation(Point screenPoint);

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            var position = e.GetPosition(this);
            var args = new GeoViewInputEventArgs(position, ToLocation(position));
            (e.ClickCount == 2 ? GeoViewDoubleTapped : GeoViewTapped)?.Invoke(this, args);
            e.Handled |= args.Handled;
        }
    }

    public class MapView : GeoView
    {
        /// <summary>Pixels per metre at 96 dots per inch, and metres per degree at the equator.</summary>
        private const double PixelsPerMeter = 96 / 0.0254;
        private const double MetersPerDegree = 111319.49079327357;

        public static readonly DependencyProperty MapProperty = DependencyProperty.Register(nameof(Map), typeof(Map),
            typeof(MapView), new PropertyMetadata(null, (d, e) => ((MapView)d).OnMapChanged()));

        private MapPoint _center;

        public event EventHandler ViewpointChanged;

        public Map Map
        {
            get => (Map)GetValue(MapProperty);
            set => SetValue(MapProperty, value);
        }

        public MapViewInteractionOptions InteractionOptions { get; set; } = new MapViewInteractionOptions();

        public BackgroundGrid BackgroundGrid { get; set; } = new BackgroundGrid();

        /// <summary>The scale of the view: map distance over screen distance.</summary>
        public double MapScale { get; private set; } = double.NaN;

        /// <summary>Map units (metres, or degrees for a geographic map) per screen pixel.</summary>
        public double UnitsPerPixel
        {
            get
            {
                if (double.IsNaN(MapScale))
                    return double.NaN;
                var meters = MapScale / PixelsPerMeter;
                return SpatialReference?.IsGeographic == true ? meters / MetersPerDegree : meters;
            }
        }

        public SpatialReference SpatialReference => Map?.SpatialReference ?? _center?.SpatialReference;

        public Viewpoint GetCurrentViewpoint(ViewpointType viewpointType)
        {
            if (_center == null)
                return null;
            if (viewpointType == ViewpointType.CenterAndScale)
                return new Viewpoint(_center, MapScale);
            var corner1 = ScreenToLocation(new Point(0, 0));
            var corner2 = ScreenToLocation(new Point(ActualWidth, ActualHeight));
            return new Viewpoint(new Envelope(corner1.X, corner1.Y, corner2.X, corner2.Y, SpatialReference));
        }

        public Task<bool> SetViewpointAsync(Viewpoint viewpoint)
        {
            if (viewpoint.ViewpointType == ViewpointType.CenterAndScale)
                return SetView(viewpoint.TargetGeometry.Extent.GetCenter(), viewpoint.TargetScale);
            return SetViewpointGeometryAsync(viewpoint.TargetGeometry, 0);
        }

        public Task<bool> SetViewpointCenterAsync(MapPoint center) => SetView(center, MapScale);

        public Task<bool> SetViewpointScaleAsync(double scale) => SetView(_center, scale);

        /// <summary>Centres the view on the geometry at the scale that shows all of it inside the padding.</summary>
        public Task<bool> SetViewpointGeometryAsync(Geometry.Geometry boundingGeometry) => SetViewpointGeometryAsync(boundingGeometry, 0);

        public Task<bool> SetViewpointGeometryAsync(Geometry.Geometry boundingGeometry, double padding)
        {
            var extent = boundingGeometry.Extent;
            var width = Math.Max(ActualWidth - 2 * padding, 1);
            var height = Math.Max(ActualHeight - 2 * padding, 1);
            var unitsPerPixel = Math.Max(extent.Width / width, extent.Height / height);
            var meters = boundingGeometry.SpatialReference?.IsGeographic == true ? unitsPerPixel * MetersPerDegree : unitsPerPixel;
            var scale = meters > 0 ? meters * PixelsPerMeter : (double.IsNaN(MapScale) ? 1000 : MapScale);
            return SetView(extent.GetCenter(), scale);
        }

        public MapPoint ScreenToLocation(Point screenPoint)
        {
            if (_center == null)
                return null;
            var upp = UnitsPerPixel;
            return new MapPoint(_center.X + (screenPoint.X - ActualWidth / 2) * upp,
                _center.Y - (screenPoint.Y - ActualHeight / 2) * upp, SpatialReference);
        }

        public Point LocationToScreen(MapPoint location)
        {
            if (_center == null)
                return new Point(double.NaN, double.NaN);
            var upp = UnitsPerPixel;
            return new Point(ActualWidth / 2 + (location.X - _center.X) / upp, ActualHeight / 2 - (location.Y - _center.Y) / upp);
        }

        /// <summary>
        /// The features of the visible feature layers within <paramref name="tolerance"/> pixels of the screen point,
        /// at most <paramref name="maximumResults"/> a layer; a feature collection layer reports its tables as sublayers.
        /// </summary>
        public Task<IReadOnlyList<IdentifyLayerResult>> IdentifyLayersAsync(Point screenPoint, double tolerance, bool returnPopupsOnly,
            long maximumResults)
        {
            var results = new List<IdentifyLayerResult>();
            var location = ScreenToLocation(screenPoint);
            if (Map != null && location != null)
            {
                var area = GeometryEngine.Buffer(location, tolerance * UnitsPerPixel);
                foreach (var layer in Map.OperationalLayers.Where(l => l.IsVisible))
                {
                    if (layer is FeatureLayer featureLayer)
                    {
                        var found = Identify(featureLayer, area, maximumResults);
                        if (found != null)
                            results.Add(found);
                    }
                    else if (layer is FeatureCollectionLayer collection)
                    {
                        var sublayers = collection.Layers.Where(l => l.IsVisible).Select(l => Identify(l, area, maximumResults))
                            .Where(r => r != null).ToList();
                        if (sublayers.Count > 0)
                            results.Add(new IdentifyLayerResult(collection, new GeoElement[0], sublayers));
                    }
                }
            }
            return Task.FromResult((IReadOnlyList<IdentifyLayerResult>)results);
        }

        private static IdentifyLayerResult Identify(FeatureLayer layer, Geometry.Geometry area, long maximumResults)
        {
            var features = layer.FeatureTable.Query(new QueryParameters { Geometry = area, SpatialRelationship = SpatialRelationship.Intersects })
                .Take((int)Math.Min(maximumResults, int.MaxValue)).Cast<GeoElement>().ToList();
            return features.Count == 0 ? null : new IdentifyLayerResult(layer, features, new IdentifyLayerResult[0]);
        }

        protected override MapPoint ToLocation(Point screenPoint) => ScreenToLocation(screenPoint);

        private Task<bool> SetView(MapPoint center, double scale)
        {
            if (center == null)
                return Task.FromResult(false);
            _center = center;
            MapScale = scale;
            ViewpointChanged?.Invoke(this, EventArgs.Empty);
            OnNavigationCompleted();
            return Task.FromResult(true);
        }

        /// <summary>A new map is loaded and shown at its initial viewpoint, if it has one.</summary>
        private async void OnMapChanged()
        {
            var map = Map;
            if (map == null)
                return;
            await map.LoadAsync();
            if (map.InitialViewpoint != null)
                await SetViewpointAsync(map.InitialViewpoint);
        }
    }
}
