/*
 * Specializes the generic operational layer to MapPoint geometry, passing camera layer metadata
 * straight to its base constructor.
 */
using VxMap.API.Models;
using VxMap.API.Models.Geometry;

namespace EsriImpl.Layers
{
    public class EsriCameraLayer : EsriOperationalLayer<MapPoint>
    {
        public EsriCameraLayer(CameraLayerMetadata layerMetadata) : base(layerMetadata)
        {
        }
    }
}
