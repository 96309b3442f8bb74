/*
 * Its static constructor runs once, before the class is first used, and licenses the ArcGIS
 * Runtime before initializing it.
 */
using Esri.ArcGISRuntime;

namespace Dranetia.Phoenix.DrareDor.Utils
{
    class EsriRuntimeInitializer
    {
        static EsriRuntimeInitializer()
        {
            ArcGISRuntimeEnvironment.SetLicense("<ARCGIS_RUNTIME_LICENSE_KEY>");
            ArcGISRuntimeEnvironment.Initialize();
        }
    }
}
