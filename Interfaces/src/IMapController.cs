using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace Interfaces
{
    /// <summary>
    /// Drives the map on screen (Esri or raster): centring, the initial view, and the alarm, lock and online
    /// state of the features that stand for devices.
    /// </summary>
    public interface IMapController
    {
        Task CenterOnFeature(int cameraNumber);

        Task CenterOnFeature(string resourceId);

        Task CenterOnViewpoint(double x, double y, double scale, int wkid);

        Task SetInitialViewpoint(IReadOnlyCollection<Point> featurePoints, int mapParam);

        Task OnFeatureAlarm(string resourceId);

        Task OnFeatureAlarmAcknowledged(string resourceId);

        Task OnFeatureLocked(bool locked, string resourceId);

        Task OnFeatureOnlineChanged(bool online, string resourceId);
    }
}
