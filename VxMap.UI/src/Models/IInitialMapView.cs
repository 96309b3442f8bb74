/*
 * Sets up the starting view of a VxMapView; callers await the returned task.
 */
using EsriImpl.Controls;
using System.Threading.Tasks;

namespace VxMap.UI.Models
{
    public interface IInitialMapView
    {
        Task ConfigureView(VxMapView mapView);
    }
}
