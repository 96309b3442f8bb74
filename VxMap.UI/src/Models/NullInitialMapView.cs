/*
 * ConfigureView returns an already completed task and leaves the map view untouched.
 */
using System.Threading.Tasks;
using EsriImpl.Controls;

namespace VxMap.UI.Models
{
    class NullInitialMapView : IInitialMapView
    {
        public Task ConfigureView(VxMapView mapView)
        {
            return Task.CompletedTask;
        }
    }
}
