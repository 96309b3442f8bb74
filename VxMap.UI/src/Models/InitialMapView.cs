/*
 * Applies a stored initial viewpoint to a VxMapView, centering it on the model's X and Y in the
 * model's spatial reference at the stored scale, or leaving the view unchanged when nothing usable
 * is stored.
 */
using System;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Interfaces.Models;
using EsriImpl.Controls;

namespace VxMap.UI.Models
{
    class InitialMapView : IInitialMapView
    {
        private readonly IInitialMapViewpointModel _initialView;

        public InitialMapView(IInitialMapViewpointModel initialView)
        {
            _initialView = initialView ?? throw new ArgumentNullException(nameof(initialView));
        }

        public Task ConfigureView(VxMapView mapView)
        {
            // A zero scale, or X and Y both zero, counts as no saved view; X=0, Y=5 with a nonzero
            // scale still proceeds.
            if (_initialView.Scale == 0 || (_initialView.X == 0 && _initialView.Y == 0))
            {
                return Task.CompletedTask;
            }

            var viewpoint = new Viewpoint(new MapPoint(_initialView.X, _initialView.Y, new SpatialReference(_initialView.WKID)),
                                          _initialView.Scale);

            return mapView.SetViewpointAsync(viewpoint);
        }
    }
}
