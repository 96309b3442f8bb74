/*
 * Map view contract that creates a typed third-party layer from metadata and later removes it.
 */
using VxMap.API.Models;
using VxMap.API.Models.Geometry;

namespace Framework.Models.Interfaces
{
    public interface IThirdPartyLayerHost
    {
        IThirdPartyLayer<T> CreateThirdPartyLayer<T>(LayerMetadata<T> layerMetadata) where T : Geometry;

        void RemoveLayer(IThirdPartyLayer layer);
    }
}
