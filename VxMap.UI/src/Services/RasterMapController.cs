/*
 * Map controller for a raster map view. Centering requests go straight to the view. Alarm and
 * acknowledge events set or clear IsAlarmed on the matching device-placement marker. The lock,
 * online and initial-viewpoint calls complete with no effect. Every method does its work
 * synchronously and returns a completed task.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Common.Logging;
using EsriImpl.Models;
using VxMap.Business;
using VxMap.UI.Controls;

namespace VxMap.UI.Services
{
    public class RasterMapController : Interfaces.IMapController
    {
        private readonly RasterMapView _view;
        private readonly IEsriSettings _settings;
        private readonly ILogger _logger;
        private readonly IEnumerable<DevicePlacement> _markers;

        public RasterMapController(RasterMapView view, IEsriSettings settings, ILogger logger, IEnumerable<DevicePlacement> markers)
        {
            _view = view;
            _settings = settings;
            _logger = logger;
            _markers = markers;
        }

        public Task CenterOnFeature(int cameraNumber)
        {
            _view.CenterOn(cameraNumber);
            return Task.CompletedTask;
        }

        public Task CenterOnFeature(string resourceId)
        {
            _view.CenterOn(resourceId);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Only x and y reach the view; scale and wkid are ignored here.
        /// </summary>
        public Task CenterOnViewpoint(double x, double y, double scale, int wkid)
        {
            _view.CenterOn(x, y);
            return Task.CompletedTask;
        }

        public Task OnFeatureAlarm(string resourceId)
        {
            SetIsAlarmed(resourceId, true);
            return Task.CompletedTask;
        }

        public Task OnFeatureAlarmAcknowledged(string resourceId)
        {
            SetIsAlarmed(resourceId, false);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Lock state changes have no effect on the raster map.
        /// </summary>
        public Task OnFeatureLocked(bool locked, string resourceId)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Online state changes have no effect on the raster map.
        /// </summary>
        public Task OnFeatureOnlineChanged(bool online, string resourceId)
        {
            return Task.CompletedTask;
        }

        private void SetIsAlarmed(string resourceId, bool isAlarmed)
        {
            // Takes the first marker whose VxResourceId matches; an unknown id leaves every marker
            // unchanged.
            var devicePlacement = _markers.FirstOrDefault(d => d.VxResourceId == resourceId);

            if (devicePlacement == null)
                return;

            devicePlacement.IsAlarmed = isAlarmed;
        }

        /// <summary>
        /// The raster view keeps its own initial position, so the points and map parameter are
        /// ignored.
        /// </summary>
        public Task SetInitialViewpoint(IReadOnlyCollection<Point> FeaturePoints, int mapParam)
        {
            return Task.CompletedTask;
        }
    }
}
