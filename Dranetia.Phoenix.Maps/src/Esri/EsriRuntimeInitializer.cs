/*
 * Sets the ArcGIS Runtime license, then initializes the ArcGIS Runtime environment, always in that
 * order.
 */
using Esri.ArcGISRuntime;

namespace Dranetia.Phoenix.Maps.Esri
{
    public static class EsriRuntimeInitializer
    {
        public static void Initialize()
        {
            ArcGISRuntimeEnvironment.SetLicense("<ARCGIS_RUNTIME_LICENSE_KEY>");
            ArcGISRuntimeEnvironment.Initialize();
        }
    }
}
