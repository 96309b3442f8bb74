/*
 * Finds features on the map view by camera number or resource id and wraps each match in a
 * CameraFeature together with its camera number. The alarm, lock and online handlers write a state
 * flag on that wrapper only when it differs from the incoming value. The centering methods zoom to
 * the feature and select it. The viewpoint methods build ArcGIS points from raw coordinates and a
 * WKID before passing them to the map view. Both lookups return an empty Maybe for a zero number,
 * a blank id or no match, and the centering methods then throw FeatureNotFoundException.
 */
using Common.Logging;
using Dranetia.Phoenix.Common;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using EsriImpl.Controls;
using EsriImpl.Mappers;
using EsriImpl.Models;
using Interfaces;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using VxMap.API.Util;
using System;
using System.Windows;
using DataTypes.Exceptions;
using EsriImpl.Controllers;

namespace EsriImpl.Controllers
{
    public class EsriMapController : NotifyPropertyChangedBase, IMapController
    {
        private readonly VxEsriMap _map;
        private readonly IEsriSettings _settings;
        private readonly Dictionary<int, IGraphicFeatureProxy> _proxiedFeatureMap;
        private readonly ILogger _logger;

        private CalloutController _calloutController;

        /// <summary>
        /// Margin passed along with the combined extent in SetInitialViewpoint, so the outermost
        /// points are not fitted flush against the view edge.
        /// </summary>
        private const double _padding = 100;

        public EsriMapController(VxEsriMap map, VxMapView mapView, IEsriSettings settings, ILogger logger)
        {
            _map = map;
            _calloutController = new CalloutController();
            _settings = settings;
            _proxiedFeatureMap = new Dictionary<int, IGraphicFeatureProxy>();
            _logger = logger;

            MapView = mapView;
        }

        #region MapView
        protected VxMapView MapView { get; set; }

        public async Task OnFeatureAlarm(string resourceId)
        {
            // State handlers pass false for visibleLayersOnly, while the centering methods pass
            // true.
            Maybe<CameraFeature> maybeFeature = await GetFeature(resourceId, false);

            if (!maybeFeature.Any())
                return;

            CameraFeature feature = maybeFeature.Single();
           
            if (feature.IsAlarmed)
                return;

            feature.IsAlarmed = true;

        }

        public async Task OnFeatureAlarmAcknowledged(string resourceId)
        {
            CameraFeature feature = (await GetFeature(resourceId, false)).FirstOrDefault();

            if (feature == null || !feature.IsAlarmed)
                return;

            feature.IsAlarmed = false; 
        }

        public async Task OnFeatureLocked(bool locked, string resourceId)
        {
            CameraFeature feature = (await GetFeature(resourceId, false)).FirstOrDefault();

            if (feature == null || feature.IsLocked == locked)
                return;

            feature.IsLocked = locked;
        }

        public async Task OnFeatureOnlineChanged(bool online, string resourceId)
        {
            CameraFeature feature = (await GetFeature(resourceId, false)).FirstOrDefault();

            // IsOffline is the inverse of online, so online true with IsOffline already false
            // returns without writing.
            if (feature == null || feature.IsOffline == !online)
                return;

            feature.IsOffline = !online;
        }

        public async Task CenterOnFeature(int featureNumber)
        {
            Maybe<CameraFeature> maybeFeature = await GetFeature(featureNumber, true);

            CameraFeature feature = maybeFeature.FirstOrDefault();
            if (feature == null)
                throw new FeatureNotFoundException();

            // Zooming takes two steps: first fit the feature's extent, then apply the configured
            // CenterOnAlarmScale, so the final scale is the setting's. Swapping the two calls
            // would let the extent fit override that scale.
            var extent = feature.Feature.Geometry.Extent;

            await MapView.SetViewpointGeometryAsync(extent);
            await MapView.SetViewpointScaleAsync(_settings.CenterOnAlarmScale);

            // Selection happens only after both viewpoint changes have been awaited.
            feature.Select();

        }

        public async Task CenterOnFeature(string resourceId)
        {
            Maybe<CameraFeature> maybeFeature = await GetFeature(resourceId, true);

            CameraFeature feature = maybeFeature.FirstOrDefault();
            if (feature == null)
                throw new FeatureNotFoundException();

            var extent = feature.Feature.Geometry.Extent;

            await MapView.SetViewpointGeometryAsync(extent);
            await MapView.SetViewpointScaleAsync(_settings.CenterOnAlarmScale);

            feature.Select();

        }

        public Task CenterOnViewpoint(double x, double y, double scale, int wkid)
        {
            // A zero scale or a point at exactly (0, 0) counts as no viewpoint and is ignored. For
            // example, x = 0 and y = 5 still proceeds.
            if (scale == 0 || (x == 0 && y == 0))
                return Task.CompletedTask;

            Viewpoint v = new Viewpoint(new MapPoint(x, y, new SpatialReference(wkid)), scale);

            return MapView.SetViewpointAsync(v);
        }

        #endregion

        #region GenericFeature

        private async Task<Maybe<CameraFeature>> GetFeature(int featureNumber, bool visibleLayersOnly)
        {
            Maybe<CameraFeature> maybeFeature = Maybe<CameraFeature>.None;

            // Feature number 0 is answered as none without querying the map view.
            if (featureNumber == 0)
                return maybeFeature;

            var maybeF = await MapView.GetFeature(featureNumber, visibleLayersOnly);

            if (!maybeF.Any())
                return maybeFeature;

            maybeFeature = Maybe.Create(new CameraFeature(maybeF.Single(), featureNumber));

            return maybeFeature;

        }

        private async Task<Maybe<CameraFeature>> GetFeature(string resourceId, bool visibleLayersOnly)
        {
            Maybe<CameraFeature> maybeFeature = Maybe<CameraFeature>.None;
            if (String.IsNullOrWhiteSpace(resourceId))
                return maybeFeature;

            var maybeF = await MapView.GetFeature(resourceId, visibleLayersOnly);

            if (!maybeF.Any())
                return maybeFeature;

            // The camera number comes from the VXCAMERANUMBER attribute. A missing or non-string
            // value becomes "", and a failed TryParse leaves cameraNumber at 0. For example, "12a"
            // gives 0 and "12" gives 12.
            string cameraNumberText = maybeF.Single().GetAttributeValue("VXCAMERANUMBER") as string ?? "";
            int cameraNumber;
            int.TryParse(cameraNumberText, out cameraNumber);

            maybeFeature = Maybe.Create(new CameraFeature(maybeF.Single(), cameraNumber));

            return maybeFeature;
        }

        /// <summary>
        /// Yields an id only when the attribute named by EsriFeatureMapper._idField exists and is
        /// boxed as a Guid. A GUID stored as a string yields none.
        /// </summary>
        private Maybe<Guid> GetFeatureId(Feature feature)
        {
            if (!feature.Attributes.TryGetValue(EsriFeatureMapper._idField.Name, out var idObj))
                return Maybe.None<Guid>();

            if (!(idObj is Guid id))
                return Maybe.None<Guid>();
            
            return Maybe.Create(id);
        }

        public async Task SetInitialViewpoint(IReadOnlyCollection<Point> featurePoints, int mapParam)
        {
            if (featurePoints == null || !featurePoints.Any())
                return;

            // mapParam serves as the WKID shared by every point, so all of them must be in that
            // spatial reference.
            SpatialReference spatialReference = new SpatialReference(mapParam);

            // The combined envelope of all points is the region the view is fitted to.
            Envelope extent =
                GeometryEngine.CombineExtents(featurePoints.Select(p => new MapPoint(p.X, p.Y, spatialReference)));

            // A null envelope leaves the current viewpoint unchanged.
            if (extent != null)
                await MapView.SetViewpointGeometryAsync(extent, _padding);
        }

        #endregion
    }
}
